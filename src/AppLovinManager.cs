using System;
using UnityEngine;

/// <summary>
/// The object the AppLovin plug-in sends its events to; it hands them on to the ad providers.
/// </summary>
public class AppLovinManager : MonoBehaviour
{
	public static event Action<string> OnAppLovinEventReceived;

	private static AppLovinManager _listener;

	/// <summary>Starts the SDK and the listener once.</summary>
	public static void OpenSession()
	{
		if (_listener != null)
		{
			return;
		}
		_listener = new GameObject("AppLovinListener").AddComponent<AppLovinManager>();
		AppLovin.InitializeSdk();
		AppLovin.SetUnityAdListener(_listener.gameObject.name);
	}

	private void onAppLovinEventReceived(string eventName)
	{
		if (OnAppLovinEventReceived != null)
		{
			OnAppLovinEventReceived(eventName);
		}
	}
}
