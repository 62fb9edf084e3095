// Stand-in for the ad service (UnityEngine.Advertisements): no ad is shown; Show answers its resultCallback with
// Advertisement.result, Finished unless a test sets Skipped or Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId) => initialized = true;
        public static bool IsReady(string placementId) => initialized;
        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad shown: " + placementId + " (" + result + ")");
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
