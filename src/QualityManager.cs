/*
 * Holds the atlas quality, SD or HD, and switches tk2d to the matching platform string whenever it
 * is set. Initalize reads the stored setting and parses it by enum name, using SD when it is
 * missing or not a defined name.
 */
using System;
using UnityEngine;

public class QualityManager
{
	public enum EQualitySettings
	{
		SD = 0,
		HD = 1,
	};

	public EQualitySettings QualitySettings
	{
		get
		{
			return _qualitySettings;
		}
		private set
		{
			_qualitySettings = value;
			// Setting the property is what switches tk2d: SD maps to "2x", HD to "4x".
			tk2dSystem.CurrentPlatform = GetTk2dPlatformString(_qualitySettings);
		}
	}

	/// <summary>
	/// Starts as HD without the setter, so tk2d is untouched until Initalize runs.
	/// </summary>
	private EQualitySettings _qualitySettings = EQualitySettings.HD;

	public QualityManager()
	{
	}

	public void Initalize()
	{
		QualitySettings = GetAtlasQuality(
            Singleton.ApplicationSettings.GetString(
            ApplicationSettingsManager.Settings.m_qualitySettings, null), EQualitySettings.SD);

		DebugUtils.Log("Atlas Quality : " + QualitySettings);
	}

	private EQualitySettings GetAtlasQuality(
        string qualityToParse, EQualitySettings defaultQuality = EQualitySettings.SD)
	{
		if (string.IsNullOrEmpty(qualityToParse))
		{
			return defaultQuality;
		}
		
		// With a string, IsDefined matches names only and case-sensitively, so "hd" or "1" fall
		// back to the default.
		if (!Enum.IsDefined(typeof(EQualitySettings), qualityToParse))
		{
			return defaultQuality;
		}
		 
		return (EQualitySettings)Enum.Parse(typeof(EQualitySettings), qualityToParse);
	}

	public EQualitySettings GetQualitySettingsForThisDevice()
	{
		// Based only on the low-memory check: SD for low-memory devices, HD otherwise.
		if (Singleton.DataViewer.DeviceData.IsThisLowMemoryDevice())
		{
			return EQualitySettings.SD;
		}
		
		return EQualitySettings.HD;
	}
	
	private string GetTk2dPlatformString(EQualitySettings settings)
	{
		switch (settings)
		{
		case EQualitySettings.SD:
			return "2x";
		case EQualitySettings.HD:
			return "4x";
		}
		return string.Empty;
	}
}
