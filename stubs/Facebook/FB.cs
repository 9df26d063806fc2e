// Stand-in for the Facebook SDK for Unity (app events). Init completes on the next engine frame, as
// the SDK reports initialisation later; logged events are kept in Sent.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
    public static class AppEventName {
        public const string AchievedLevel = "fb_mobile_level_achieved";
        public const string InitiatedCheckout = "fb_mobile_initiated_checkout";
        public const string CompletedTutorial = "fb_mobile_tutorial_completion";
    }

    public class AppEvent {
        public string Name;
        public float? ValueToSum;
        public Dictionary<string, object> Parameters;
    }

    public static class FB {
        public static readonly List<AppEvent> Sent = new List<AppEvent>();

        public static bool IsInitialized { get; private set; }

        private class Loader : MonoBehaviour {
            private void Update() {
                IsInitialized = true;
                Destroy(gameObject);
            }
        }

        internal static void NewRun() {
            IsInitialized = false;
        }

        public static void Init() {
            if (!IsInitialized) {
                new GameObject("FacebookInit").AddComponent<Loader>();
            }
        }

        /// <summary>
        /// Records the event even before Init completes; the Facebook SDK refuses such a call until
        /// it is initialised.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) {
            Sent.Add(new AppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
            Debug.Log("Facebook app event " + logEvent);
        }
    }
}
