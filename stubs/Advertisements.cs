// Stand-in for Unity's ads service (namespace UnityEngine.Advertisements): no network and no real ads.
// Initialize makes the service ready; a video "plays" at once, prints that it showed and reports
// Finished; an interstitial only prints that it showed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool ready;

        public static void Initialize(string gameId) { ready = true; }

        public static bool IsReady(string placementId) { return ready; }

        public static void Show() { Engine.Show("ad shown"); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.Show(placementId + " ad shown");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
