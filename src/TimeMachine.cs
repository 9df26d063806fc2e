using System;
using UnityEngine;

/// <summary>
/// The game's clock: real (unscaled) time and game time, which stops while the game is paused
/// (time scale 0).
/// </summary>
public class TimeMachine
{
	public enum TimeMode
	{
		USE_DELTA_TIME,
		USE_REAL_TIME
	}

	public float deltaTimeReal { get { return Time.unscaledDeltaTime; } }
	public float deltaTimeGame { get { return Time.deltaTime; } }
	public float totalTimeReal { get { return Time.realtimeSinceStartup; } }
	public float timeSinceStartup { get { return Time.realtimeSinceStartup; } }
	public float timeScale { get { return Time.timeScale; } }

	public DateTime GetRealUtcTime()
	{
		return DateTime.UtcNow;
	}
}
