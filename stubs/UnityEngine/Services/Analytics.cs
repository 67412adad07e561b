// Stand-in for UnityEngine.Analytics.Analytics (legacy Unity Analytics service): each call prints one line
// through Engine.Log, e.g. "[analytics] START] jinx_Bronze {tier=Bronze, id=jinx}".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
    }

    /// <summary>
    /// Every call here only logs and returns Ok; Unity's service can also return other results,
    /// such as NotInitialized.
    /// </summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Engine.Log("[analytics] " + customEventName);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (eventData == null || eventData.Count == 0) return CustomEvent(customEventName);
            var data = string.Join(", ", eventData.Select(kv => kv.Key + "=" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            Engine.Log("[analytics] " + customEventName + " {" + data + "}");
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SetUserId(string userId)
        {
            Engine.Log("[analytics] userId=" + userId);
            return AnalyticsResult.Ok;
        }
    }
}
