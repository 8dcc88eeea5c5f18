/*
 * Shows Unity ads. CountPlaySession keeps a session counter in PlayerPrefs and plays a default ad
 * each time the counter wraps around, unless a stored no-ads count is still being used up.
 * ShowRewardAd plays a rewarded ad and reports the outcome to a callback the caller supplies.
 * CountPlaySession, NoAdsMatches and ShowRewardAd read their settings through the instance set in
 * Awake.
 */
using UnityEngine;
using UnityEngine.Advertisements;

// Placeholder class for ads, simple promotion 
public class AdsManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so an AdsManager must have awoken before NoAdsMatches, CountPlaySession or
    /// ShowRewardAd is used.
    /// </summary>
    private static AdsManager instance;

    [SerializeField]
    [Range(1, 99)]
    [Tooltip("Play an Ad every N play sessions")]
    private int playCountShowVideo = 3;

    [SerializeField]
    [Tooltip("Se assistir o rewardVideo NoAds fica sem mostrar ads por X partidas")]
    private int noAdsMatches = 30;

    public static int NoAdsMatches {
        get { return instance.noAdsMatches; }
    }

    [SerializeField]
    [Tooltip("Se assistir o rewardVideo NoAds fica sem mostrar ads por X partidas")]
    private string noAdsMessage = "There are no Ads available at this moment. Try again later.";

    [SerializeField]
    [Tooltip("Se assistir um rewardVideo deve resetar o contador para os videos automaticos")]
    private bool rewardVideoResetCount;

    [SerializeField]
    [Tooltip("Mostrar ads normais se videoReward não estiver pronto ou disponível")]
    private bool showNormalVideoFallback = true;
    public static void CountPlaySession() {

        // Se estiver sem Ads 
        int noAdsReward = PlayerPrefs.GetInt("NoAdsReward", 0);
        // While the stored no-ads count is positive, a session uses one of them up and neither
        // counts toward an ad nor shows one.
        if (noAdsReward > 0) {
            noAdsReward--;
            PlayerPrefs.SetInt("NoAdsReward", noAdsReward);
            return;

        }

        int playCount = PlayerPrefs.GetInt("playCount", 0);
        playCount++;

        // The counter wraps so an ad shows every playCountShowVideo sessions. With 3, the stored
        // value goes 0→1, 1→2, then 2→3 wraps to 0 and ShowAd runs. The wrapped value is stored
        // whether or not an ad was ready.
        playCount %= instance.playCountShowVideo;


        if (playCount == 0) {
            ShowAd();
        }


        PlayerPrefs.SetInt("playCount", playCount);
    }

    /// <summary>
    /// Shows the default placement with HandleShowResult as the callback when it is ready;
    /// otherwise it shows nothing and returns false.
    /// </summary>
    public static bool ShowAd() {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        if (Advertisement.IsReady()) {
            Advertisement.Show(options);
            return true;
        }


        return false;

    }

    /// <summary>
    /// Tries the rewardedVideo placement first and, when showNormalVideoFallback is on, the default
    /// one; the caller's callback gets the result either way. When neither is shown, the method
    /// returns false and the callback is never passed to the ad system.
    /// </summary>
    public static bool ShowRewardAd(System.Action<ShowResult> resultCallback) {
        ShowOptions options = new ShowOptions();
        options.resultCallback = resultCallback;

        if (Advertisement.IsReady("rewardedVideo")) {

            Advertisement.Show("rewardedVideo", options);

            // Restarting the counter makes the next automatic ad come a full playCountShowVideo
            // sessions after a watched reward.
            if (instance.rewardVideoResetCount) {
                PlayerPrefs.SetInt("playCount", 0);
            }

            return true;
        } else {
            if (instance.showNormalVideoFallback && Advertisement.IsReady()) {
                Advertisement.Show(options);
                if (instance.rewardVideoResetCount) {
                    PlayerPrefs.SetInt("playCount", 0);
                }
                return true;
            }
        }


        return false;

    }

    /// <summary>
    /// Only logs the outcome; any reward is up to the callback given to ShowRewardAd.
    /// </summary>
    static void HandleShowResult( ShowResult result ) {
        if (result == ShowResult.Finished) {
            Debug.Log("Video completed - Offer a reward to the player");

        } else if (result == ShowResult.Skipped) {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        } else if (result == ShowResult.Failed) {
            Debug.LogError("Video failed to show");
        }
    }

    private void Awake() {
        instance = this;
    }
}
