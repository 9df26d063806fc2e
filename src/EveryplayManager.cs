/*
 * Configures Everyplay gameplay recording on supported devices. It starts, pauses, stops and
 * shares recordings in response to level phases, window changes and EveryplayEventType events.
 * Level start and level finish raise REC_START and REC_STOP through the event manager, and any
 * EveryplayEventType event raised there reaches OnEveryplayEvent. Handlers are added in Start and
 * removed in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;

public class EveryplayManager : MonoBehaviour
{
	const int RECORDING_TIME = 10;
	const int RECORDING_TIME_LOWMEM = 5;
	
	public enum EveryplayEventType{
		REC_STOP,
		REC_START,
		REC_SHOW,
		GENERATE_METADATA
	};
	
	void Start()
	{
		// Unsupported devices lose this object at once, so none of the handlers below are
		// registered.
		if(!Singleton.DataViewer.DeviceData.IsEveryPlaySupportedOnThisDevice())
		{
			DestroyObject (gameObject);
			return;
		}		
		// Low-memory devices record at 20 fps with a 5-minute limit, while other devices record at
		// 30 fps with a 10-minute limit.
		if(Singleton.DataViewer.DeviceData.IsThisLowMemoryDevice())
		{
			Everyplay.SetLowMemoryDevice(true);
			Everyplay.SetTargetFPS(20);
			Everyplay.SetMaxRecordingMinutesLength(RECORDING_TIME_LOWMEM);
		}
		else
		{
			Everyplay.SetLowMemoryDevice(false);
			Everyplay.SetTargetFPS(30);
			Everyplay.SetMaxRecordingMinutesLength(RECORDING_TIME);
		}
		// Stops any recording that is still running before handling the first level.
		StopRecording();
		Singleton.SceneManager.OnLevelStart += OnLevelStart;
		Singleton.SceneManager.OnLevelFinish += OnLevelFinish;
		Singleton.SiEventManager.RegisterEventHandler<GameUI.WindowChangeStateEvent>(OnWindowEvent);
		Singleton.SiEventManager.RegisterEventHandler<EveryplayEventType>(OnEveryplayEvent);	
	}
	
	void OnDisable()
	{
		// Handlers are removed only while Singleton.IsValid reports true.
		if(Singleton.IsValid)
		{
			Singleton.SceneManager.OnLevelStart -= OnLevelStart;
			Singleton.SceneManager.OnLevelFinish -= OnLevelFinish;
			Singleton.SiEventManager.UnregisterEventHandler<GameUI.WindowChangeStateEvent>(OnWindowEvent);
			Singleton.SiEventManager.UnregisterEventHandler<EveryplayEventType>(OnEveryplayEvent);
		}
	}	
	
	void OnEveryplayEvent(EveryplayEventType eventType)
	{
		switch(eventType)
		{
		case EveryplayEventType.REC_SHOW:
		{
			ShowRecording();
			break;
		}
		case EveryplayEventType.REC_STOP:
		{
			StopRecording();
			break;
		}
		case EveryplayEventType.REC_START:
		{
			StartRecording();
			break;
		}		
		case EveryplayEventType.GENERATE_METADATA:
		{
			PrepareMetaData();
			break;
		}
		}
	}
	
	void OnLevelStart(SceneManager.LevelStatePhase phase)
	{
		if(!Singleton.DataViewer.LevelSettings.Get.AutoRecord)
		{
			return;
		}
		// Recording starts only at the END phase of level start, and only when the level's
		// AutoRecord setting is on.
		if(phase == SceneManager.LevelStatePhase.END)
		{
			StartRecording();
			Singleton.SiEventManager.RaiseSiEvent(EveryplayEventType.REC_START);
		}
	}
	
	void OnLevelFinish(SceneManager.LevelStatePhase phase)
	{
		// Stops at the BEGIN phase of level finish, going through the same event path as every
		// other REC_STOP source.
		if(phase == SceneManager.LevelStatePhase.BEGIN)
		{
			Singleton.SiEventManager.RaiseSiEvent(EveryplayEventType.REC_STOP);
		}
	}
	
	void OnWindowEvent(GameUI.WindowChangeStateEvent evt)
	{
		if(evt.Type == GameUI.WindowType.PAUSE_WINDOW || evt.Type == GameUI.WindowType.SUMMARY_WINDOW)
		{
			// Pause and summary windows pause recording while visible. When such a window hides,
			// recording is started if it is not running and resumed if it is paused.
			if(evt.Visible)
			{
				if(Everyplay.IsRecording())
				{
					Everyplay.PauseRecording();
				}
			}
			else
			{
				if(!Everyplay.IsRecording())
				{
					Everyplay.StartRecording();
				}	
				if(Everyplay.IsPaused())
				{
					Everyplay.ResumeRecording();
				}
			}
		}
	}
	
	void PrepareMetaData()
	{
		Dictionary<string, System.Object> metadata = new Dictionary<string, System.Object>();
		ICreationDAO creationDAO = Singleton.ContentManager.Storage.AcquireDAO(Singleton.LevelManager.CreationID);
		// A missing level name falls back to "New Game", and an empty owner is shown as "guest".
		if(!string.IsNullOrEmpty(creationDAO.metaDataRead.Name))
		{
			metadata.Add("level_name", creationDAO.metaDataRead.Name);
		}
		else
		{
			metadata.Add("level_name", "New Game");
		}
		if(creationDAO.metaDataRead.Owner.Length == 0)
		{
			metadata.Add("creator", "guest");
		}
		else
		{
			metadata.Add("creator", creationDAO.metaDataRead.Owner);
		}
		// The DAO is released once both values are read, before the metadata is sent.
		Singleton.ContentManager.Storage.ReleaseDAO(creationDAO);
		Everyplay.SetMetadata(metadata);
	}
	
	void StartRecording()
	{		
		// The level start both starts the recording and raises REC_START, so a running one is kept.
		if(!Everyplay.IsRecording())
			Everyplay.StartRecording();
	}
	
	void StopRecording()
	{
		Everyplay.StopRecording();
	}
	
	void ShowRecording()
	{		
		// Metadata is refreshed right before the sharing dialog opens, so it names the current
		// level.
		PrepareMetaData();
		Everyplay.ShowSharingModal();
	}
}
