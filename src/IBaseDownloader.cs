/*
 * Base for downloaders polled each frame: Update moves Status from BEFORE_START to
 * DOWNLOAD_IN_PROGRESS before calling StartDownload, so each download starts only once.
 */
using UnityEngine;

public abstract class IBaseDownloader
{
	public enum EStatus
	{
		BEFORE_START = 0,
		DOWNLOAD_IN_PROGRESS,
		DOWNLOAD_SUCCESS,
		DOWNLOAD_ERROR,
	}
	
	protected IBaseDownloader()
	{
	}
	
	public abstract bool HasSomethingToDownload { get; }
	public EStatus Status { get; protected set; }
	
	public abstract void Initialize();
	public abstract float GetProgress();
	
	public void Update()
	{
		if (Status == EStatus.BEFORE_START)
		{
			Status = EStatus.DOWNLOAD_IN_PROGRESS;
			StartDownload();
		}
	}
	
	protected abstract void StartDownload();
}
