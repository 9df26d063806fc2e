// Stand-in for the Unity engine (UnityEngine.Transform): the parent/child tree with local and world
// position and scale. Rotation is only stored; it does not turn positions.
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>Keeps the world position and scale, as the engine's parent setter does.</summary>
        public Transform parent {
            get { return _parent; }
            set {
                Vector3 world = position;
                Vector3 scale = lossyScale;
                if (_parent != null) {
                    _parent._children.Remove(this);
                }
                _parent = value;
                if (_parent != null) {
                    _parent._children.Add(this);
                }
                position = world;
                localScale = Divide(scale, ParentScale);
            }
        }

        private Vector3 ParentScale { get { return _parent != null ? _parent.lossyScale : Vector3.one; } }

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            // This is the local rotation even under a rotated parent in this stub; Unity's
            // rotation is the world rotation, combined through the parents.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 lossyScale {
            get { return Vector3.Scale(localScale, ParentScale); }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index) {
            return _children[index];
        }

        public Vector3 TransformPoint(Vector3 local) {
            return position + Vector3.Scale(local, lossyScale);
        }

        public Vector3 InverseTransformPoint(Vector3 world) {
            return Divide(world - position, lossyScale);
        }

        internal void CopyLocal(Transform source) {
            localPosition = source.localPosition;
            localScale = source.localScale;
            localRotation = source.localRotation;
        }

        private static Vector3 Divide(Vector3 a, Vector3 b) {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
