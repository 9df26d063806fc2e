// The start: does the engine's part when it loads the game's boot scene. It makes the main camera
// and the boot object with the Singleton component, runs two seconds of frames at 30 a second, and
// ends by quitting, which saves the profile.
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("Boot").AddComponent<Singleton>();
		for (int frame = 0; frame < 60; frame++)
		{
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(33);
		}
		Debug.Log("Soft " + Singleton.DataManager.ProfileManager.Viewer.GetSoft() + ", hard " + Singleton.DataManager.ProfileManager.Viewer.GetHard() + ", sessions " + Singleton.DataManager.ProfileManager.Viewer.GetRateDataSessionCount());
		EngineHost.Quit();
		Debug.Log("Saved " + DataManager.ProfileDataManager.ProfileFilePath);
	}
}
