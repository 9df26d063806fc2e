/*
 * Counts sessions for a review prompt, keeping the count and last session time in the profile. A
 * session counts on first launch and then, on Initialize or OnApplicationPause with false, once at
 * least four hours have passed since the stored time; counting stops once the count reaches four.
 * The prompt is due at four sessions unless the shown flag is set, and an application version
 * update resets the rate data.
 */
using System;
using UnityEngine;

public class RateThisAppManager
{
	private const int HOURS_TO_COUNT_NEW_SESSION = 4;
	
	public RateThisAppManager()
	{

	}
	
	~RateThisAppManager()
	{
		Singleton.DataManager.ProfileManager.
            OnApplicationUpdate -= OnApplicationVersionUpdate;
	}
	
	public void Initialize()
	{
		Singleton.DataManager.ProfileManager.
            OnApplicationUpdate += OnApplicationVersionUpdate;
		CalculateSessionCount();
	}
	
	public void OnApplicationPause(bool focus)
	{
		if (focus) return;
		
		CalculateSessionCount();
	}
	
	private void CalculateSessionCount()
	{
		//Session count is already acrreditted.
		if (Singleton.DataManager.ProfileManager.Viewer.GetRateDataSessionCount() >= HOURS_TO_COUNT_NEW_SESSION)
		{
			return;
		}
		
		//First session
		if (string.IsNullOrEmpty(
            Singleton.DataManager.ProfileManager.Viewer.GetRateDataLastDate()))
		{
			Singleton.DataManager.ProfileManager.Writer.IncrementSessionCount();
			Singleton.DataManager.ProfileManager.Writer.SetRateDataLastDate();
			
			return;
		}
		
		DateTime now = DateTime.UtcNow;
		DateTime prev = DateTime.Parse(
            Singleton.DataManager.ProfileManager.Viewer.GetRateDataLastDate());
		// Hours are truncated, so 3.9 hours gives 3 and no new session.
		int hours = (int)(now - prev).TotalHours;
		
		//Too little time pass to count as new session.
		if (hours < HOURS_TO_COUNT_NEW_SESSION) return;
		
		// Only a counted session moves the stored time, so shorter gaps add up until four hours
		// have passed.
		Singleton.DataManager.ProfileManager.Writer.SetRateDataLastDate();
		Singleton.DataManager.ProfileManager.Writer.IncrementSessionCount();
	}
	
	public void OnApplicationVersionUpdate(float prevVersion)
	{
		ResetAskForReviewConditions();
	}
	
	public bool ShouldShowReviewPopup()
	{
		if (WasReviewPopupShown()) return false;
		
		return Singleton.DataManager.ProfileManager.Viewer.GetRateDataSessionCount() >= HOURS_TO_COUNT_NEW_SESSION;
	}
	
	public bool WasReviewPopupShown()
	{
		return (Singleton.DataManager.ProfileManager.Viewer.IsRataDataShownMarked());
	}
	
	public void ResetAskForReviewConditions()
	{
		Singleton.DataManager.ProfileManager.Writer.ResetRateData();
	}
	
	public string GetReviewLink()
	{
		return "market://details?id=com.Valvatix.Createrria";
	}
	
	public void TryToRateThisApp()
	{
		Application.OpenURL(GetReviewLink());
	}
}
