// Stand-in for the DeltaDNA SDK: recorded events wait in Recorded until Upload moves them to
// Uploaded (there is no collect server here).
using System.Collections.Generic;
using UnityEngine;

namespace DeltaDNA {
    public class Settings {
        public bool BackgroundEventUpload = true;
        public bool DebugMode;
        public int BackgroundEventUploadStartDelaySeconds = 5;
        public int BackgroundEventUploadRepeatRateSeconds = 60;
    }

    public class DDNA : MonoBehaviour {
        private static DDNA _instance;

        public static DDNA Instance {
            get {
                if (_instance == null) {
                    _instance = new GameObject("DeltaDNA").AddComponent<DDNA>();
                }
                return _instance;
            }
        }

        public Settings Settings { get; } = new Settings();
        public string HashSecret { get; set; }
        public bool HasStarted { get; private set; }
        public readonly List<GameEvent> Recorded = new List<GameEvent>();
        public readonly List<GameEvent> Uploaded = new List<GameEvent>();

        /// <summary>
        /// Only HasStarted changes here: both addresses are ignored. The DeltaDNA SDK uses them to
        /// send recorded events and request Engage decisions.
        /// </summary>
        public void StartSDK(string envKey, string collectUrl, string engageUrl) {
            HasStarted = true;
            Debug.Log("DeltaDNA started for " + envKey);
        }

        public void RecordEvent(GameEvent gameEvent) {
            if (HasStarted) {
                Recorded.Add(gameEvent);
            }
        }

        public void Upload() {
            Uploaded.AddRange(Recorded);
            Recorded.Clear();
        }
    }

    public class GameEvent {
        public readonly string Name;
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public GameEvent(string eventName) {
            Name = eventName;
        }

        public GameEvent AddParam(string key, object value) {
            Parameters[key] = value;
            return this;
        }
    }

    public class Product {
        public string RealCurrencyType;
        public int RealCurrencyAmount;
        public readonly List<KeyValuePair<string, int>> Items = new List<KeyValuePair<string, int>>();
        public readonly List<KeyValuePair<string, int>> VirtualCurrencies = new List<KeyValuePair<string, int>>();

        public Product SetRealCurrency(string currencyType, int amount) {
            RealCurrencyType = currencyType;
            RealCurrencyAmount = amount;
            return this;
        }

        public Product AddItem(string name, string type, int amount) {
            Items.Add(new KeyValuePair<string, int>(name + ":" + type, amount));
            return this;
        }

        public Product AddVirtualCurrency(string name, string type, int amount) {
            VirtualCurrencies.Add(new KeyValuePair<string, int>(name + ":" + type, amount));
            return this;
        }
    }
}
