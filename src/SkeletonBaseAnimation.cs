using UnityEngine;

public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);

/// <summary>
/// This interface is used to represent the 'IAnimation' component of a Prefab.
/// It is prefaced with "Skeleton" in the name because it is intrinsically related
/// to the Spine Skeleton animation system.  If in the future, if we change our plugin
/// for the animation system, another 'IAnimation' interface should be developed.
/// </summary>
public interface ISkeletonAnimation
{
	/// <summary>
	/// Each event handler receives the SkeletonRenderer. Having LateUpdate on the interface means
	/// it can be called directly as well as by Unity.
	/// </summary>
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;

	void LateUpdate();

    Spine.Skeleton Skeleton { get; }
}
