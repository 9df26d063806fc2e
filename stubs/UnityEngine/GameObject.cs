// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation, layers, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;
        internal bool destroying;

        /// <summary>
        /// Any int is stored here, whereas Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            EngineHost.Register(this);
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy {
            get { return !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal void SetActiveSilently(bool value) {
            _activeSelf = value;
        }

        public void SetActive(bool value) {
            if (_activeSelf == value) {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive != activeInHierarchy) {
                EngineHost.ActivationChanged(this, activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (activeInHierarchy) {
                EngineHost.Awaken(c);
            }
            return c;
        }

        internal void AddCopied(Component c) {
            c.Attach(this);
            components.Add(c);
        }

        public T GetComponent<T>() {
            foreach (Component c in components) {
                if (c is T t && !c.destroyed) {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>() {
            var list = new List<T>();
            foreach (Component c in components) {
                if (c is T t && !c.destroyed) {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) {
                return;
            }
            list.AddRange(GetComponents<T>());
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.CollectInChildren(list, includeInactive);
            }
        }

        /// <summary>Calls the named method on every component of this object that has one.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options) {
            bool found = false;
            foreach (Component c in components.ToArray()) {
                MethodInfo m = EngineHost.FindMethod(c.GetType(), methodName);
                if (m != null && c is Behaviour) {
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
                    found = true;
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver) {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name) {
            // Only an exact name is matched: the first active object in registration order. Unity
            // also treats a name containing '/' as a path through the hierarchy.
            return EngineHost.Find(name);
        }

        internal override void DestroyNow() {
            if (destroying) {
                return;
            }
            destroying = true;
            for (int i = transform.childCount - 1; i >= 0; i--) {
                transform.GetChild(i).gameObject.DestroyNow();
            }
            foreach (Component c in components.ToArray()) {
                c.DestroyNow();
            }
            transform.parent = null;
            destroyed = true;
            EngineHost.Unregister(this);
        }
    }

    public enum SendMessageOptions {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
