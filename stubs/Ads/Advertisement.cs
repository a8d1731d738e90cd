// Stand-in for the ad network (Unity Ads): always ready; each video reported watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode = false)
        {
            Console.WriteLine("Ads: initialize " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Console.WriteLine("Ads: show " + placementId);
            // This stub calls back at once with Finished, while Unity Ads reports the real result,
            // Failed, Skipped or Finished, only after the ad closes.
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(ShowResult.Finished);
            }
        }

        public static class Banner
        {
            public static void Show(string placementId)
            {
                Console.WriteLine("Ads: banner show " + placementId);
            }

            public static void Hide()
            {
                Console.WriteLine("Ads: banner hide");
            }
        }
    }
}
