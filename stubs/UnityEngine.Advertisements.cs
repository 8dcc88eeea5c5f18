// Stand-in for the ad service (not rebuilt): every placement is ready unless the host or a test
// marks it not ready; Show prints one line naming the placement and reports Finished.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements {

    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        const string DefaultPlacement = "video";

        public static readonly HashSet<string> notReady = new HashSet<string>();

        public static bool IsReady(string placementId = DefaultPlacement) => !notReady.Contains(placementId);

        public static void Show(ShowOptions showOptions) => Show(DefaultPlacement, showOptions);

        public static void Show(string placementId, ShowOptions showOptions) {
            Console.WriteLine("Ad shown: " + placementId);
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
