/*
 * Runs the drop-and-fit game. A randomly chosen block, spawned under targetMotion with a random
 * rotation, falls each frame from above the screen toward the line of its matching hole. When it
 * reaches the line, CkeckPointsQuality judges it: an unrotated block scores, counts a step and,
 * after half a second, respawns a new pair, while any other angle ends the game. While the block
 * is above the line, VerifyVictory asks LevelManager whether the level's steps are done.
 * pauseToVerifySize is shared by Update and the button handlers to stop input while a drop is
 * being judged.
 */
using DG.Tweening;
using LUT;
using LUT.Events;
using MEC;
using UnityEngine;
using System.Collections.Generic;


public class GameManager : Singleton<GameManager> {

    /// <summary>
    /// Raised by the GameState setter with the new state first and the old one second, and only
    /// when the state actually changes.
    /// </summary>
    public static event System.Action<GameState, GameState> GameStateChanged;
    public List<GameObject> blocks; // bloco ao qual deve ser encaixado 
    public List<GameObject> holes; // buracos para encaixe
    public List<Color> roadAndBlockColors;

    [Header("Current game state")]
    [SerializeField]
    private GameState _gameState;

    public GameState GameState {
        get => _gameState;
        private set {
            if (value != _gameState) {
                GameState oldState = _gameState;
                _gameState = value;

                if (GameStateChanged != null)
                    GameStateChanged(_gameState, oldState);
            }
        }
    }

    public UIManager uiManager;

    public Transform getCoinLine;
    public Transform gameOver;
    public Transform background;
    public Transform floor;
    public Transform car;
    public float carSpeed;
    public float carSpeedFactor;
    float carValue = 0;

    public Transform targetMotion;
    public SpriteRenderer targetSpriteRenderer; // renderer do objeto movel 

    [Space] [SerializeField]
    private float getCoinLineValue;
    [SerializeField]
    private float gameOverValue;
    [SerializeField]
    private float blackBackgroundValue;

    [Space] [SerializeField]
    private Vector3 initialBlockPosition;

    [SerializeField]
    private float minCircleValue;

    /// <summary>
    /// Local y of the falling target: Update lowers it, writes it to targetMotion and clamps it at
    /// gameOverValue, the hole's line.
    /// </summary>
    [SerializeField]
    private float currentTargetValue;

    private float maximumBlockSize = 1.5f;


    /// <summary>
    /// Update and the three button handlers skip their work while this is true.
    /// </summary>
    private bool pauseToVerifySize = false;

    [Space] [SerializeField]
    private float speedMotionFactor;
    [SerializeField]
    private float increaseMotionValue;
    [SerializeField]
    private float increaseMotionValueByLevel;
    [SerializeField]
    private float timeToRestart;
    [SerializeField]
    private float normalBlockSpeed;
    [SerializeField]
    private float fastBlockSpeed;
    [SerializeField]
    private float currentBlockSpeed;

    private Camera cam;

    [SerializeField]
    public bool gameOverShowAD = false;

    [Header("Event to listen")]
    [SerializeField]
    private EventObject eventPlayerDied;
    [SerializeField]
    private EventObject eventPlayerVictory;


    private void Awake() {
        base.Awake();
    }

    private void OnEnable() {
        base.OnEnable();
        eventPlayerDied.Register(OnPlayerDied);
        eventPlayerVictory.Register(OnPlayerVictory);

    }

    private void OnDisable() {

        eventPlayerDied.Unregister(OnPlayerDied);
        eventPlayerVictory.Unregister(OnPlayerVictory);
    }



    // Use this for initialization
    void Start() {
        // cam must be set before AjustScreen, which converts the screen top through it.
        cam = Camera.main;

        AjustScreen();

        pauseToVerifySize = false;

        if (targetSpriteRenderer == null) {
            targetSpriteRenderer = targetMotion.GetComponent<SpriteRenderer>();
        }


        // The hole's local y becomes the line at which the target stops and is judged.
        getCoinLineValue = getCoinLine.transform.localPosition.y;
        gameOverValue = gameOver.transform.localPosition.y;
        blackBackgroundValue = gameOverValue;
        minCircleValue = gameOverValue - 0.001f;

        // Copies normalBlockSpeed as it stands here; CalculateMotionSpeed below recomputes it, and
        // ResetBlackBackground and _WaitToContinue copy it again later.
        currentBlockSpeed = normalBlockSpeed;

        // These overwrite any Inspector values used by the speed formula.
        speedMotionFactor = 1.5f;
        increaseMotionValue = 2f;
        increaseMotionValueByLevel = 0.1f;
        timeToRestart = 2f;


        StartPrepareGame();

        CalculateMotionSpeed();

        gameOverShowAD = false;

    }



