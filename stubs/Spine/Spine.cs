// Stand-in for the Spine runtime (spine-csharp and the old spine-unity layout): only the types the
// game names.
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour {
}

namespace Spine {
    public class Skeleton {
    }
}
