// Stand-in for the Unity engine's colliders: an enabled flag and bounds taken from the transform.
namespace UnityEngine {
    public class Collider : Component {
        public bool enabled { get; set; } = true;

        public virtual Bounds bounds {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }
}
