/*
 * Downloads the asset bundles listed in the bundle checksum data into Unity's cache, keyed by
 * BUNDLE_VERSION, and reports progress from 0 to 1. Initialize marks the downloader finished
 * unless downloadable bundles are used, in which case it leaves Status at BEFORE_START so the base
 * Update calls StartDownload. StartDownload runs a coroutine on the singleton that waits for the
 * cache, then walks the bundle list: it skips embedded bundles, and "hd" bundles on devices
 * without HD assets, marks cached bundles as used and fetches the rest. Each bundle's URL is
 * GetDownloadURL plus its file name, and that URL with the version is also the cache key
 * AreBundlesInCache checks.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;

public class BundlesDownloader : IBaseDownloader
{
	/// <summary>
	/// Used as the cache version for every bundle and as the last URL segment; DownloadBundles
	/// treats BUNDLE_VERSION - 1 as a stale cache.
	/// </summary>
	public const int BUNDLE_VERSION = 9; //Change this number to invalidate cache.
	/// <summary>
	/// Written by the download coroutine and read through GetProgress; set to 1 whenever nothing
	/// has to be fetched.
	/// </summary>
	private float _downloadProgress = 0;

	public BundlesDownloader()
	{
	}
	
	/// <summary>
	/// Also true while Unity's cache is not ready, because AreBundlesInCache returns false in that
	/// case.
	/// </summary>
	public override bool HasSomethingToDownload
	{
		get
		{
			// Are bundles not cached ?
			return (!AreBundlesInCache());
		}
	}

	public override void Initialize()
	{
		// Defaults to finished, so without downloadable bundles no download starts; the base
		// Update acts only on BEFORE_START.
		Status = EStatus.DOWNLOAD_SUCCESS;
		_downloadProgress = 1f;

		if (Singleton.DataViewer.Bundles.UsesDownloadableBundles())
		{
			Status = EStatus.BEFORE_START;
			_downloadProgress = 0f;
		}
	}

	public override float GetProgress()
	{
		return _downloadProgress;
	}

	protected override void StartDownload()
	{
		Singleton.Instance.StartCoroutine(BundleDownloadCoroutine());
	}

	private IEnumerator BundleDownloadCoroutine()//needs to wait for caching module to initialize
	{
		while (!Caching.ready)
		{
      		yield return new WaitForEndOfFrame();
		}
		
		if (Singleton.DataViewer.Bundles.UsesDownloadableBundles())
		{
            Singleton.Instance.StartCoroutine(DownloadBundles());
        }
		else
		{
			DebugUtils.Log("No bundles to download present in bundlesXML file");

			// Leaving BEFORE_START and DOWNLOAD_IN_PROGRESS here is what lets
			// RequiredDownloadsManager stop counting this downloader as pending.
			Status = EStatus.DOWNLOAD_SUCCESS;
			_downloadProgress = 1f;
        }
	}
	
	/// <summary>
	/// The host differs only between production and other servers; the path carries the platform
	/// folder from GetBuildTargetInRuntime and BUNDLE_VERSION.
	/// </summary>
	public string GetDownloadURL()
	{
		if (CloudSetup.IsThisAProductionServer())
		{
			//Production
			return "https://bundles.game.example/" + 2.06f.ToString(System.Globalization.CultureInfo.InvariantCulture) + "/" + GetBuildTargetInRuntime() + "/" + BUNDLE_VERSION;
        }
        else
        {
			return "https://bundles-staging.game.example/" + 2.06f.ToString(System.Globalization.CultureInfo.InvariantCulture) + "/" + GetBuildTargetInRuntime() + "/" + BUNDLE_VERSION;
        }
	}

	/// <summary>
	/// Returns false at the first required bundle not cached at BUNDLE_VERSION, and true if none is
	/// missing, including an empty list. It skips the same bundles DownloadBundles skips, so both
	/// agree on which bundles are required.
	/// </summary>
	private bool AreBundlesInCache()
	{
		BundlesChecksumData chkData = Singleton.DataManager.Bundles.Data;
		string initialPath = GetDownloadURL();

		if (!UnityEngine.Caching.ready)
		{
			DebugUtils.LogWarning("Unity caching not ready yet");
			return false;
        }

		for (int i = 0; i < chkData.BundlesList.Count; i++)
		{
			if (chkData.BundlesList[i].IsEmbedded)
			{
				continue;
			}

			// HD bundles are not downloaded on devices without HD assets, so they are not required.
			if (!Singleton.DataViewer.DeviceData.IsThisDeviceWithHDAssetsEnabled() && chkData.BundlesList[i].BundleType == "hd")
			{
				continue;
			}

			string bundlePath = initialPath + "/" + chkData.BundlesList[i].File;
			if (!UnityEngine.Caching.IsVersionCached(bundlePath, BUNDLE_VERSION))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Progress is finished bundles over the count of downloadable bundles, plus the fraction of
	/// the current download; with 4 bundles, 2 done and the third at 0.5, it is (2 + 0.5) / 4 =
	/// 0.625.
	/// </summary>
	private IEnumerator DownloadBundles()
	{
		BundlesChecksumData chkData = Singleton.DataManager.Bundles.Data;
		string initialPath = GetDownloadURL();

		float totalProgressFull = 0;
		int count = Singleton.DataViewer.Bundles.GetBundlesOfDownloadableBundles().Count;

		for (int i = 0; i < chkData.BundlesList.Count; i++)
		{
			string bundlePath = initialPath + "/" + chkData.BundlesList[i].File;
			if (chkData.BundlesList[i].IsEmbedded)
			{
				continue;
			}
			
			if (!Singleton.DataViewer.DeviceData.IsThisDeviceWithHDAssetsEnabled() && chkData.BundlesList[i].BundleType == "hd")
			{
				continue;
			}
			
			// Finding the previous version wipes the whole cache, not just this bundle, so the
			// bundles already checked are checked again.
			if (UnityEngine.Caching.IsVersionCached(bundlePath, BUNDLE_VERSION - 1))
			{
				DebugUtils.Log(bundlePath + " version " + (BUNDLE_VERSION - 1) + " is cached but version " + BUNDLE_VERSION + " is required\n clearing cache");
				
				Caching.ClearCache();
				totalProgressFull = 0;
				// The loop's increment turns -1 into 0, so the walk restarts from the first
				// bundle, and progress restarts from zero.
				i = -1;
				continue;
			}
			
			if (UnityEngine.Caching.IsVersionCached(bundlePath, BUNDLE_VERSION))
			{
				// Refreshes the entry's last-used time so the cache keeps it when it evicts old
				// files.
				UnityEngine.Caching.MarkAsUsed(bundlePath, BUNDLE_VERSION);
				DebugUtils.Log("Bundle present: " + bundlePath + " " + BUNDLE_VERSION);

				totalProgressFull++;
				_downloadProgress = totalProgressFull / count;
			}
			else
			{
				// Stores the bundle under this URL and version, the key IsVersionCached checks on
				// later runs; the download is polled once per frame.
				using (WWW www = WWW.LoadFromCacheOrDownload(bundlePath, BUNDLE_VERSION))
				{
					DebugUtils.Log("Downloading: " + bundlePath + " " + BUNDLE_VERSION);
					while (!www.isDone)
					{
						_downloadProgress = Mathf.Clamp01((totalProgressFull + www.progress) / count);

						yield return new WaitForEndOfFrame();
					}

					// A failed bundle still counts toward progress and is only logged, so Status
					// still ends as DOWNLOAD_SUCCESS.
					totalProgressFull++;
					_downloadProgress = Mathf.Clamp01(totalProgressFull / count);

					if (string.IsNullOrEmpty(www.error))
					{
						// Only the cached copy is wanted, so the loaded bundle and its assets are
						// unloaded at once.
						www.assetBundle.Unload(true);
					}
					else
					{
						DebugUtils.Log("Bundle download error: " + bundlePath + " Error:" + www.error);
					}
				}
			}
		}

		Status = EStatus.DOWNLOAD_SUCCESS;
		_downloadProgress = 1;
	}
	
	/// <summary>
	/// macOS editor and player map to "iOS"; any platform not listed yields an empty string and so
	/// an empty URL segment.
	/// </summary>
	public string GetBuildTargetInRuntime()
	{
		switch (UnityEngine.Application.platform)
		{
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.IPhonePlayer:
			return "iOS";
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.WindowsEditor:
			return "StandaloneWindows";
		}
		
		return string.Empty;
	}
}
