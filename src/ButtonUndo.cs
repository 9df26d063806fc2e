/*
 * Shows the undo button and raises an UndoButtonPressedEvent on click. It greys out and turns off
 * its collider when either the undo queue is empty or its parent greys it out. The queue and pause
 * events are subscribed to only between the POST phases of level start and level finish, and each
 * level callback unsubscribes itself after that phase.
 */
using System;
using UnityEngine;

public class ButtonUndo : ButtonBaseHud
{
	private bool bGrayedOutbyParent;

	/// <summary>
	/// Starts true, so the button is greyed out and unclickable until an undo-queue event reports
	/// otherwise.
	/// </summary>
	private bool bUndoQueueEmpty = true;

	/// <summary>
	/// Gates OnBtnClick: true at start, set true on PAUSE and false on UNPAUSE.
	/// </summary>
	private bool _enabled = true;

	public override void Awake()
	{
		if (!Singleton.DataViewer.LevelSettings.Get.ShowUndoButton)
		{
			// Destroy is deferred to the end of the frame, so Start may not run for this object,
			// and no handlers have been registered at this point.
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		base.Awake();
		UIButtonScaling buttonScaling = base.gameObject.AddComponent<UIButtonScaling>();
		buttonScaling.targetScale = Vector3.one * 1.2f;
		buttonScaling.duration = 0.15f;
	}

	private void Start()
	{
		GUIWidgetInput widgetInput = GUIWidgetInput.Get(base.gameObject);
		widgetInput.onClick += new GUIManager.VoidDelegate(this.OnBtnClick);
		Singleton.SceneManager.OnLevelStart += new SceneManager.LevelStateCallback(this.OnLevelStart);
		Singleton.SceneManager.OnLevelFinish += new SceneManager.LevelStateCallback(this.OnLevelFinish);
		// Applies the initial state; with the queue assumed empty, this greys out the button.
		this.RefreshGrayedOutState();
	}

	public override Vector2 GetPositionFromConfig()
	{
		return Singleton.DataManager.DeviceConfigManager.Data.HudButtonUndoPosition;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (Singleton.IsValid)
		{
			Singleton.SceneManager.OnLevelStart -= new SceneManager.LevelStateCallback(this.OnLevelStart);
			Singleton.SceneManager.OnLevelFinish -= new SceneManager.LevelStateCallback(this.OnLevelFinish);
			// These events may already be unregistered by OnLevelFinish; the calls here also cover
			// destruction before the level finishes.
			Singleton.SiEventManager.UnregisterEventHandler(new SiEventManager.SiEventHandler<UndoManager.Events.UndoQueueEvent>(this.OnUndoQueueChanged));
			Singleton.SiEventManager.UnregisterEventHandler(new SiEventManager.SiEventHandler<GameStateManager.GamePauseEvent>(this.OnGamePauseEvent));
		}
	}

	private void OnGamePauseEvent(GameStateManager.GamePauseEvent evt)
	{
		switch (evt)
		{
		case GameStateManager.GamePauseEvent.PAUSE:
			this._enabled = true;
			break;
		case GameStateManager.GamePauseEvent.UNPAUSE:
			this._enabled = false;
			break;
		}
	}

	private void OnBtnClick(GameObject go)
	{
		if (this._enabled)
		{
			Singleton.SiEventManager.RaiseSiEvent(new GameUI.UndoButtonPressedEvent());
		}
	}

	private void OnLevelStart(SceneManager.LevelStatePhase phase)
	{
		if (phase == SceneManager.LevelStatePhase.POST)
		{
			Singleton.SiEventManager.RegisterEventHandler(new SiEventManager.SiEventHandler<UndoManager.Events.UndoQueueEvent>(this.OnUndoQueueChanged));
			Singleton.SiEventManager.RegisterEventHandler(new SiEventManager.SiEventHandler<GameStateManager.GamePauseEvent>(this.OnGamePauseEvent));
			Singleton.SceneManager.OnLevelStart -= new SceneManager.LevelStateCallback(this.OnLevelStart);
		}
	}

	private void OnLevelFinish(SceneManager.LevelStatePhase phase)
	{
		if (phase == SceneManager.LevelStatePhase.POST)
		{
			Singleton.SiEventManager.UnregisterEventHandler(new SiEventManager.SiEventHandler<UndoManager.Events.UndoQueueEvent>(this.OnUndoQueueChanged));
			Singleton.SiEventManager.UnregisterEventHandler(new SiEventManager.SiEventHandler<GameStateManager.GamePauseEvent>(this.OnGamePauseEvent));
			Singleton.SceneManager.OnLevelFinish -= new SceneManager.LevelStateCallback(this.OnLevelFinish);
		}
	}

	private void OnUndoQueueChanged(UndoManager.Events.UndoQueueEvent evt)
	{
		// Any event other than UNDO_QUEUE_EMPTY counts as a non-empty queue.
		this.bUndoQueueEmpty = (evt == UndoManager.Events.UndoQueueEvent.UNDO_QUEUE_EMPTY);
		this.RefreshGrayedOutState();
	}

	public override void SetGrayedOut(bool bGrayedOut)
	{
		// The parent's request is kept separately so that a later queue change does not undo it.
		this.bGrayedOutbyParent = bGrayedOut;
		this.RefreshGrayedOutState();
	}

	/// <summary>
	/// Greys out when either flag is set. Disabling the collider blocks clicks, and only the alpha
	/// changes, to alphaWhenGrayouted or back to 1.
	/// </summary>
	private void RefreshGrayedOutState()
	{
		Color color = this.sprite.color;
		if (this.bUndoQueueEmpty || this.bGrayedOutbyParent)
		{
			base.GetComponent<Collider>().enabled = false;
			color.a = this.alphaWhenGrayouted;
		}
		else
		{
			base.GetComponent<Collider>().enabled = true;
			color.a = 1f;
		}
		this.sprite.color = color;
	}
}
