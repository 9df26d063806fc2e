using UnityEngine;


/// <summary>
/// Only holds a serialized collection reference; the component has no behaviour.
/// </summary>
public class tk2dSpriteCollectionRef : MonoBehaviour {

    //This is the asset associated with the visualisation
	public tk2dSpriteCollectionData spriteCollectionData;
	
}
