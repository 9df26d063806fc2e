// Stand-in for the Prime31 plug-ins (Flurry analytics, Facebook Graph client, Google in-app billing
// data). Flurry keeps what it was sent in Sent; the Graph client answers every request through its
// completion handler with a result it makes itself.
using System;
using System.Collections.Generic;

namespace Prime31 {
    public static class FlurryAnalytics {
        /// <summary>What the game sent, one line a call, where a run can see it.</summary>
        public static readonly List<string> Sent = new List<string>();

        private static void Record(string line) {
            Sent.Add(line);
            UnityEngine.Debug.Log("Flurry " + line);
        }

        public static void startSession(string apiKey, bool enableCrashReporting) {
            Record("startSession " + apiKey);
        }

        public static void logEvent(string eventName, bool isTimed) {
            Record("logEvent " + eventName + (isTimed ? " timed" : ""));
        }

        public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) {
            var pairs = new List<string>();
            foreach (KeyValuePair<string, string> p in parameters) {
                pairs.Add(p.Key + "=" + p.Value);
            }
            Record("logEvent " + eventName + " {" + string.Join(", ", pairs) + "}" + (isTimed ? " timed" : ""));
        }

        public static void endTimedEvent(string eventName) {
            Record("endTimedEvent " + eventName);
        }

        public static void onError(string errorId, string message, string errorClass) {
            Record("onError " + errorId + " " + message + " " + errorClass);
        }
    }

    /// <summary>Graph API client. The stand-in has no network: it keeps the requests, makes an id
    /// for each created object, and lists the albums created so far.</summary>
    public class Facebook {
        public static readonly Facebook instance = new Facebook();

        public readonly List<KeyValuePair<string, Dictionary<string, object>>> Requests = new List<KeyValuePair<string, Dictionary<string, object>>>();
        private readonly List<Dictionary<string, object>> _albums = new List<Dictionary<string, object>>();
        private int _nextId = 1;

        public void post(string graphPath, Dictionary<string, object> parameters, Action<string, object> completionHandler) {
            Requests.Add(new KeyValuePair<string, Dictionary<string, object>>("POST " + graphPath, parameters));
            var result = new Dictionary<string, object> { { "id", (_nextId++).ToString() } };
            if (graphPath == "me/albums") {
                _albums.Add(new Dictionary<string, object> { { "id", result["id"] }, { "name", parameters["name"] } });
            }
            completionHandler?.Invoke(null, result);
        }

        public void get(string graphPath, Dictionary<string, object> parameters, Action<string, object> completionHandler) {
            Requests.Add(new KeyValuePair<string, Dictionary<string, object>>("GET " + graphPath, parameters));
            object result = graphPath == "me/albums" ? new Dictionary<string, object> { { "data", new List<object>(_albums) } } : new Dictionary<string, object>();
            completionHandler?.Invoke(null, result);
        }
    }

    public class GooglePurchase {
        public string orderId;
        public string productId;
        public string originalJson;
        public string signature;
    }

    public class GoogleSkuInfo {
        public string title;
        public string description;
        public string productId;
        public long priceAmountMicros;
        public string priceCurrencyCode;
    }
}
