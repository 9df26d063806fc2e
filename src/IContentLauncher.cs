using System;

/// <summary>
/// Commonly used to launch Levels.  But really should be
/// used to launch any Content.
/// </summary>
public interface IContentLauncher
{
	/// <summary>
	/// downloadingCallback is optional and may be null. launchCallback receives a bool and the key.
	/// </summary>
	void LaunchLevel(ContentLauncher.ContentLaunchParams launchParams, Action<bool, ContentKey> launchCallback, Action<bool> downloadingCallback = null);

	/// <summary>
	/// This method launches the next level (if available).
	/// </summary>
	/// <param name="key">Level key.</param>
    void LaunchNextLevel(ContentKey key);
}
