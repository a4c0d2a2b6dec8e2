// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network; ready while the host lets ads fill, Show calls back at once.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        const string DefaultGameId = "YOUR_UNITY_ADS_GAME_ID";

        // Host settings: whether ads fill, and whether the viewer watches to the end (else skips).
        public static bool AdsFill = true;
        public static bool ViewerFinishes = true;

        public static bool isInitialized { get; private set; }
        public static string gameId { get; private set; } = DefaultGameId;

        static Advertisement()
        {
            Engine.ResetHooks.Add(() =>
            {
                AdsFill = true;
                ViewerFinishes = true;
                isInitialized = false;
                gameId = DefaultGameId;
            });
        }

        public static void Initialize(string gameId)
        {
            Advertisement.gameId = gameId;
            isInitialized = true;
            Debug.Log("[Unity Ads] initialized " + gameId);
        }

        public static bool IsReady()
        {
            return isInitialized && AdsFill;
        }

        /// <summary>
        /// The placement is ignored here. The real call reports on that placement alone.
        /// </summary>
        public static bool IsReady(string placement)
        {
            return IsReady();
        }

        public static void Show(string placement)
        {
            Show(placement, null);
        }

        /// <summary>
        /// The callback runs before Show returns. The real Show plays the ad and reports once it
        /// closes.
        /// </summary>
        public static void Show(string placement, ShowOptions options)
        {
            ShowResult result;
            if (!IsReady(placement)) result = ShowResult.Failed;
            else result = ViewerFinishes ? ShowResult.Finished : ShowResult.Skipped;
            Debug.Log("[Unity Ads] show " + placement + ": " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
