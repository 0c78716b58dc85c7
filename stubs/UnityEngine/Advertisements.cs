// Stand-in of the ad service for running the game here: every ad is reported as shown and finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    /// <summary>
    /// Options for one ad; resultCallback hears how the ad ended.
    /// </summary>
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>
    /// Ads are ready as soon as the service is initialized, and every shown ad finishes at once.
    /// </summary>
    public static class Advertisement
    {
        private static bool sInitialized;
        private static int sShownCount;

        // Number of ads shown since the last reset, for tests.
        public static int shownCount
        {
            get { return sShownCount; }
        }

        public static void Initialize(string gameId, bool testMode = false)
        {
            if (string.IsNullOrEmpty(gameId))
            {
                Console.WriteLine("Ads not initialized: no game id");
                return;
            }

            sInitialized = true;
            Console.WriteLine("Ads initialized: " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            return sInitialized;
        }

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Action<ShowResult> callback = showOptions == null ? null : showOptions.resultCallback;

            if (!IsReady(placementId))
            {
                Console.WriteLine("Ad not ready: " + placementId);
                if (callback != null)
                {
                    callback(ShowResult.Failed);
                }
                return;
            }

            sShownCount++;
            Console.WriteLine("Ad shown: " + placementId);
            if (callback != null)
            {
                callback(ShowResult.Finished);
            }
        }

        // Clears all state, so each test starts uninitialized with nothing shown.
        internal static void ResetStandIn()
        {
            sInitialized = false;
            sShownCount = 0;
        }
    }
}
