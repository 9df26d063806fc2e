using System;

/// <summary>
/// The client of the game's server: signing in and the user's profile on the server.
/// </summary>
public class CloudManager
{
	public enum LoginStatus
	{
		USER_SIGNED_OUT,
		USER_SIGNED_IN,
		USER_SIGN_IN_FAILED
	}

	public class LoginStateDesc
	{
		public LoginStatus LoginStatus;
		/// <summary>A message the server kept for the user, "title|text", or null.</summary>
		public string PendingMessages;
	}

	public class CloudServerNamespace
	{
		public bool CanWriteToServer()
		{
			return GameServer.Instance.Online;
		}
	}

	public class CloudUserNamespace
	{
		private GameServer.Account _account;

		public LoginStatus UserStatus { get; private set; }

		public event Action<LoginStateDesc> OnUserStatusChanged;

		/// <summary>Signs in with the profile's credentials and marks the profile as logged in.</summary>
		public void SignIn()
		{
			_account = GameServer.Instance.SignIn(Singleton.DataManager.ProfileManager.Viewer.GetCredentialsId());
			var desc = new LoginStateDesc();
			if (_account == null)
			{
				desc.LoginStatus = LoginStatus.USER_SIGN_IN_FAILED;
			}
			else
			{
				desc.LoginStatus = LoginStatus.USER_SIGNED_IN;
				desc.PendingMessages = _account.PendingMessages.Count > 0 ? _account.PendingMessages.Dequeue() : null;
				Singleton.DataManager.ProfileManager.Writer.SetUserLoggedIn(_account.Id, Singleton.TimeMachine.GetRealUtcTime());
			}
			UserStatus = desc.LoginStatus;
			if (OnUserStatusChanged != null)
			{
				OnUserStatusChanged(desc);
			}
		}

		public void UpdateUserAvatarId(string avatarUID)
		{
			_account.AvatarId = avatarUID;
		}

		public void UpdateUserBackgroundId(string backgroundUID)
		{
			_account.BackgroundId = backgroundUID;
		}

		public void UpdateUserDecorId(string decorUID)
		{
			_account.DecorId = decorUID;
		}
	}

	public CloudServerNamespace Server { get; private set; }
	public CloudUserNamespace User { get; private set; }

	public CloudManager()
	{
		Server = new CloudServerNamespace();
		User = new CloudUserNamespace();
	}
}
