// Stand-in for the Firebase Analytics plug-in: keeps every event it was sent in Sent.
using System.Collections.Generic;

namespace Firebase.Analytics {
    public class Parameter {
        public readonly string Name;
        public readonly string Value;

        public Parameter(string name, string value) {
            Name = name;
            Value = value;
        }
    }

    public static class FirebaseAnalytics {
        public static readonly List<KeyValuePair<string, Parameter[]>> Sent = new List<KeyValuePair<string, Parameter[]>>();

        public static void LogEvent(string name) {
            LogEvent(name, new Parameter[0]);
        }

        /// <summary>
        /// Only records and logs the event; unlike the plug-in, nothing reaches Firebase.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters) {
            Sent.Add(new KeyValuePair<string, Parameter[]>(name, parameters));
            UnityEngine.Debug.Log("Firebase " + name + " (" + parameters.Length + " parameters)");
        }
    }
}
