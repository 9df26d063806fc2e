using System;
using System.Collections.Generic;

/// <summary>
/// Opens the popup windows. The windows are not part of this version, so the open popups and
/// their parameters are kept in OpenPopups and logged, a message window with its title and text
/// as its labels would show them. It also tells when the menu is entered by a signed-in user
/// (after the login window).
/// </summary>
public class PopupManager
{
	public enum EPopupType
	{
		MESSAGE_WINDOW,
		LOOT_BOX_WINDOW,
		SHOP_WINDOW
	}

	public struct OpenPopup
	{
		public EPopupType Type;
		public PopupParams Parameters;
		public bool Queued;
	}

	public readonly List<OpenPopup> OpenPopups = new List<OpenPopup>();

	public event Action OnMenuEnterAfterLoginWindow;

	public PopupManager()
	{
		Singleton.SceneManager.OnLevelStart += OnLevelStart;
		Singleton.CloudManager.User.OnUserStatusChanged += OnUserStatusChanged;
	}

	/// <summary>queued: wait for the windows already open instead of covering them.</summary>
	public void ShowPopup(EPopupType type, PopupParams parameters, bool queued)
	{
		OpenPopups.Add(new OpenPopup { Type = type, Parameters = parameters, Queued = queued });
		var message = parameters as MessageWindow.MessageParams;
		DebugUtils.Log("Popup " + type + " opened" + (message != null ? ": " + Singleton.TextManager.GetText(message.Title) + " - " + Singleton.TextManager.GetText(message.Text) : ""));
	}

	private void OnLevelStart(SceneManager.LevelStatePhase phase)
	{
		if (phase == SceneManager.LevelStatePhase.POST && Singleton.CloudManager.User.UserStatus == CloudManager.LoginStatus.USER_SIGNED_IN)
		{
			EnterMenuAfterLogin();
		}
	}

	private void OnUserStatusChanged(CloudManager.LoginStateDesc status)
	{
		if (status.LoginStatus == CloudManager.LoginStatus.USER_SIGNED_IN)
		{
			EnterMenuAfterLogin();
		}
	}

	private void EnterMenuAfterLogin()
	{
		if (Singleton.SceneManager.GetSceneType() == SceneManager.ESceneType.SCENE_MENU && OnMenuEnterAfterLoginWindow != null)
		{
			OnMenuEnterAfterLoginWindow();
		}
	}
}
