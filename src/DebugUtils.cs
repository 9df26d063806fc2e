using UnityEngine;

/// <summary>
/// The game's log.
/// </summary>
public static class DebugUtils
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}
