using UnityEngine;

/// <summary>
/// Marks an object whose sounds follow it; counts the sounds attached to it.
/// </summary>
public class ComponentAudio : MonoBehaviour
{
	public int ConnectedSounds;
}
