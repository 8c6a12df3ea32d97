// Stand-in for Unity Ads: ready once initialized (none ready when ADS_NO_FILL=1); Show plays the ad at once.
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
        static bool s_Initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            s_Initialized = true;
            Debug.Log("UnityAds initialized: " + gameId + (testMode ? " (test)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            // The placement id is ignored here, so every placement reports the same readiness;
            // Unity Ads answers for each placement on its own.
            return s_Initialized && Environment.GetEnvironmentVariable("ADS_NO_FILL") != "1";
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("UnityAds show " + placementId + ": " + result);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
