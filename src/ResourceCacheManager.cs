using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads assets out of the game's downloadable asset bundles, through the engine's bundle cache.
/// </summary>
public class ResourceCacheManager
{
	public enum AssetType
	{
		AUDIO_CLIP
	}

	/// <summary>
	/// Takes the bundle from the cache (downloading it when missing) and hands the named asset to
	/// the callback; false when the bundle or the asset cannot be had.
	/// </summary>
	public IEnumerator LoadBundle(string bundleName, AssetType type, Action<bool, UnityEngine.Object[]> callback, string assetName)
	{
		string url = new BundlesDownloader().GetDownloadURL() + "/" + bundleName;
		using (WWW www = WWW.LoadFromCacheOrDownload(url, BundlesDownloader.BUNDLE_VERSION))
		{
			while (!www.isDone)
			{
				yield return null;
			}
			UnityEngine.Object asset = string.IsNullOrEmpty(www.error) ? www.assetBundle.LoadAsset(assetName) : null;
			callback(asset != null, new UnityEngine.Object[] { asset });
		}
	}
}
