/*
 * Drives the game's screen UI. Each frame it copies score, best score, points and level progress
 * from the ScoreManager, PointsManager and LevelManager singletons into text and slider widgets.
 * The Show*UI methods switch between the prepare, in-game, game-over and level-passed layouts, and
 * each one sets every button and panel flag, so the result never depends on the layout shown
 * before. Rating methods set the rating text, then play its animation together with the points
 * animation. Button handlers pass clicks on to GameManager.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [Header("Main")]
    public GameObject header;
    public GameObject restartGameContainer;
    public GameObject gameContainer;

    [Space]
    [Header("Buttons")]
    public GameObject speedActionBtn;
    public GameObject rotationActionBtn;

    [Space]
    public GameObject playBtn;
    public GameObject restartBtn;
    public GameObject playNextLevelBtn;

    [Space]
    public GameObject menuButtons;
    public GameObject soundBtn;
    public GameObject leaderboardBtn;
    public GameObject removeAdsBtn;

    [Space]
    [Header("InGame")]
    public Text score;
    public Text bestScore;

    [Space]
    public Text points;

    [Space]
    public Text pointsName;
    /// <summary>
    /// Cached in Awake from pointsName, so that object needs an Animation component; all six rating
    /// methods play it through PlayPointsNameAnimation.
    /// </summary>
    Animation pointsNameAnimation;

    [Space]
    public Text gameOver;
    public Text levelPassed;

    [Space]
    public Image soundBtnSprite;
    public Sprite soundOnImg;
    public Sprite soundOffImg;

    [Space]
    public AudioListener audioListener;

    /*Constants*/
    [Space]
    const string _veryBad = "Very Bad";
    /// <summary>
    /// Rating labels that the rating methods write into pointsName; _level and _passed wrap the
    /// level number in PlayLevelPassed.
    /// </summary>
    const string _bad = "Bad";
    const string _good = "Good";
    const string _veryGood = "Very Good";
    const string _perfect = "Perfect";
    const string _ultraPerfect = "Ultra Perfect";
    const string _gameOver = "Game Over";
    const string _level = "Level ";
    const string _passed = " passed";

    [Space]
    [Header("Level")]
    public GameObject levelContainer;

    [Space]
    public Image currentLevelBG;
    public Image nextLevelBG;

    public Text currentLevel;
    public Text nextLevel;

    public Slider levelProgress;

    public GameObject playADRestart;
	// Use this for initialization
	void Awake () 
	{
        // Looked up once so rating calls avoid GetComponent; if the component is missing, later
        // rating calls fail on a null reference.
        pointsNameAnimation = pointsName.GetComponent<Animation>();
	}

    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // Values are pulled from the singletons on every frame rather than pushed when they
        // change, so the labels follow the managers with no extra calls.
        score.text = ScoreManager.Instance.Score.ToString();
        bestScore.text = ScoreManager.Instance.HighScore.ToString();
        points.text = PointsManager.Instance.CurrentPoints.ToString();

        currentLevel.text = LevelManager.Instance.CurrentLevel.ToString();
        nextLevel.text = LevelManager.Instance.NextLevel.ToString();

        // maxValue is set before value because the Slider clamps value to its range; with an old
        // max of 10 and a new total of 20, a step of 15 set first would clamp to 10.
        levelProgress.maxValue = LevelManager.Instance.TotalLevelSteps;
        levelProgress.value = LevelManager.Instance.CurrentStep;
    }

    public void PlayVeryBad()
    {
        pointsName.text = _veryBad;
        PlayPointsNameAnimation();
    }

    public void PlayBad()
    {
        pointsName.text = _bad;
        PlayPointsNameAnimation();
    }

    public void PlayGood()
    {
        pointsName.text = _good;
        PlayPointsNameAnimation();
    }

    public void PlayVeryGood()
    {
        pointsName.text = _veryGood;
        PlayPointsNameAnimation();
    }

    public void PlayPerfect()
    {
        pointsName.text = _perfect;
        PlayPointsNameAnimation();
    }

    public void PlayUltraPerfect()
    {
        pointsName.text = _ultraPerfect;
        PlayPointsNameAnimation();
    }

    public void PlayGameOver()
    {
        gameOver.GetComponent<Animation>().Play();
    }

    public void PlayLevelPassed()
    {
        // With CurrentLevel at 3 the text becomes "Level 3 passed".
        levelPassed.text = _level + LevelManager.Instance.CurrentLevel + _passed;
        levelPassed.GetComponent<Animation>().Play();
    }

    public void PlayPoints()
    {
        points.GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Plays the rating animation and then the points animation, so a rating always pulses the
    /// points counter too.
    /// </summary>
    public void PlayPointsNameAnimation()
    {
        pointsNameAnimation.Play();
        PlayPoints();
    }

    public void StartGame()
    {
        GameManager.Instance.StartGame();
    }

    public void GameOver()
    {
        PlayGameOver();
        ShowGameOverUI();
    }

    public void ShowPrepareUI()
    {
        // Pre-game layout: only the play button and the menu buttons are shown.
        playBtn.SetActive(true);        
        playNextLevelBtn.SetActive(false);
        restartBtn.SetActive(false);

        menuButtons.SetActive(true);

        gameOver.enabled = false;
        restartGameContainer.SetActive(false);

        levelPassed.enabled = false;

        // raycastTarget is cleared as well as the object being deactivated, which keeps the action
        // buttons out of UI hit tests in this layout.
        speedActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = false;
        rotationActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = false;
        speedActionBtn.SetActive(false);
        rotationActionBtn.SetActive(false);
    }

    public void ShowGameUI()
    {
        playBtn.SetActive(false);
        playNextLevelBtn.SetActive(false);
        restartBtn.SetActive(false);

        menuButtons.SetActive(false);

        gameOver.enabled = false;
        restartGameContainer.SetActive(false);

        levelPassed.enabled = false;

        speedActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = true;
        rotationActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = true;
        speedActionBtn.SetActive(true);
        rotationActionBtn.SetActive(true);
    }

    public void ShowGameOverUI()
    {
        playBtn.SetActive(false);
        playNextLevelBtn.SetActive(false);
        restartBtn.SetActive(true);

        menuButtons.SetActive(false);

        gameOver.enabled = true;
        restartGameContainer.SetActive(true);

        levelPassed.enabled = false;

        // The ad-restart object is hidden when gameOverShowAD is true and shown otherwise, next to
        // the restart button and container.
        if (GameManager.Instance.gameOverShowAD)
        {
            playADRestart.SetActive(false);
        }
        else
        {
            playADRestart.SetActive(true);
        }

        speedActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = false;
        rotationActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = false;
        speedActionBtn.SetActive(false);
        rotationActionBtn.SetActive(false);
    }

    public void ShowGameVictoryUI()
    {
        playBtn.SetActive(false);
        playNextLevelBtn.SetActive(true);
        restartBtn.SetActive(false);

        menuButtons.SetActive(false);

        gameOver.enabled = false;
        restartGameContainer.SetActive(false);

        levelPassed.enabled = true;

        // Called after levelPassed is enabled, so the newly built text is visible when its
        // animation starts.
        PlayLevelPassed();        

        speedActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = false;
        rotationActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = false;
        speedActionBtn.SetActive(false);
        rotationActionBtn.SetActive(false);
    }

    /// <summary>
    /// Turns on only the action buttons and leaves the rest of the current layout as it is;
    /// HiddenActionButton reverses the same four settings.
    /// </summary>
    public void ShowActionButton()
    {        
        speedActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = true;
        rotationActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = true;
        speedActionBtn.SetActive(true);
        rotationActionBtn.SetActive(true);
    }

    public void HiddenActionButton()
    {
        speedActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = false;
        rotationActionBtn.GetComponent<NonDrawingGraphic>().raycastTarget = false;
        speedActionBtn.SetActive(false);
        rotationActionBtn.SetActive(false);
    }

    /*Buttons*/
    public void _PlayBtn()
    {
        GameManager.Instance.StartGame();        
    }

    /// <summary>
    /// Makes the same GameManager.StartGame call as _PlayBtn.
    /// </summary>
    public void _PlayNextLevelBtn()
    {
        GameManager.Instance.StartGame();
    }

    public void _RestartBtn()
    {
        GameManager.Instance.RestartGame();
    }

    public void _ShowAD()
    {
        GameManager.Instance.PlayADRestart();
    }

    public void _SoundBtn()
    {
        // The listener is flipped first and the icon is then picked from its new state, so the
        // sprite always matches whether sound is on.
        audioListener.enabled = !audioListener.enabled;

        if (audioListener.enabled == true)
        {
           soundBtnSprite.sprite = soundOnImg;
        }
        else
        {
            soundBtnSprite.sprite = soundOffImg;
        }
        
    }

    public void _LeaderboardBtn()
    {
        
    }

    public void _RemoveADsBtn()
    {
        
    }
    
}
