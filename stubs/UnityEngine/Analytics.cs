// Stand-in for Unity Analytics: a custom event is written to the log and sent nowhere.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData = null)
        {
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value));
            Engine.Write("analytics " + customEventName + " {" + data + "}");
            return AnalyticsResult.Ok;
        }
    }
}
