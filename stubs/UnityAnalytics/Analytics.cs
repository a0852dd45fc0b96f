// Stand-in for Unity Analytics: nothing is sent; custom events are checked against the service's limits and logged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform
    }

    public static class Analytics
    {
        // When each accepted event of the last hour was sent.
        private static readonly Queue<DateTime> AcceptedTimes = new Queue<DateTime>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (eventData.Count > 10)
            {
                return AnalyticsResult.TooManyItems;
            }
            if (eventData.Sum(pair => (pair.Key + pair.Value).Length) > 500)
            {
                return AnalyticsResult.SizeLimitReached;
            }
            DateTime now = DateTime.UtcNow;
            while (AcceptedTimes.Count > 0 && now - AcceptedTimes.Peek() >= TimeSpan.FromHours(1))
            {
                AcceptedTimes.Dequeue();
            }
            if (AcceptedTimes.Count >= 100)
            {
                return AnalyticsResult.TooManyRequests;
            }
            AcceptedTimes.Enqueue(now);
            Debug.Log("[Analytics] " + customEventName + ": " + string.Join(", ", eventData.Select(pair => pair.Key + " = " + pair.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
