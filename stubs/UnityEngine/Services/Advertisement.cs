// Stand-in for UnityEngine.Advertisements (Unity Ads SDK 3.x, a service not rebuilt): answers like a test ad.
// The host sets Advertisement.ready and Advertisement.nextResult; Show logs a line and calls back at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Whether an ad is ready (host setting, default true).</summary>
        public static bool ready = true;

        /// <summary>The result the next shown ad reports (host setting, default Finished).</summary>
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool IsReady() => ready;

        public static void Show(ShowOptions showOptions) => Show(null, showOptions);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = ready ? nextResult : ShowResult.Failed;
            Engine.Log("[ads] show " + (string.IsNullOrEmpty(placementId) ? "(default)" : placementId) + " -> " + result);
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
