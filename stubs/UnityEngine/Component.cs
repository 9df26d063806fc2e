// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour. Lifecycle messages are
// found by name and sent by EngineHost; coroutines and invokes run on the host's frames.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {
    public class Component : Object {
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }

        internal bool awoken;
        internal bool started;

        public override string name {
            get { return gameObject != null ? gameObject.name : base.name; }
            set { if (gameObject != null) gameObject.name = value; else base.name = value; }
        }

        internal void Attach(GameObject go) {
            gameObject = go;
        }

        /// <summary>A new component of the same type with the engine-saved fields copied: the public
        /// fields of game scripts (delegates and dictionaries are not saved), every field of the
        /// engine's own components. Other fields keep the values the type starts with.</summary>
        internal Component CloneFor(GameObject go) {
            var c = (Component)Activator.CreateInstance(GetType(), true);
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType) {
                bool engineType = t.Assembly == typeof(Component).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    // A field's attributes are never looked at, so a public field marked
                    // NonSerialized is still copied and a private field marked SerializeField is
                    // not, which is the reverse of what Unity saves for a game script.
                    bool saved = f.IsPublic && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(IDictionary).IsAssignableFrom(f.FieldType);
                    if (engineType || saved) {
                        f.SetValue(c, f.GetValue(this));
                    }
                }
            }
            go.AddCopied(c);
            return c;
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal override void DestroyNow() {
            if (destroyed) {
                return;
            }
            // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses to
            // destroy a Transform component and logs an error.
            if (this is Transform && !gameObject.destroying) {
                gameObject.DestroyNow();
                return;
            }
            EngineHost.Destroying(this);
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component {
        private bool _enabled = true;

        public bool enabled {
            get { return _enabled; }
            set {
                if (_enabled == value) {
                    return;
                }
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy) {
                    EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
            // A name with no matching method leaves m null and throws here, where Unity logs that
            // the coroutine couldn't be started.
            return EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(Coroutine routine) {
            EngineHost.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(string methodName) {
            EngineHost.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            EngineHost.StartCoroutine(this, Repeat(methodName, time, repeatRate), "invoke:" + methodName);
        }

        public bool IsInvoking(string methodName) {
            return EngineHost.HasCoroutine(this, "invoke:" + methodName);
        }

        public void CancelInvoke(string methodName) {
            StopCoroutine("invoke:" + methodName);
        }

        private IEnumerator Repeat(string methodName, float time, float repeatRate) {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
            float due = Time.time + time;
            while (true) {
                if (Time.time >= due) {
                    m.Invoke(this, null);
                    due += Math.Max(repeatRate, Time.deltaTime);
                }
                yield return null;
            }
        }
    }
}
