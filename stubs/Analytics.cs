// Stand-in for Unity Analytics: custom events are accepted and go nowhere (no analytics service here).
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            return AnalyticsResult.Ok;
        }
    }
}
