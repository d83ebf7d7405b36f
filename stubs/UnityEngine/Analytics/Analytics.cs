// Stand-in for the engine's UnityEngine.Analytics.Analytics: no analytics service here, events go nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { }
    }
}
