using UnityEngine;

/// <summary>
/// Small helpers the game's scripts share.
/// </summary>
public static partial class Usefull
{
	/// <summary>The topmost object of the hierarchy the object is in.</summary>
	public static GameObject GetObjectRoot(this GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null)
		{
			t = t.parent;
		}
		return t.gameObject;
	}

	public static class LayerUtils
	{
		public static int LayerNameToMask(string layerName)
		{
			return 1 << LayerMask.NameToLayer(layerName);
		}

		/// <summary>The first camera that draws a layer of the mask, or null.</summary>
		public static Camera GetLayerCamera(int layerMask)
		{
			foreach (Camera camera in Camera.allCameras)
			{
				if ((camera.cullingMask & layerMask) != 0)
				{
					return camera;
				}
			}
			return null;
		}
	}

	public static class Sprite
	{
		/// <summary>Shows another sprite of the sprite's collection.</summary>
		public static void ChangeSprite(tk2dSprite sprite, int spriteId, string collectionName)
		{
			sprite.SetSprite(spriteId);
		}
	}

	public static class Hash
	{
		/// <summary>The same value in every run and on every machine.</summary>
		public static int GetHashCode(int soft, int hard, int dust)
		{
			unchecked
			{
				int hash = 17;
				hash = hash * 31 + soft;
				hash = hash * 31 + hard;
				hash = hash * 31 + dust;
				return hash ^ 0x2C9277B5;
			}
		}
	}
}
