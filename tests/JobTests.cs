/*
 * Plays the game's jobs through the console scene, mostly by tapping buttons by name and waiting
 * frames, sometimes by calling the managers directly. Each test then checks the game state, score,
 * PlayerPrefs, UI text or printed ad lines. The scene, Height, Angle, Fit, Miss, NewScene and
 * Printed come from the SceneTest base. Two closing tests check the coroutine CancelWith helper on
 * the stub Timing, and ButtonView.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.Advertisements;
using Unstable;
using Xunit;

/// <summary>
/// One test a job of ../shared/jobs.md, played through the start's scene.
/// </summary>
public class JobTests : SceneTest {

    [Fact]
    public void PrepareThenPlay() {
        Assert.Equal(GameState.Prepare, scene.game.GameState);
        Assert.False(scene.Tap("rotation"));
        // Before play the rotation control is not tappable, and the block waits at height 6.5.
        Assert.Equal(6.5, Height, 3);

        Assert.True(scene.Tap("play"));
        scene.Wait(1);

        Assert.Equal(GameState.Playing, scene.game.GameState);
        // One second of play (60 frames) lowers the block 3.1 at level 1, and the menu's sound
        // button is off screen while playing.
        Assert.Equal(6.5 - 3.1, Height, 2);
        Assert.False(scene.Tap("sound"));
    }

    [Fact]
    public void RotationTurnsAndSpeedDrops() {
        scene.Tap("play");
        // Above the hole line there is nothing to judge, so the controls stay live.
        scene.game.ActionButton();
        float angle = Angle;

        Assert.True(scene.Tap("rotation"));
        // Each rotation tap adds 90 degrees, wrapped by Transform. For example, 270 becomes 0.
        Assert.Equal((angle + 90) % 360, Angle);

        scene.Tap("speed");
        scene.Wait(0.5f);
        // After a speed tap the block falls at the fastBlockSpeed of 12 set by Scene, so in 0.5 s
        // it reaches 6.5 - 6 = 0.5.
        Assert.Equal(6.5 - 12 * 0.5, Height, 2);
    }

    [Fact]
    public void FitScoresAndBringsTheNextBlock() {
        scene.Tap("play");
        Color color = scene.game.targetSpriteRenderer.color;
        Fit();

        // A fit at level 1 scores 20 and saves it under HIGHSCORE. It advances the step, and the
        // next block comes in above height 5 with a new colour and an angle of 90, 180 or 270.
        Assert.Equal(20, ScoreManager.Instance.Score);
        Assert.Equal(20, PlayerPrefs.GetInt("HIGHSCORE"));
        Assert.Equal(1, LevelManager.Instance.CurrentStep);
        Assert.Contains(Angle, new[] { 90f, 180f, 270f });
        Assert.True(Height > 5);
        Assert.NotEqual(color, scene.game.targetSpriteRenderer.color);
        Assert.Equal("20", scene.ui.score.text);
        Assert.Equal("20", scene.ui.bestScore.text);
        // The progress slider tracks the step count, here 1.
        Assert.Equal(1, scene.ui.levelProgress.value);
    }

    [Fact]
    public void MissIsGameOver() {
        scene.Tap("play");
        Miss();

        Assert.Equal(GameState.GameOver, scene.game.GameState);
        Assert.True(scene.ui.gameOver.enabled);
        // Game over enables the label, plays its animation and offers the ad button.
        Assert.True(scene.ui.gameOver.GetComponent<Animation>().isPlaying);
        Assert.True(scene.Tap("ad"));
    }

    [Fact]
    public void FinishedLevelShowsVictoryAndTheNextLevel() {
        scene.Tap("play");
        // Six fits finish level 1, which brings Victory and saves level 2.
        for (int fit = 0; fit < 6; fit++) Fit();

        Assert.Equal(GameState.Victory, scene.game.GameState);
        Assert.Equal("Level 1 passed", scene.ui.levelPassed.text);
        Assert.Equal(2, PlayerPrefs.GetInt("GAME_CURRENTLEVEL"));

        Assert.True(scene.Tap("next"));
        scene.Wait(1);
        // Level 2 has 8 steps, and its block falls 3.2 in a second.
        Assert.Equal(8, LevelManager.Instance.TotalLevelSteps);
        Assert.Equal(6.5 - 3.2, Height, 2);
        Assert.Same(LevelManager.Instance.backgrounds[0], scene.game.background.GetComponent<SpriteRenderer>().sprite);

        // Past the last sprite the backgrounds start again.
        PlayerPrefs.SetInt("GAME_CURRENTLEVEL", 16);
        // NewScene rebuilds everything, and the saved level 16 is read back from PlayerPrefs.
        NewScene();
        scene.Tap("play");
        Assert.Same(LevelManager.Instance.backgrounds[0], scene.game.background.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void RestartClearsTheScoreAndKeepsTheBest() {
        scene.Tap("play");
        Fit();
        Miss();

        Assert.True(scene.Tap("restart"));
        Assert.Equal(GameState.Prepare, scene.game.GameState);
        Assert.Equal(0, ScoreManager.Instance.Score);
        // Restart returns to Prepare with the score at 0, while the best of 20 is kept.
        Assert.Equal(20, ScoreManager.Instance.HighScore);

        scene.Tap("play");
        Assert.Equal(GameState.Playing, scene.game.GameState);
        Assert.Equal(6.5, Height, 3);
    }

    [Fact]
    public void AdContinuesOnceUntilRestart() {
        scene.Tap("play");
        Fit();
        Miss();

        Assert.True(scene.Tap("ad"));
        // The ad continues the round: the game returns to Prepare and keeps the score of 20.
        Assert.Equal(GameState.Prepare, scene.game.GameState);
        Assert.Equal(20, ScoreManager.Instance.Score);

        scene.Tap("play");
        Miss();
        // The ad is offered once per run. After a second miss it is off screen until a restart.
        Assert.False(scene.Tap("ad"));

        scene.Tap("restart");
        scene.Tap("play");
        Miss();
        Assert.True(scene.Tap("ad"));
    }

    [Fact]
    public void SoundTogglesTheListenerAndIcon() {
        scene.Tap("sound");
        Assert.False(scene.ui.audioListener.enabled);
        // Each sound tap flips the AudioListener and swaps the button sprite between the two set
        // in Scene.
        Assert.Same(scene.ui.soundOffImg, scene.ui.soundBtnSprite.sprite);

        scene.Tap("sound");
        Assert.True(scene.ui.audioListener.enabled);
        Assert.Same(scene.ui.soundOnImg, scene.ui.soundBtnSprite.sprite);
    }

    [Fact]
    public void EveryThirdGameShowsAnAd() {
        string printed = Printed(() => {
            scene.Tap("play");
            Miss();
            scene.Tap("restart");
            scene.Tap("play");
        });
        // The first two games print no ad line.
        Assert.DoesNotContain("Ad shown", printed);

        Miss();
        scene.Tap("restart");
        // The third play shows the default "video" placement.
        Assert.Equal("Ad shown: video\n", Printed(() => scene.Tap("play")));
    }

    [Fact]
    public void RewardedAdReportsToTheCaller() {
        ShowResult result = ShowResult.Failed;

        // The stub reports Finished before Show returns, so the callback has already set the
        // result.
        Assert.Equal("Ad shown: rewardedVideo\n", Printed(() => Assert.True(AdsManager.ShowRewardAd(r => result = r))));
        Assert.Equal(ShowResult.Finished, result);
    }

    [Fact]
    public void LevelAndBestComeBackNextRun() {
        scene.Tap("play");
        Fit();
        // AddLevel saves the level, so the new scene starts at level 2 with the best of 20 kept.
        LevelManager.Instance.AddLevel();

        NewScene();
        Assert.Equal(2, LevelManager.Instance.CurrentLevel);
        Assert.Equal(20, ScoreManager.Instance.HighScore);

        // RemovePlayerPrefs resets the level but not the best score. DeleteAllPlayerPrefs clears
        // the best as well.
        LevelManager.Instance.RemovePlayerPrefs();
        NewScene();
        Assert.Equal(1, LevelManager.Instance.CurrentLevel);

        scene.game.DeleteAllPlayerPrefs();
        NewScene();
        Assert.Equal(0, ScoreManager.Instance.HighScore);
    }

    [Fact]
    public void RatingsShowAndAwardsScaleWithTheLevel() {
        scene.ui.PlayPerfect();
        Assert.Equal("Perfect", scene.ui.pointsName.text);
        Assert.True(scene.ui.pointsName.GetComponent<Animation>().isPlaying);
        Assert.True(scene.ui.points.GetComponent<Animation>().isPlaying);

        LevelManager.Instance.AddLevel();
        PointsManager.Instance.AddGoodPoints();
        // At level 2 a good placement adds 40 to a score of 0, and RemovePoints then brings it
        // down to 10.
        Assert.Equal(40, ScoreManager.Instance.Score);
        PointsManager.Instance.RemovePoints();
        Assert.Equal(10, ScoreManager.Instance.Score);
    }

    [Fact]
    public void StateEventOnlyOnRealChanges() {
        List<(GameState, GameState)> changes = new List<(GameState, GameState)>();
        System.Action<GameState, GameState> listener = (now, before) => changes.Add((now, before));
        GameManager.GameStateChanged += listener;

        scene.Tap("play");
        // A second StartGame while already playing raises no event. The listener comes off before
        // the assertion, so the static event keeps nothing for later tests.
        scene.game.StartGame();
        GameManager.GameStateChanged -= listener;

        Assert.Equal(new[] { (GameState.Playing, GameState.Prepare) }, changes);
    }

    /// <summary>
    /// Each resume records its frame count. Yielding 0 is a time already past, so the stub Timing
    /// resumes it on every frame.
    /// </summary>
    static IEnumerator<float> Count(List<int> frames) {
        for (int frame = 0; ; frame++) {
            frames.Add(frame);
            yield return 0;
        }
    }

    [Fact]
    public void CancelWithStopsOnAnInactiveOrDestroyedObject() {
        GameObject first = new GameObject(), second = new GameObject(), third = new GameObject();
        List<int> one = new List<int>(), two = new List<int>();
        Timing.RunCoroutine(Count(one).CancelWith(first));
        Timing.RunCoroutine(Count(two).CancelWith(second, third));
        // RunCoroutine records 0 at once, and two frames add 1 and 2, so each list has 3 entries.
        scene.Wait(2 * Scene.FrameTime);

        first.SetActive(false);
        Object.Destroy(third);
        scene.Wait(3 * Scene.FrameTime);

        // The first object is inactive from the next frame on, so its list stays at 3. The second
        // list gets one more entry, 3, because the third object still lives during that frame's
        // Update.
        Assert.Equal(3, one.Count);
        // Destroy lands at the end of its frame.
        Assert.Equal(4, two.Count);
    }

    [Fact]
    public void ButtonViewHandsItselfOnWhenWired() {
        // Each view is built on an inactive object, so its Button exists before the ButtonView
        // wakes. The view with an empty method name, and the wired view once disabled, hand
        // nothing on.
        GameObject wired = new GameObject(), unwired = new GameObject();
        List<ButtonView> clicked = new List<ButtonView>();
        ButtonView View(GameObject gameObject, string methodName) {
            gameObject.SetActive(false);
            gameObject.AddComponent<UnityEngine.UI.Button>();
            ButtonView view = gameObject.AddComponent<ButtonView>();
            view.methodName = methodName;
            view.evt = new UIButtonViewEvent();
            view.evt.AddListener(clicked.Add);
            gameObject.SetActive(true);
            return view;
        }
        ButtonView view = View(wired, "OnPanel");
        View(unwired, "");

        wired.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        unwired.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        view.enabled = false;
        wired.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

        Assert.Equal(new[] { view }, clicked);
    }
}
