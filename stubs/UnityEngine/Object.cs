// Stand-in for the Unity engine (UnityEngine.Object): names, instantiation, destruction and Unity's
// null semantics (a destroyed object compares equal to null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        private string _name;
        internal bool destroyed;

        public Object() {
            EngineHost.Track(this);
        }

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b) {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public static implicit operator bool(Object o) {
            return o != null;
        }

        public override string ToString() {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Copies a GameObject with its children and components; references that point
        /// into the copied hierarchy are pointed at the copies, as the engine does.</summary>
        public static Object Instantiate(Object original) {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) {
                // An original that is neither a GameObject nor a Component is returned itself in
                // this stub, so the caller gets the same object back; Unity's Instantiate makes a
                // copy of any Object.
                return original;
            }
            var map = new Dictionary<object, object>();
            GameObject copy = CloneHierarchy(go, null, map);
            copy.name = go.name + "(Clone)";
            foreach (object clone in map.Values) {
                if (clone is Component c && !(c is Transform)) {
                    RemapFields(c, map);
                }
            }
            foreach (object clone in map.Values) {
                if (clone is GameObject g && g.activeInHierarchy) {
                    foreach (Component c in g.GetComponents<Component>()) {
                        EngineHost.Awaken(c);
                    }
                }
            }
            return original is Component ? (Object)map[original] : copy;
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map) {
            var copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) {
                copy.transform.parent = parent;
            }
            copy.transform.CopyLocal(source.transform);
            foreach (Component c in source.GetComponents<Component>()) {
                if (c is Transform) {
                    continue;
                }
                map[c] = c.CloneFor(copy);
            }
            for (int i = 0; i < source.transform.childCount; i++) {
                CloneHierarchy(source.transform.GetChild(i).gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void RemapFields(Component c, Dictionary<object, object> map) {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object v = f.GetValue(c);
                    if (v is Object && map.TryGetValue(v, out object mapped)) {
                        f.SetValue(c, mapped);
                    } else if (v is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())) {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++) {
                            object e = copy.GetValue(i);
                            if (e != null && map.TryGetValue(e, out object me)) {
                                copy.SetValue(me, i);
                            }
                        }
                        f.SetValue(c, copy);
                    } else if (v is IList list && !(v is Array)) {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) {
                            copy.Add(e != null && map.TryGetValue(e, out object me) ? me : e);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o) {
            if (!ReferenceEquals(o, null)) {
                EngineHost.DestroyAtEndOfFrame(o);
            }
        }

        public static void DestroyImmediate(Object o) {
            if (!ReferenceEquals(o, null)) {
                o.DestroyNow();
            }
        }

        public static void DestroyObject(Object o) {
            Destroy(o);
        }

        /// <summary>The stand-in has one scene, so every object already lives on.</summary>
        public static void DontDestroyOnLoad(Object o) {
        }

        internal virtual void DestroyNow() {
            destroyed = true;
        }
    }
}