    // Update is called once per frame
    void Update() {


        if (GameState == GameState.Playing) {

            // Moves the target down by speed times frame time; for example, 3.5 units per second
            // at 0.02 seconds per frame is 0.07 units per frame.
            if (!pauseToVerifySize) {
                // * move pointTarget
                currentTargetValue -= (currentBlockSpeed * Time.deltaTime);
                targetMotion.transform.localPosition = new Vector3(0, currentTargetValue, 0);



                // Clamped to the line so the target never passes it, then judged. While the target
                // is above the line, each frame checks instead whether the level's steps are done.
                if (currentTargetValue <= gameOverValue) {
                    currentTargetValue = gameOverValue;
                    targetMotion.transform.position = new Vector3(0, currentTargetValue, 0);
                    if (!pauseToVerifySize) {
                        CkeckPointsQuality();
                    }


                } else {
                    VerifyVictory();
                }
            }

        }
    }



    void AjustScreen() {

        // Top-centre of the screen in world space. Adding maximumBlockSize puts the start 1.5
        // units above it, so each new block enters from outside the view.
        Vector3 center = cam.ScreenToWorldPoint(new Vector2(Screen.width / 2, Screen.height));


        initialBlockPosition = center;
        initialBlockPosition.y += maximumBlockSize;
        currentTargetValue = initialBlockPosition.y;


        targetMotion.transform.position = initialBlockPosition;


    }

    void OnPlayerDied() {
    }

    void OnPlayerVictory() {
    }

    [ContextMenu("Delete All Player Prefs")]
    public void DeleteAllPlayerPrefs() {
        PlayerPrefs.DeleteAll();
    }

    // Colocar o targetMotion no lugar inicial
    public void ResetTarget() {

        pauseToVerifySize = false;
        // * Change random color
        ChangeRandomColor();

        ChangeSpriteLevelBackgraund();

        currentTargetValue = initialBlockPosition.y;
        targetMotion.transform.localPosition = new Vector3(0, currentTargetValue, 0);

    }

    public void CalculateMotionSpeed() {

        // Base speed plus a per-level increase. With the values set in Start this is 2 × 1.5 + 0.1
        // × level, so level 5 gives 3.5.
        normalBlockSpeed = (increaseMotionValue * speedMotionFactor) + (increaseMotionValueByLevel * LevelManager.Instance.CurrentLevel);

    }

    // * Spawm next Block
    void SpawnBlockAndHole() {

        // One index picks both the block and the hole, so holes must be ordered to match blocks
        // and hold at least as many entries. The upper bound is exclusive: 4 blocks give an index
        // from 0 to 3.
        int number_bck = RandomNumber(0, blocks.Count);
        Debug.Log(number_bck);

        SpawnHole(number_bck);
        SpawnBlock(number_bck);


    }

    // One generator for every draw: generators made one after another can share a clock seed.
    private static readonly System.Random rand = new System.Random();

    // Get a number between min and max parameter
    public int RandomNumber(int min, int max) {
        return rand.Next(min, max);
    }

    // Spawn the given block on screen with a random rotation
    public void SpawnBlock(int index) {
        // Delete all previous Blocks
        foreach (Transform item in targetMotion) {
            // Destroy takes effect at the end of the frame, so removing children while looping
            // over them does not disturb the loop.
            Destroy(item.gameObject);
        }

        GameObject block = Instantiate(blocks[index].gameObject, new Vector3(0f, 0f, 0f), Quaternion.identity);
        block.transform.SetParent(targetMotion, false);

        // Picks 1 to 3, so the block starts at 90, 180 or 270 degrees and never already aligned;
        // the player must rotate it at least once.
        int tmpRotationbck = RandomNumber(1, 4);

        targetMotion.transform.eulerAngles = new Vector3(0, 0, 90 * tmpRotationbck);
    }


    public void SpawnHole(int index) {
        // Delete all previous Holws
        foreach (Transform item in gameOver) {
            Destroy(item.gameObject);
        }

        GameObject hole = Instantiate(holes[index].gameObject, new Vector3(0f, 0f, 0f), Quaternion.identity);
        hole.transform.SetParent(gameOver, false);
    }

    public void ActionButton() {

        // Pressing before the target reaches the line changes nothing, because CkeckPointsQuality
        // only judges at the line.
        if (!pauseToVerifySize) {
            CkeckPointsQuality();
        }
    }

    public void SpeedActionButton() {

        if (!pauseToVerifySize) {
            SpeedBlock();
        }
    }

    public void RotationActionButton() {

        if (!pauseToVerifySize) {
            RotationBlock();
        }
    }


    public void SpeedBlock() {

        // Stays fast until _WaitToContinue or ResetBlackBackground restores normalBlockSpeed.
        currentBlockSpeed = fastBlockSpeed;
    }

    public void RotationBlock() {
        // Cycles the angle through 0, 90, 180, 270 and back to 0. The angle is read to the nearest
        // degree, as the engine's may come back a hair under 270.
        if (Mathf.RoundToInt(targetMotion.transform.eulerAngles.z) >= 270) {
            targetMotion.transform.eulerAngles = new Vector3(0, 0, 0);

        } else {
            targetMotion.transform.eulerAngles = new Vector3(0, 0, targetMotion.transform.eulerAngles.z + 90);
        }
    }


