// Stand-in for the Unity engine's player loop. The host program (the example, or a test acting as
// the engine) calls RunFrame once per frame; messages are found by name, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class EngineHost {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<WeakReference<Object>> _tracked = new List<WeakReference<Object>>();
        private static bool _inFrame;
        private static bool _endOfFrame;

        /// <summary>Every address the game names is sent to this server instead (setting
        /// GAME_SERVER_URL), so that a run reaches this machine only.</summary>
        public static string ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8089";

        public static string Redirect(string url) {
            return ServerUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        /// <summary>The delta time of each frame; fixed so that runs repeat.</summary>
        public static float FrameDeltaTime = 1f / 30f;

        public static void Register(GameObject go) {
            _objects.Add(go);
        }

        internal static void Unregister(GameObject go) {
            _objects.Remove(go);
        }

        internal static void Track(Object o) {
            _tracked.Add(new WeakReference<Object>(o));
        }

        internal static List<Object> LiveObjects(Type type) {
            var live = new List<Object>();
            _tracked.RemoveAll(w => !w.TryGetTarget(out Object o) || o.destroyed);
            foreach (WeakReference<Object> w in _tracked) {
                if (w.TryGetTarget(out Object o) && type.IsInstanceOfType(o)) {
                    live.Add(o);
                }
            }
            return live;
        }

        /// <summary>Hands the engine an asset that is scene data (a prefab) under its Resources path.</summary>
        public static void AddResource(string path, Object asset) {
            Resources.hostResources[path] = asset;
        }

        internal static GameObject Find(string name) {
            return _objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        internal static MethodInfo FindMethod(Type type, string name) {
            if (_methods.TryGetValue((type, name), out MethodInfo found)) {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name == name && m.GetParameters().Length <= 1) {
                        found = m;
                        break;
                    }
                }
                if (found != null) {
                    break;
                }
            }
            _methods[(type, name)] = found;
            return found;
        }

        internal static void Send(Component c, string message, object arg = null) {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) {
                return;
            }
            // An exception thrown inside a message reaches the caller wrapped in a
            // TargetInvocationException and ends the rest of RunFrame, whereas Unity logs it and
            // carries on with the other scripts and later steps of the frame.
            object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            if (result is IEnumerator routine && c is MonoBehaviour mb) {
                StartCoroutine(mb, routine, null);
            }
        }

        internal static void SendToObject(GameObject go, string message, object arg) {
            foreach (Component c in go.components.ToArray()) {
                if (c is Behaviour b && b.enabled && c.awoken && !c.destroyed) {
                    Send(c, message, arg);
                }
            }
        }

        internal static void Awaken(Component c) {
            if (c.awoken || c.destroyed) {
                return;
            }
            c.awoken = true;
            if (c is Behaviour) {
                Send(c, "Awake");
            }
            if (!c.destroyed && c is Behaviour b && b.enabled && b.gameObject.activeInHierarchy) {
                Send(c, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool active) {
            foreach (Component c in go.components.ToArray()) {
                if (!(c is Behaviour b)) {
                    continue;
                }
                if (active && !c.awoken) {
                    Awaken(c);
                } else if (b.enabled && c.awoken) {
                    Send(c, active ? "OnEnable" : "OnDisable");
                }
                if (!active) {
                    StopCoroutines(c as MonoBehaviour, co => true);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++) {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf) {
                    ActivationChanged(child, active);
                }
            }
        }

        internal static void Destroying(Component c) {
            if (c is Behaviour b && c.awoken) {
                if (b.enabled && c.gameObject.activeInHierarchy) {
                    Send(c, "OnDisable");
                }
                Send(c, "OnDestroy");
            }
            StopCoroutines(c as MonoBehaviour, co => true);
        }

        internal static void DestroyAtEndOfFrame(Object o) {
            _pendingDestroy.Add(o);
            // Between frames the object is destroyed at once. Inside a frame it waits until
            // RunFrame ends, after OnGUI and the end-of-frame coroutines. Unity finishes delayed
            // destruction after the Update loop and before rendering.
            if (!_inFrame) {
                FlushDestroyed();
            }
        }

        private static void FlushDestroyed() {
            while (_pendingDestroy.Count > 0) {
                Object o = _pendingDestroy[0];
                _pendingDestroy.RemoveAt(0);
                o.DestroyNow();
            }
        }

        private static IEnumerable<Behaviour> ActiveBehaviours() {
            foreach (GameObject go in _objects.ToArray()) {
                if (!go.activeInHierarchy) {
                    continue;
                }
                foreach (Component c in go.components.ToArray()) {
                    if (c is Behaviour b && b.enabled && c.awoken && !c.destroyed) {
                        yield return b;
                    }
                }
            }
        }

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, OnGUI, end of frame.</summary>
        public static void RunFrame() {
            _inFrame = true;
            Time.BeginFrame(FrameDeltaTime);
            foreach (Behaviour b in ActiveBehaviours()) {
                if (!b.started) {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // No FixedUpdate message is ever sent by this loop, unlike Unity, which runs
            // FixedUpdate steps before Update.
            TriggerContacts.Step(_objects);
            Input.BeginFrame();
            foreach (Behaviour b in ActiveBehaviours()) {
                if (b.started && !b.destroyed) {
                    Send(b, "Update");
                }
            }
            StepCoroutines(false);
            foreach (Behaviour b in ActiveBehaviours()) {
                Send(b, "LateUpdate");
            }
            GUI.Drawn.Clear();
            foreach (Behaviour b in ActiveBehaviours()) {
                Send(b, "OnGUI");
            }
            _endOfFrame = true;
            StepCoroutines(true);
            _endOfFrame = false;
            _inFrame = false;
            FlushDestroyed();
        }

        /// <summary>The device's input for the next frame: a finger touches (or moves to) a screen
        /// position, a finger lifts, a key is pressed or released.</summary>
        public static void Touch(int fingerId, Vector2 screenPosition) { Input.PutTouch(fingerId, screenPosition); }
        public static void Lift(int fingerId) { Input.LiftTouch(fingerId); }
        public static void PressKey(KeyCode key) { Input.PressKey(key); }
        public static void ReleaseKey(KeyCode key) { Input.ReleaseKey(key); }

        public static void RunFrames(int count) {
            for (int i = 0; i < count; i++) {
                RunFrame();
            }
        }

        public static void ApplicationPause(bool paused) {
            foreach (Behaviour b in ActiveBehaviours()) {
                Send(b, "OnApplicationPause", paused);
            }
        }

        /// <summary>Ends the run: OnApplicationQuit, then every object is destroyed.</summary>
        public static void Quit() {
            foreach (Behaviour b in ActiveBehaviours()) {
                Send(b, "OnApplicationQuit");
            }
            Reset();
        }

        /// <summary>Destroys every object and starts the clock again (a new run).</summary>
        public static void Reset() {
            foreach (GameObject go in _objects.ToArray()) {
                if (go.transform.parent == null) {
                    go.DestroyNow();
                }
            }
            _objects.Clear();
            _coroutines.Clear();
            _pendingDestroy.Clear();
            _tracked.Clear();
            Resources.hostResources.Clear();
            Resources.loaded.Clear();
            Time.Reset();
            TriggerContacts.Reset();
            Input.Reset();
            Facebook.Unity.FB.NewRun();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
            var co = new Coroutine(owner, routine, methodName);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match) {
            foreach (Coroutine co in _coroutines.ToArray()) {
                if (co.owner == (object)owner && match(co)) {
                    co.done = true;
                    _coroutines.Remove(co);
                }
            }
        }

        internal static bool HasCoroutine(MonoBehaviour owner, string methodName) {
            return _coroutines.Exists(c => c.owner == (object)owner && c.methodName == methodName);
        }

        private static void StepCoroutines(bool endOfFrame) {
            foreach (Coroutine co in _coroutines.ToArray()) {
                if (co.done || co.waitEndOfFrame != endOfFrame || co.resumeFrame > Time.frameCount) {
                    continue;
                }
                if (co.waitFor != null && !co.waitFor.done) {
                    continue;
                }
                Step(co);
            }
        }

        /// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine co) {
            co.waitFor = null;
            while (!co.done) {
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext()) {
                    co.stack.Pop();
                    if (co.stack.Count == 0) {
                        co.done = true;
                        _coroutines.Remove(co);
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) {
                    co.stack.Push(nested);
                    continue;
                }
                // Any other yielded object resumes on the next frame, like a yielded null. Unity
                // instead holds the coroutine on its other yield instructions until they complete.
                co.waitFor = current as Coroutine;
                co.waitEndOfFrame = current is WaitForEndOfFrame;
                co.resumeFrame = co.waitEndOfFrame && _inFrame && !_endOfFrame ? Time.frameCount : Time.frameCount + 1;
                if (co.waitFor != null) {
                    co.resumeFrame = 0;
                    co.waitEndOfFrame = false;
                }
                return;
            }
        }
    }

    public class YieldInstruction {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction {
    }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal bool waitEndOfFrame;
        internal int resumeFrame;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }
    }
}
