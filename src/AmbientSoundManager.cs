using UnityEngine;

/// <summary>
/// The ambient sounds of a level, started when a level is entered. The levels of this version have
/// no ambient sounds, so it starts none.
/// </summary>
public class AmbientSoundManager : MonoBehaviour
{
	public void Initialize()
	{
	}
}
