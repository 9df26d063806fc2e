// Stand-in for the Unity engine's input: the keys and touches the host puts in (EngineHost acts for
// the device). A key is down for the frame after it is pressed; a touch begins, stays or moves, and
// ends over the frames the host runs.
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode {
        Space = 32,
        UpArrow = 273
    }

    public enum TouchPhase {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input {
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>(), _released = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
        private static readonly Dictionary<int, Vector2> _held = new Dictionary<int, Vector2>();
        private static readonly HashSet<int> _lifted = new HashSet<int>();
        private static readonly List<Touch> _touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
        public static int touchCount { get { return _touches.Count; } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        internal static void PressKey(KeyCode key) { _pressed.Add(key); }
        internal static void ReleaseKey(KeyCode key) { _released.Add(key); }

        internal static void PutTouch(int fingerId, Vector2 position) { _held[fingerId] = position; }
        internal static void LiftTouch(int fingerId) { _lifted.Add(fingerId); }

        /// <summary>Turns what the host put in since the last frame into this frame's input.</summary>
        internal static void BeginFrame() {
            _down.Clear();
            _down.UnionWith(_pressed);
            _pressed.Clear();
            _up.Clear();
            _up.UnionWith(_released);
            _released.Clear();
            var previous = new Dictionary<int, Touch>();
            foreach (Touch t in _touches) {
                previous[t.fingerId] = t;
            }
            _touches.Clear();
            foreach (KeyValuePair<int, Vector2> held in _held) {
                Touch before;
                bool known = previous.TryGetValue(held.Key, out before) && before.phase != TouchPhase.Ended;
                TouchPhase phase = !known ? TouchPhase.Began : _lifted.Contains(held.Key) ? TouchPhase.Ended
                    : (before.position.x != held.Value.x || before.position.y != held.Value.y) ? TouchPhase.Moved : TouchPhase.Stationary;
                _touches.Add(new Touch { fingerId = held.Key, position = held.Value, phase = phase });
            }
            foreach (Touch t in _touches) {
                if (t.phase == TouchPhase.Ended) {
                    _held.Remove(t.fingerId);
                }
            }
            // A touch lifted in the frame it began ends on the next frame.
            _lifted.IntersectWith(_held.Keys);
        }

        internal static void Reset() {
            _pressed.Clear();
            _released.Clear();
            _down.Clear();
            _up.Clear();
            _held.Clear();
            _lifted.Clear();
            _touches.Clear();
        }
    }
}
