/*
 * Tracks the current character, vehicle and respawn point and whether the level started from the
 * runner start point, and announces changes through events. When the scene manager reports a level
 * START it subscribes to creation of character-type items and of both start-point UIDs, and to
 * undo events; at END it unsubscribes, clears character and vehicle and resets the respawn point.
 * A character becomes current when created and is cleared when destroyed, after which a revive of
 * that same object makes it current again.
 */
using UnityEngine;

public class PlayerManager
{
	public delegate void CharacterChangeHandler( GameObject newCharacterObject );
	/// <summary>
	/// Every event starts with an empty delegate, so Invoke needs no null check.
	/// </summary>
	public event CharacterChangeHandler OnCharacterChange = delegate(GameObject a) { };

	public delegate void CharacterUIDChanged( string newUID );
	public event CharacterUIDChanged OnCharacterUIDChange = delegate(string a) { };

	public delegate void VehicleChangeHandler( VehicleBase newVehicle );
	public event VehicleChangeHandler OnVehicleChange = delegate(VehicleBase a) { };

	public delegate void NewRespawnPointHandler( GameObject respawnPoint );
	public event NewRespawnPointHandler OnNewRespawnPoint = delegate(GameObject a) { };

	/// <summary>
	/// Unlike OnNewRespawnPoint, this event is never reset by ResetRespawnPointVariables, so its
	/// handlers survive undo and level end.
	/// </summary>
	public event NewRespawnPointHandler OnNewRespawnPointPermament = delegate(GameObject a) { };

	private GameObject _currentRespawnPoint = null;

	//------------------

	public PlayerManager()
	{
		CurrentCharacter = null;
		Singleton.SceneManager.OnLevelStaticManagers += OnLevelStaticManagers;
	}

	//------------------

	public GameObject CurrentCharacter { get; private set; }
	public bool IsRunner { get; private set; }

	//-------------------

	~PlayerManager()
	{
		// The singleton may already be gone when the finalizer runs, so unsubscribing is skipped
		// then.
		if (Singleton.IsValid)
		{
			Singleton.SceneManager.OnLevelStaticManagers -= OnLevelStaticManagers;
		}
	}

	//-------------------

	private void OnLevelStaticManagers(SceneManager.LevelStatePhase phase)
	{
		if (phase == SceneManager.LevelStatePhase.START)
		{
			Singleton.ItemManager.
                OnCreateItemOfType[ComponentItemData.PhysicsType.Character] +=
                OnCreateItemCallback;
			Singleton.ItemManager.OnCreateItemOfUID["startPoint"] += OnCreateStartPoint;
			Singleton.ItemManager.OnCreateItemOfUID["startPointRunner"] += OnCreateStartPoint;
			Singleton.SiEventManager.RegisterEventHandler
                <UndoManager.Events.UndoPerformedEvent>(OnUndoActionPerformed);
		}
		else
			if (phase == SceneManager.LevelStatePhase.END)
			{
				Singleton.ItemManager.OnCreateItemOfType[ComponentItemData.PhysicsType.Character] -=
                    OnCreateItemCallback;
				Singleton.ItemManager.OnCreateItemOfUID["startPoint"] -= OnCreateStartPoint;
				Singleton.ItemManager.OnCreateItemOfUID["startPointRunner"] -= OnCreateStartPoint;
				Singleton.SiEventManager.UnregisterEventHandler
                    <UndoManager.Events.UndoPerformedEvent>(OnUndoActionPerformed);
				// Handlers are dropped before RemoveCharacter, so its null character change
				// reaches no OnCharacterChange subscriber.
				OnCharacterChange = delegate(GameObject a) { };
				RemoveCharacter(CurrentCharacter);
				SetCurrentVehicle(null);
				OnLevelStaticManagersCleanup();
			}
	}
	//-------------------

	public void SetCurrentVehicle(VehicleBase vehicle)
	{
		CurrentVehicle = vehicle;
		OnVehicleChange.Invoke(vehicle);
	}

	//-------------------

	public void RefreshCharacterUID()
	{
		string uid = Singleton.DataManager.ProfileManager.Viewer.GetChoosenCharacter();
		OnCharacterUIDChange.Invoke(uid);
	}

