using UnityEngine;

/// <summary>
/// Small helpers the game's scripts share.
/// </summary>
public static partial class Usefull
{
	public static void SetLocalPosition(Transform t, Vector3 position)
	{
		t.localPosition = position;
	}

	public static void SetLocalPosition(GameObject go, Vector3 position)
	{
		go.transform.localPosition = position;
	}

	/// <summary>
	/// A currency amount with at most limitDigits digits: larger amounts are shortened to
	/// thousands ("12K") or millions ("3M").
	/// </summary>
	public static string FormatCurrencyString(int value, int limitDigits)
	{
		string text = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		if (text.Length <= limitDigits)
		{
			return text;
		}
		string[] suffixes = { "K", "M", "G" };
		long scaled = value;
		foreach (string suffix in suffixes)
		{
			scaled /= 1000;
			string shortened = scaled.ToString(System.Globalization.CultureInfo.InvariantCulture);
			if (shortened.Length + 1 <= limitDigits)
			{
				return shortened + suffix;
			}
		}
		return text;
	}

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

		/// <summary>
		/// Centres the sprite on the main camera and scales it to the camera's view, covering it
		/// (keeping the aspect) or fitting inside it, plus an overscan fraction so no edge shows.
		/// </summary>
		public static void SetSpriteToFullscreen(tk2dSprite sprite, float overscan, bool cover)
		{
			Camera camera = Camera.main;
			Vector3 size = sprite.GetBounds().size;
			float viewHeight = camera.orthographicSize * 2f;
			float scaleX = viewHeight * camera.aspect / size.x * sprite.scale.x;
			float scaleY = viewHeight / size.y * sprite.scale.y;
			float scale = (cover ? Mathf.Max(scaleX, scaleY) : Mathf.Min(scaleX, scaleY)) * (1f + overscan);
			sprite.scale = new Vector3(scale, scale, 1f);
			Vector3 position = camera.transform.position;
			position.z = sprite.transform.position.z;
			sprite.transform.position = position;
		}
	}

	public static class ShortCalls
	{
		public static void ShowPopup(PopupManager.EPopupType type, PopupParams parameters, bool queued)
		{
			Singleton.MenuManager.Popups.ShowPopup(type, parameters, queued);
		}

		public static void ShowCurtain(BlockCurtain.ECurtainType type)
		{
			BlockCurtain.Shown.Add(type);
			DebugUtils.Log("Curtain shown: " + type);
		}

		public static void HideCurtain(BlockCurtain.ECurtainType type)
		{
			BlockCurtain.Shown.Remove(type);
			DebugUtils.Log("Curtain hidden: " + type);
		}
	}

	public static class Directory
	{
		public static void CreateDirectory(string path)
		{
			System.IO.Directory.CreateDirectory(path);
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
