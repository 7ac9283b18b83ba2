// Stand-in for Unity Analytics' UnityEngine.Analytics.AnalyticsEvent: keeps the events it is sent,
// in Sent for tests, and logs each; nothing leaves the machine.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static readonly List<(string Name, IDictionary<string, object> Parameters)> Sent =
            new List<(string Name, IDictionary<string, object> Parameters)>();

        public static void Custom(string customEventName, IDictionary<string, object> eventData)
        {
            Sent.Add((customEventName, eventData));
            Debug.Log($"Analytics event {customEventName}: {string.Join(", ", eventData)}");
        }

        // Unity sends a screen visit as its standard event "screen_visit".
        public static void ScreenVisit(string screenName)
        {
            Custom("screen_visit", new Dictionary<string, object> { { "screen_name", screenName } });
        }
    }
}
