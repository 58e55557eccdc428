// Stand-in for Unity Ads, an ad service that is not rebuilt here: an ad is shown as one printed line, and a rewarded ad counts as watched.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;

        public static bool IsReady() => ready;

        public static void Show()
        {
            Console.WriteLine("An ad was shown.");
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("The ad " + placementId + " was shown and watched.");
            // Calls back at once; Unity Ads waits for the ad to close.
            options.resultCallback(ShowResult.Finished);
        }
    }
}