    public void CkeckPointsQuality() {


        if (currentTargetValue <= gameOverValue) {
            // Set once the block is at the line, so that Update and the buttons stop calling in
            // while the result is pending. After GameOver it stays true until ResetTarget.
            pauseToVerifySize = true;

            Debug.Log(targetMotion.transform.localEulerAngles.normalized.z + "  -----  " + gameOver.transform.localEulerAngles.normalized.z);
            // Only an exact zero angle counts. RotationBlock writes exactly 0 when it wraps, so
            // turning the block back around to 0 lines it up.
            if (targetMotion.transform.localEulerAngles.z == 0) {

                // The delay and the respawn run as an MEC coroutine, so the game keeps updating
                // during the wait.
                PointsManager.Instance.AddGoodPoints();
                Timing.RunCoroutine(_WaitToContinue());

            } else {
                GameOver();
            }
        }
    }

    IEnumerator<float> _WaitToContinue() {
        uiManager.HiddenActionButton();
        // Counting the step here lets VerifyVictory see it on the next Update that runs above the
        // line.
        LevelManager.Instance.AddStep();
        yield return Timing.WaitForSeconds(0.5f);

        ChangeRandomColor();
        // Only the value is reset; the transform moves back on the next Update that writes
        // localPosition.
        currentTargetValue = initialBlockPosition.y;

        pauseToVerifySize = false;
        uiManager.ShowActionButton();
        // Undoes any SpeedBlock boost before the new block falls.
        currentBlockSpeed = normalBlockSpeed;

        SpawnBlockAndHole();


    }

    IEnumerator<float> _WaitToShowGameOver() {
        uiManager.HiddenActionButton();
        yield return Timing.WaitForSeconds(0.5f);
        GameOver();
    }


    public void ChangeSpriteLevelBackgraund() {
        // The backgrounds list must not be empty. The index is the level divided by the list size,
        // e.g. with 4 sprites, levels 4–7 use sprite 1, and from level 16 the sprites start again.
        int sprite_number = (LevelManager.Instance.CurrentLevel / LevelManager.Instance.backgrounds.Count) % LevelManager.Instance.backgrounds.Count;

        // logica de trocar os backgroud

        background.GetComponent<SpriteRenderer>().sprite = LevelManager.Instance.backgrounds[sprite_number];


    }

    public void ChangeRandomColor() {

        // Any hue, full saturation and a brightness between half and full, so the colour is never
        // grey or dark.
        targetSpriteRenderer.color = Random.ColorHSV(0f, 1f, 1f, 1f, 0.5f, 1f);

    }

    public void ResetGameOverShowAD() {
        gameOverShowAD = false;
    }

    public void GameOver() {

        // The state is set before the UI call, so GameStateChanged listeners run first.
        GameState = GameState.GameOver;
        uiManager.GameOver();

    }

    public void StartPrepareGame() {
        GameState = GameState.Prepare;
        SpawnBlockAndHole();
        uiManager.ShowPrepareUI();
    }

    public void ResetBlackBackground() {
        SpawnBlockAndHole();
        currentBlockSpeed = normalBlockSpeed;
    }

    private void OnPlayClicked(object p_nul) {
        // Counts this play session with AdsManager, which may show an ad.
        AdsManager.CountPlaySession();
    }

    private void OnAdsRewardClicked() {

    }

    public void PrepareStartGame() {

        ResetTarget();
        ResetBlackBackground();
        CalculateMotionSpeed();
        uiManager.ShowPrepareUI();

        LevelManager.Instance.Reset();

        GameState = GameState.Prepare;

    }

    public void StartGame() {

        ResetTarget();
        // CalculateMotionSpeed runs before ResetBlackBackground, so the current level's speed is
        // what gets copied into currentBlockSpeed.
        CalculateMotionSpeed();
        ResetBlackBackground();
        uiManager.ShowGameUI();

        // Reloads the level from PlayerPrefs and restarts its step count at 0.
        LevelManager.Instance.Reset();

        GameState = GameState.Playing;
        OnPlayClicked(null);

    }


    public void EndGame() {

        uiManager.ShowGameVictoryUI();

        // AddLevel stores the new level, and Reset then sizes the step goal for it.
        LevelManager.Instance.AddLevel();
        LevelManager.Instance.Reset();


        GameState = GameState.Victory;
        ResetGameOverShowAD();

    }

    public void RestartGame() {
        // * Reset points
        PointsManager.Instance.Reset();
        LevelManager.Instance.Reset();

        PrepareStartGame();
        ResetGameOverShowAD();
    }

    public void PlayADRestart() {
        // Marks that this restart follows a watched ad; ResetGameOverShowAD clears the mark on a
        // normal restart or a win.
        gameOverShowAD = true;

        PrepareStartGame();

        
    }

    void VerifyVictory() {
        // VerifyEndLevel reports completion only once per level, so EndGame does not repeat on
        // later frames.
        if (LevelManager.Instance.VerifyEndLevel()) {
            EndGame();
        }
    }

}