	public VehicleBase CurrentVehicle { get; private set; }

	//------------

	private void SetNewCharacter(GameObject newCharacter)
	{
		// The same object is ignored, so repeated creation callbacks add no second destroy handler
		// and fire no event.
		if(newCharacter == CurrentCharacter)
		{
			return;
		}
		Singleton.ItemManager.OnDestroySpecificItem[newCharacter] += OnDestroyItemCallback;
		CurrentCharacter = newCharacter;
		OnCharacterChange.Invoke(newCharacter);
	}

	//------------

	private void RemoveCharacter(GameObject characterToRemove)
	{
		// A destroy of any other object is ignored; with no current character the next check makes
		// the call a no-op.
		if (characterToRemove != CurrentCharacter)
		{
			return;
		}
		if (characterToRemove == null)
		{
			return;
		}
		Singleton.ItemManager.
            OnDestroySpecificItem[characterToRemove] -= OnDestroyItemCallback;
		// The removed object stays tracked: if it is revived, OnCharacterRevive drops this handler
		// and makes it current again.
		Singleton.ItemManager.
            OnReviveSpecificItem[characterToRemove] += OnCharacterRevive;
		CurrentCharacter = null;
		OnCharacterChange.Invoke(null);

		if (IsRunner)
		{
			IsRunner = false;
        }
	}
	
	//-------------------
    private void OnCharacterRevive(ItemManager.ItemDesc desc)
	{
		Singleton.ItemManager.
            OnReviveSpecificItem[desc.itemObject] -= OnCharacterRevive;
		SetNewCharacter(desc.itemObject);
	}

	//-------------------
    private void OnCreateItemCallback(ItemManager.ItemDesc itemObject)
	{
		SetNewCharacter(itemObject.itemObject); 
	}

	//-------------------
    private void OnDestroyItemCallback(ItemManager.ItemDesc itemObject)
	{
		RemoveCharacter(itemObject.itemObject); 
	}

	/// <summary>
	/// Both start-point UIDs route here, so the last start point created decides IsRunner.
	/// </summary>
	private void OnCreateStartPoint(ItemManager.ItemDesc itemObject)
	{
		if (itemObject.componentItemData.UID == "startPointRunner")
		{
			IsRunner = true;
		}
		else
		{
			IsRunner = false;
		}
	}
	//-----------------------------------
	public GameObject CurrentRespawnPoint
	{
		get { return _currentRespawnPoint; }
	}

	//-----------------
	public void RegisterRespawnPoint(GameObject respawnPoint)
	{
		// Registering the same point again fires no events.
		if (respawnPoint == _currentRespawnPoint)
		{
			return;
		}
		_currentRespawnPoint = respawnPoint;
		OnNewRespawnPoint.Invoke(_currentRespawnPoint);
		OnNewRespawnPointPermament.Invoke(_currentRespawnPoint);
	}

	//-----------------
	
	private void OnUndoActionPerformed(UndoManager.Events.UndoPerformedEvent evt)
	{
		// Undos in play mode and checkpoint undos keep the respawn point; any other undo in edit
		// mode clears it.
		if (Singleton.LevelManager.IsInPlayMode())
		{
			return;
		}
		if (evt.Command.CommandType == UndoManager.UndoCommand.UndoCommandType.CHECKPOINT)
		{
			return;
		}
		ResetRespawnPointVariables();
	}
	
	//-----------------

	private void OnLevelStaticManagersCleanup()
	{
		ResetRespawnPointVariables();
	}

	//-----------------

	private void ResetRespawnPointVariables()
	{
		_currentRespawnPoint = null;
		// Drops all subscribers of OnNewRespawnPoint, not only the stored point.
		OnNewRespawnPoint = delegate(GameObject a) { };
	}
	
	//-----------------

	public Vector3 GetRespawnPointPosition()
	{
		if (_currentRespawnPoint != null)
		{
			return _currentRespawnPoint.transform.position;
		}
		if (CurrentCharacter != null)
		{
			PlatformerControllerPhysics characterPhysicsController = CurrentCharacter.GetComponent<PlatformerControllerPhysics>();
			if (characterPhysicsController != null)
			{
				return characterPhysicsController.SpawnPoint;
			}
		}
		return Vector3.zero;
	}
}
