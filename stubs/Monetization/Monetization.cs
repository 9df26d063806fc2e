// Stand-in for the Unity Ads 3.x Monetization API. A placement is ready once initialised; showing
// it ends only when the host (a test) calls EndShownAd with the user's result. Nothing is paid here.
namespace UnityEngine.Monetization {
    public enum ShowResult {
        Finished,
        Skipped,
        Failed
    }

    public delegate void ShowAdFinishCallback(ShowResult result);

    public class ShowAdCallbacks {
        public ShowAdFinishCallback finishCallback;
    }

    public class PlacementContent {
        public readonly string placementId;

        internal PlacementContent(string placementId) {
            this.placementId = placementId;
        }
    }

    public class ShowAdPlacementContent : PlacementContent {
        internal ShowAdPlacementContent(string placementId) : base(placementId) {
        }

        public void Show(ShowAdCallbacks callbacks) {
            Monetization.shown = callbacks;
        }
    }

    public static class Monetization {
        internal static ShowAdCallbacks shown;

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static string gameId { get; private set; }

        public static void Initialize(string gameId, bool testMode) {
            Monetization.gameId = gameId;
            isInitialized = true;
        }

        public static bool IsReady(string placementId) {
            return isInitialized && shown == null;
        }

        public static PlacementContent GetPlacementContent(string placementId) {
            return IsReady(placementId) ? new ShowAdPlacementContent(placementId) : null;
        }

        /// <summary>The ad on screen ends with the user's result.</summary>
        public static void EndShownAd(ShowResult result) {
            ShowAdCallbacks callbacks = shown;
            shown = null;
            callbacks?.finishCallback?.Invoke(result);
        }
    }
}
