/*
 * Runs the required downloaders, a list built with one BundlesDownloader, and reports their
 * average clamped progress. Initialize must run first: it initializes each downloader and records
 * whether any is pending. Update drives the downloaders only while that flag is true and fires
 * OnAllDownloadsCompleted once, when it turns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RequiredDownloadsManager
{
	private List<IBaseDownloader> _downloaders = new List<IBaseDownloader>() { new BundlesDownloader() };

	//------------

    public Action OnAllDownloadsCompleted = delegate() { };

	private bool prevIsDownloading = false;

	//------------

	public RequiredDownloadsManager()
	{
	}

	//------------

	public bool IsDownloading
	{
		get
		{
			if (_downloaders.Count == 0)
			{
				return false;
			}

			int nonCompleteDownloadsCount = 0;
			for (int i = 0; i < _downloaders.Count; i++)
			{
				// Pending means BEFORE_START or DOWNLOAD_IN_PROGRESS; DOWNLOAD_ERROR counts as
				// finished.
				if (_downloaders[i].Status == IBaseDownloader.EStatus.BEFORE_START || _downloaders[i].Status == IBaseDownloader.EStatus.DOWNLOAD_IN_PROGRESS)
				{
					nonCompleteDownloadsCount++;	
				} 
			}
			
			//No files to download
            if (nonCompleteDownloadsCount == 0)
			{
				return false;
			}

			return true;
		}
	}

	//------------

	public void Initialize()
	{
		for (int i = 0; i < _downloaders.Count; i++)
		{
			_downloaders[i].Initialize();
		}
		prevIsDownloading = IsDownloading;
	}

	//------------
	
	// Current progress of all downloads.
	public float GetProgress()
	{
		if (_downloaders.Count == 0)
		{
            return 1f;
		}

		float progress = 0;
		for (int i = 0; i < _downloaders.Count; i++)
        {
			progress += Mathf.Clamp01(_downloaders[i].GetProgress());
		}

        // Two downloaders at 1 and 0.5 give (1 + 0.5) / 2 = 0.75.
        progress /= _downloaders.Count;

        return Mathf.Clamp01(progress);
	}

	//------------

	public void Update()
	{
		if (_downloaders.Count == 0)
		{
			return;
		}
		
		// If nothing was pending at Initialize, downloaders never run and the completion event
		// never fires.
		if (!prevIsDownloading)
		{
            return;
		}
		
		for (int i = 0; i < _downloaders.Count; i++)
		{
			_downloaders[i].Update();
		}
		
		bool isDownloading = IsDownloading;
		if (prevIsDownloading != isDownloading)
		{
			OnAllDownloadsCompleted();
		}
      	prevIsDownloading = isDownloading;
	}
}
