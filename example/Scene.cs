/*
 * Builds the game's scene in code, sets every manager and UI field the way a saved scene would,
 * and keeps lists of the labels and buttons it made for tapping and printing. The root stays
 * inactive while it is built, so no MonoBehaviour wakes before its fields are set. Activating the
 * root then wakes everything, and one frame runs each Start. After that, Tap finds a named button
 * that is on screen and invokes it, Wait advances whole frames of the stub engine, and ToString
 * reads the singletons and the on-screen UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LUT.Events;
using LUT.Events.Primitives;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the scene built in code as the scene file would hold it, the frame loop,
/// taps on the buttons on screen, and what the screen shows.
/// </summary>
public class Scene {
    /// <summary>
    /// One frame at 60 frames per second. Wait rounds seconds to whole frames of this length, so 1
    /// s gives 60 frames and 0.5 s gives 30.
    /// </summary>
    public const float FrameTime = 1f / 60;

    public readonly GameManager game;
    public readonly UIManager ui;
    readonly List<Button> buttons = new List<Button>();
    readonly List<Text> labels = new List<Text>();

    public Scene() {
        GameObject root = new GameObject("Scene");
        root.SetActive(false);

        GameObject camera = Make("Main Camera", root.transform, new Vector3(0, 0, -10));
        camera.AddComponent<Camera>().orthographicSize = 5;

        LevelManager levels = Make("LevelManager", root.transform).AddComponent<LevelManager>();
        levels.backgrounds = Enumerable.Range(1, 4).Select(i => new Sprite { name = "Background " + i }).ToList();
        ScoreManager scores = Make("ScoreManager", root.transform).AddComponent<ScoreManager>();
        Set(scores, "eventScoreUpdated", new EventInt());
        Set(scores, "eventHighscoreUpdated", new EventInt());
        Make("PointsManager", root.transform).AddComponent<PointsManager>();
        Make("AdsManager", root.transform).AddComponent<AdsManager>();

        // Prefabs is not under the root and is never activated, so the block and hole templates
        // never wake or update. A copy made from one with Object.Instantiate has no parent and its
        // own activeSelf, so it wakes at once.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        game = Make("GameManager", root.transform).AddComponent<GameManager>();
        game.blocks = Enumerable.Range(1, 3).Select(i => Sprite("Block " + i, prefabs.transform)).ToList();
        game.holes = Enumerable.Range(1, 3).Select(i => Sprite("Hole " + i, prefabs.transform)).ToList();
        game.getCoinLine = Make("Coin line", root.transform, new Vector3(0, -2, 0)).transform;
        game.gameOver = Make("Hole line", root.transform, new Vector3(0, -3, 0)).transform;
        game.background = Sprite("Background", root.transform).transform;
        game.targetMotion = Sprite("Target", root.transform).transform;
        Set(game, "fastBlockSpeed", 12f);
        Set(game, "eventPlayerDied", new EventObject());
        Set(game, "eventPlayerVictory", new EventObject());

        Transform canvas = Make("Canvas", root.transform).transform;
        // The one UIManager on the canvas is both Scene.ui and the game's uiManager.
        ui = game.uiManager = canvas.gameObject.AddComponent<UIManager>();
        ui.audioListener = camera.AddComponent<AudioListener>();
        ui.score = Label("score", canvas);
        ui.bestScore = Label("best", canvas);
        ui.points = Label("points", canvas);
        ui.pointsName = Label("rating", canvas);
        ui.gameOver = Label("game over", canvas);
        ui.gameOver.text = "Game Over";
        ui.levelPassed = Label("level passed", canvas);
        ui.currentLevel = Label("level", canvas);
        ui.nextLevel = Label("next level", canvas);
        ui.levelProgress = Make("progress", canvas).AddComponent<Slider>();

        ui.playBtn = Tappable("play", canvas, ui._PlayBtn);
        ui.playNextLevelBtn = Tappable("next", canvas, ui._PlayNextLevelBtn);
        // The restart and ad buttons sit under this container. Deactivating the container removes
        // both from Tap and from the printout, because OnScreen checks activeInHierarchy.
        ui.restartGameContainer = Make("Restart", canvas).gameObject;
        ui.restartBtn = Tappable("restart", ui.restartGameContainer.transform, ui._RestartBtn);
        ui.playADRestart = Tappable("ad", ui.restartGameContainer.transform, ui._ShowAD);
        ui.menuButtons = Make("Menu", canvas);
        ui.soundBtn = Tappable("sound", ui.menuButtons.transform, ui._SoundBtn);
        // The Image gives the sound button a Graphic, so its raycastTarget decides OnScreen.
        // ToString also prints the Image's sprite name, for example "sound (Sound on)".
        ui.soundBtnSprite = ui.soundBtn.AddComponent<Image>();
        ui.soundOnImg = ui.soundBtnSprite.sprite = new Sprite { name = "Sound on" };
        ui.soundOffImg = new Sprite { name = "Sound off" };
        ui.leaderboardBtn = Tappable("leaderboard", ui.menuButtons.transform, ui._LeaderboardBtn);
        ui.removeAdsBtn = Tappable("removeads", ui.menuButtons.transform, ui._RemoveADsBtn);
        ui.rotationActionBtn = Tappable("rotation", canvas, game.RotationActionButton);
        ui.speedActionBtn = Tappable("speed", canvas, game.SpeedActionButton);
        ui.rotationActionBtn.AddComponent<NonDrawingGraphic>();
        ui.speedActionBtn.AddComponent<NonDrawingGraphic>();

        // Activation wakes every MonoBehaviour under the root, depth first. Each gets Awake, then
        // OnEnable if it is enabled.
        root.SetActive(true);
        // One frame runs Start and then Update on everything awoken, so the first tap meets a
        // started game.
        Wait(FrameTime);
    }

    /// <summary>
    /// Passing false to SetParent keeps the local position, so position is relative to the parent.
    /// The default is the parent's origin.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position = default) {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = position;
        return gameObject;
    }

    static GameObject Sprite(string name, Transform parent) {
        GameObject gameObject = Make(name, parent);
        gameObject.AddComponent<SpriteRenderer>();
        return gameObject;
    }

    Text Label(string name, Transform parent) {
        GameObject gameObject = Make(name, parent);
        // Each label gets an Animation that the game can Play. The tests read its isPlaying.
        gameObject.AddComponent<Animation>();
        labels.Add(gameObject.AddComponent<Text>());
        return labels.Last();
    }

    GameObject Tappable(string name, Transform parent, UnityAction onClick) {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        buttons.Add(button);
        return button.gameObject;
    }

    // Sets a private serialized field, as the engine's scene loader does.
    static void Set(object target, string field, object value) {
        // The field must be a non-public instance field declared on the target's own type.
        // Otherwise GetField gives null and SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static bool OnScreen(Button button) {
        Graphic graphic = button.GetComponent<Graphic>();
        // A button with no Graphic counts as on screen whenever it and all its parents are active.
        // With a Graphic, that Graphic must also take raycasts.
        return button.gameObject.activeInHierarchy && (graphic == null || graphic.raycastTarget);
    }

    /// <summary>
    /// Taps the named button if it is on screen; false when it is not.
    /// </summary>
    public bool Tap(string name) {
        // When several on-screen buttons share a name, the one registered first is tapped.
        Button button = buttons.FirstOrDefault(b => b.name == name && OnScreen(b));
        button?.onClick.Invoke();
        return button != null;
    }

    public void Wait(float seconds) {
        // The frame count is Math.Round(seconds / FrameTime). For example, 0.5 / (1/60) = 30
        // frames. Under half a frame, or any negative time, runs none.
        for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// One status line, then the labels and the buttons on screen.
    /// </summary>
    public override string ToString() {
        // The singletons' Instance is the last one awoken or enabled, which here is the one in
        // this scene.
        LevelManager levels = LevelManager.Instance;
        ScoreManager scores = ScoreManager.Instance;
        // A label is listed only when it is enabled, active in the hierarchy and has non-empty
        // text.
        IEnumerable<string> shown = labels.Where(label => label.enabled && label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
            .Select(label => label.name + ": " + label.text);
        IEnumerable<string> tappable = buttons.Where(OnScreen)
            .Select(button => button.GetComponent<Image>() is Image icon ? $"{button.name} ({icon.sprite.name})" : button.name);
        // The angle is the block's world z angle, kept in [0, 360) by Transform.
        return $"{game.GameState} | level {levels.CurrentLevel} | step {levels.CurrentStep}/{levels.TotalLevelSteps} | score {scores.Score} | best {scores.HighScore}"
            + $" | block at {game.targetMotion.position.y:0.00}, {game.targetMotion.eulerAngles.z}°\n"
            + $"labels: {string.Join(", ", shown)}, progress: {ui.levelProgress.value}/{ui.levelProgress.maxValue}\n"
            + $"buttons: {string.Join(", ", tappable)}";
    }
}
