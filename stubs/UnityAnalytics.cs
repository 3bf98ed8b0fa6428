// Plain stand-in for the Unity Analytics service: not the service. Each event is told on standard
// output, one line tagged [analytics].
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            string data = eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Host.Tell("analytics", customEventName + data);
        }
    }
}
