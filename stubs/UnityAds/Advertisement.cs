// Stand-in for Unity Ads (UnityEngine.Advertisements): initialized at once, not ready offline; a shown video prints and finishes.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }
        public static string gameId => "standin";

        public static void Initialize(string appId, bool testMode) {
            isInitialized = true;
        }

        public static bool IsReady(string placementId) => isInitialized && Application.internetReachability != NetworkReachability.NotReachable;

        public static void Show(string placementId, ShowOptions options) {
            // Reports Finished at once with no video played; Unity Ads calls back after the ad
            // closes.
            Console.WriteLine("[ad] unity " + placementId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
