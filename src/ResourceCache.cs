/*
 * MonoBehaviour exposing tk2d sprite collections as serialized arrays, grouped by play, edit,
 * parallax, menu and shared use.
 */
using UnityEngine;

public class ResourceCache : MonoBehaviour
{
	public tk2dSpriteCollectionData[] LevelPlayCollections;
	public tk2dSpriteCollectionData[] LevelEditCollections;
	public tk2dSpriteCollectionData[] LevelParalaxCollections;
	
	public tk2dSpriteCollectionData[] MenuCollections;
	
	public tk2dSpriteCollectionData[] SharedCollections;
}
