// Stands in for Unity Analytics (UnityEngine.Analytics) and Firebase Analytics (Firebase.Analytics):
// each event is printed with its parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics {
    public enum AnalyticsResult { Ok }

    public static class Analytics {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            Console.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}

namespace Firebase.Analytics {
    public static class FirebaseAnalytics {
        public static void LogEvent(string name) => Console.WriteLine("Firebase: " + name);
    }
}
