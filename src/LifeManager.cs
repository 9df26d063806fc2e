/*
 * Tracks a player's lives and shields during play levels. Before each level loads, lives reset to
 * the selected character's maximum; every other level phase clears shields. RemoveOneLife uses up
 * a shield first, then a life, and raises OnLostLastLife when lives reach zero. The revive methods
 * add lives back and raise OnRevive. Initialize must run first to subscribe to scene and character
 * events.
 */
using UnityEngine;

public class LifeManager
{
	public delegate void OnLifeCountChangedHandler(int lives, int shield);

	public delegate void OnLostLastLifeHandler();

	public delegate void OnReviveHandler(bool result);

	private bool _isInstantReviveUsed;

	/// <summary>
	/// Replaced in Initialize and on character change; used for the level reset and for full
	/// revives.
	/// </summary>
	private int _maxLives = 2;

	public int ShieldCount { get; private set; }

	public int LifeCount { get; private set; }

	public bool IsReviveOneLifeAvailable { get; private set; }

	/// <summary>
	/// Reads and writes the saved profile, so Revive's decrement goes straight to the profile.
	/// </summary>
	public int ReviveCount
	{
		get
		{
			return Singleton.DataManager.ProfileManager.Viewer.GetRevivesCount();
		}
		set
		{
			Singleton.DataManager.ProfileManager.Writer.SetNumberOfRevives(value);
		}
	}

	/// <summary>
	/// Empty default delegates let the events be raised without null checks.
	/// </summary>
	public event OnLifeCountChangedHandler OnLifeCountChanged = delegate
	{
	};

	public event OnLostLastLifeHandler OnLostLastLife = delegate
	{
	};

	public event OnReviveHandler OnRevive = delegate
	{
	};

	~LifeManager()
	{
		if (Singleton.IsValid)
		{
			Singleton.SceneManager.OnLevelStaticManagers -= OnLevelStaticManager;
			Singleton.PlayerManger.OnCharacterUIDChange -= OnCharacterUIDChange;
		}
	}

	public void Initialize()
	{
		Singleton.SceneManager.OnLevelStaticManagers += OnLevelStaticManager;
		Singleton.PlayerManger.OnCharacterUIDChange += OnCharacterUIDChange;
		_maxLives = GetCurrentCharacterLives();
	}

	/// <summary>
	/// Only the three play scene types enable life tracking, and unknown types are treated as
	/// non-play scenes.
	/// </summary>
	private bool ShouldLifeManagerWorkInThisScene()
	{
		switch (Singleton.SceneManager.GetSceneTypeExtended())
		{
		case SceneManager.ESceneTypeExtended.PLAY_TUTORIAL:
		case SceneManager.ESceneTypeExtended.PLAY_COMMUNITY:
		case SceneManager.ESceneTypeExtended.PLAY_USER_LEVEL_PRIVATE:
			return true;
		case SceneManager.ESceneTypeExtended.CREATION_CHALLANGE:
		case SceneManager.ESceneTypeExtended.CREATION_TUTORIAL:
		case SceneManager.ESceneTypeExtended.CREATE:
		case SceneManager.ESceneTypeExtended.MAIN_MENU:
		case SceneManager.ESceneTypeExtended.UNSET:
			return false;
		default:
			Debug.LogWarning("F: " + Time.frameCount + " ShouldLifeManagerWorkInThisScene with not handled SceneTypeExtended! returning false");
			return false;
		}
	}

	private void OnLevelStaticManager(SceneManager.LevelStatePhase phase)
	{
		if (phase == SceneManager.LevelStatePhase.BEFORE_LOAD)
		{
			LifeCount = _maxLives;
			IsReviveOneLifeAvailable = true;
			_isInstantReviveUsed = false;
		}
		else
		{
			ShieldCount = 0;
		}
	}

	private void OnCharacterUIDChange(string newUID)
	{
		_maxLives = GetCharacterLives(newUID);
	}

	public int GetCurrentCharacterLives()
	{
		return GetCharacterLives(Singleton.DataManager.ProfileManager.Viewer.GetChoosenCharacter());
	}

	public int GetCharacterLives(string characterUID)
	{
		// The character's price bonus tag supplies its life count.
		return Singleton.DataManager.Economy.CharacterPrices.GetPriceBonusDataWithUID(characterUID).TagAsInt;
	}

	/// <summary>
	/// True only when the profile marks instant revive and it hasn't been used since the last
	/// BEFORE_LOAD reset.
	/// </summary>
	public bool CanIUseInstantRevive()
	{
		if (!Singleton.DataManager.ProfileManager.Viewer.IsInstantReviveMarked())
		{
			return false;
		}
		if (_isInstantReviveUsed)
		{
			return false;
		}
		return true;
	}

	public void AddShield(int shieldCount)
	{
		ShieldCount += shieldCount;
		this.OnLifeCountChanged(LifeCount, ShieldCount);
	}

	public void AddLives(int livesCount)
	{
		LifeCount += livesCount;
		this.OnLifeCountChanged(LifeCount, ShieldCount);
	}

	public void RemoveOneLife()
	{
		if (!ShouldLifeManagerWorkInThisScene())
		{
			return;
		}
		// Example: with 1 shield and 2 lives, one hit leaves 0 shields and 2 lives; the next
		// leaves 1 life and counts in the level stats.
		if (ShieldCount > 0)
		{
			ShieldCount--;
			this.OnLifeCountChanged(LifeCount, ShieldCount);
			return;
		}
		Singleton.DataManager.LevelStats.LivesLostByCharacter++;
		LifeCount--;
		this.OnLifeCountChanged(LifeCount, ShieldCount);
		// Fires only when the count lands exactly on zero.
		if (LifeCount == 0)
		{
			this.OnLostLastLife();
		}
	}

	public void ReviveInstant()
	{
		_isInstantReviveUsed = true;
		ReviveInternal(_maxLives);
	}

	public void ReviveSoft()
	{
		ReviveInternal(_maxLives);
	}

	public void Revive()
	{
		// Unlike ReviveInstant and ReviveSoft, this spends a stored profile revive.
		ReviveCount--;
		ReviveInternal(_maxLives);
	}

	public void ReviveOneLife()
	{
		IsReviveOneLifeAvailable = false;
		ReviveInternal(1);
	}

	/// <summary>
	/// Lives are added to the current count, so reviving from 0 with a max of 3 gives 3.
	/// </summary>
	private void ReviveInternal(int lives)
	{
		if (!ShouldLifeManagerWorkInThisScene())
		{
			this.OnRevive(true);
			return;
		}
		Singleton.AudioManager.PlaySound("effectRevive", null, 1f, false);
		AddLives(lives);
		this.OnRevive(true);
	}

	/// <summary>
	/// Listeners get false, which tells a declined revive apart from a completed one.
	/// </summary>
	public void CancelRevive()
	{
		this.OnRevive(false);
	}

	public string GetRevivePriceBonusDataUID()
	{
		return "conReviveX1";
	}
}
