/*
 * Checks level, score and ad rules that one play through would not reveal, each starting from a
 * fresh scene with cleared PlayerPrefs. Ad results are read from console output captured by
 * Printed, and private AdsManager state is reached by reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The rules the jobs rest on, where a fault would not show in one play through.
/// </summary>
public class RuleTests : SceneTest {

    [Fact]
    public void LevelEndsOnceItsStepTargetIsReached() {
        LevelManager levels = LevelManager.Instance;
        Assert.Equal(6, levels.TotalLevelSteps);
        for (int step = 0; step < 5; step++) levels.AddStep();
        Assert.False(levels.VerifyEndLevel());

        levels.AddStep();
        // The seventh step must leave CurrentStep capped at the target of 6.
        levels.AddStep();
        Assert.True(levels.VerifyEndLevel());
        Assert.Equal(6, levels.CurrentStep);
        // The end is reported once, and checking again gives false.
        Assert.False(levels.VerifyEndLevel());
    }

    [Fact]
    public void HighScoreIsSavedOnlyWhenBeaten() {
        PlayerPrefs.SetInt("HIGHSCORE", 50);
        PointsManager.Instance.Reset();
        ScoreManager scores = ScoreManager.Instance;

        // Equalling the stored 50 is not a new high score.
        scores.AddScore(50);
        Assert.False(scores.HasNewHighScore);
        scores.AddScore(10);
        Assert.True(scores.HasNewHighScore);
        // Losing points later must not lower the saved 60.
        scores.RemoveScore(30);

        Assert.Equal(60, scores.HighScore);
        Assert.Equal(60, PlayerPrefs.GetInt("HIGHSCORE"));
    }

    [Fact]
    public void NoAdsRewardSkipsSessionsUncounted() {
        PlayerPrefs.SetInt("NoAdsReward", 1);

        Assert.Equal("", Printed(() => {
            for (int session = 0; session < 3; session++) AdsManager.CountPlaySession();
        }));
        // Three sessions use up the reward, so the fourth shows an ad and restarts the play count
        // at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("NoAdsReward"));
        Assert.Equal("Ad shown: video\n", Printed(AdsManager.CountPlaySession));
        Assert.Equal(0, PlayerPrefs.GetInt("playCount"));
    }

    [Fact]
    public void RewardFallsBackToTheDefaultAdThenFails() {
        object ads = typeof(AdsManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        // With this private flag on, showing an ad is expected to reset playCount from 2 to 0.
        typeof(AdsManager).GetField("rewardVideoResetCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, true);
        PlayerPrefs.SetInt("playCount", 2);
        Advertisement.notReady.Add("rewardedVideo");
        ShowResult result = ShowResult.Failed;

        // With rewardedVideo unavailable, the reward ad falls back to the video placement.
        Assert.Equal("Ad shown: video\n", Printed(() => Assert.True(AdsManager.ShowRewardAd(r => result = r))));
        Assert.Equal(ShowResult.Finished, result);
        Assert.Equal(0, PlayerPrefs.GetInt("playCount"));

        Advertisement.notReady.Add("video");
        Assert.False(AdsManager.ShowRewardAd(r => result = r));
        Assert.False(AdsManager.ShowAd());
    }

    [Fact]
    public void RotationWrapsAndWaitsWhileAFitIsJudged() {
        scene.Tap("play");
        scene.game.targetMotion.eulerAngles = new Vector3(0, 0, 270);
        scene.Tap("rotation");
        // Turning on from 270° wraps to 0, not 360.
        Assert.Equal(0, Angle);
        // The engine may read 270° back a hair under it.
        scene.game.targetMotion.eulerAngles = new Vector3(0, 0, 269.9999f);
        scene.Tap("rotation");
        Assert.Equal(0, Angle);

        scene.Tap("speed");
        scene.Wait(1);
        // While the dropped block is judged, rotation is refused, whether by a tap or by a direct
        // call.
        Assert.False(scene.Tap("rotation"));
        scene.game.RotationActionButton();
        Assert.Equal(0, Angle);
    }
}
