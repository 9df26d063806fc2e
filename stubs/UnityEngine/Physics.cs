// Stand-in for the Unity engine's physics: colliders with bounds taken from the transform, rigid
// bodies that keep their settings, and trigger contacts. Each frame a trigger collider that starts
// to overlap another collider sends OnTriggerEnter once to each of the two objects; nothing else is
// simulated.
using System.Collections.Generic;

namespace UnityEngine {
    public class Collider : Component {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual Bounds bounds {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class BoxCollider : Collider {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public enum RigidbodyInterpolation {
        None = 0,
        Interpolate = 1
    }

    public class Rigidbody : Component {
        public RigidbodyInterpolation interpolation { get; set; }
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
    }

    internal static class TriggerContacts {
        private static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static void Step(List<GameObject> objects) {
            var colliders = new List<Collider>();
            foreach (GameObject go in objects) {
                if (go.activeInHierarchy) {
                    foreach (Collider c in go.GetComponents<Collider>()) {
                        if (c.enabled) {
                            colliders.Add(c);
                        }
                    }
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders) {
                if (!trigger.isTrigger) {
                    continue;
                }
                foreach (Collider other in colliders) {
                    if (other == trigger || other.gameObject == trigger.gameObject || !Overlap(trigger.bounds, other.bounds)
                        || now.Contains((other, trigger))) {
                        continue;
                    }
                    now.Add((trigger, other));
                    if (!_touching.Contains((trigger, other)) && !_touching.Contains((other, trigger))) {
                        // Neither object needs a Rigidbody for these messages in this stub,
                        // whereas Unity sends trigger messages only when at least one of the pair
                        // has one.
                        EngineHost.SendToObject(trigger.gameObject, "OnTriggerEnter", other);
                        EngineHost.SendToObject(other.gameObject, "OnTriggerEnter", trigger);
                    }
                }
            }
            _touching.Clear();
            _touching.UnionWith(now);
        }

        /// <summary>
        /// Only x and y are compared, so colliders at any depth touch in this stub; Unity's physics
        /// tests overlap on all three axes.
        /// </summary>
        private static bool Overlap(Bounds a, Bounds b) {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }

        internal static void Reset() {
            _touching.Clear();
        }
    }
}

namespace UnityEngine {
    public struct Ray {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit {
        public Collider collider;
    }

    public static class Physics {
        /// <summary>Rays run along z (the cameras are orthographic): every enabled collider on a
        /// layer of the mask whose x and y bounds hold the ray's origin is hit.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) {
            // maxDistance and the ray's direction are not used, and each hit holds only its
            // collider, with no point or distance as Unity gives.
            var hits = new List<RaycastHit>();
            foreach (Object o in EngineHost.LiveObjects(typeof(Collider))) {
                var c = (Collider)o;
                Bounds b = c.bounds;
                if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0
                    && ray.origin.x >= b.min.x && ray.origin.x <= b.max.x && ray.origin.y >= b.min.y && ray.origin.y <= b.max.y) {
                    hits.Add(new RaycastHit { collider = c });
                }
            }
            return hits.ToArray();
        }
    }
}
