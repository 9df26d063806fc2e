/*
 * Switches the terrain tool between painting and erasing and shows a used/max counter for terrain
 * cells. A click moves a four-state machine and raises a RequestDrawingModeChangeEvent.
 * DrawingStateChangedEvent then reports the mode that took effect and resyncs the state and
 * sprite. Sprite swaps during a paint/erase flip wait for UIButtonScaling's half-way callback. The
 * counter widgets stay hidden until a ChangeGridTerrainLimitEvent sets max. A max of 0 greys the
 * button out for good.
 */
using System;
using UnityEngine;

public class ButtonTerrainDrawErase : ButtonBaseHud
{
	/// <summary>
	/// ACTIVE means the tool's drawing mode is in use; INACTIVE means that tool is the one last
	/// chosen while move-and-select is on.
	/// </summary>
	private enum State
	{
		ADD_ACTIVE,
		ADD_INACTIVE,
		REMOVE_ACTIVE,
		REMOVE_INACTIVE
	}

	public string terrainAddActiveSpriteName;

	public string terrainAddInactiveSpriteName;

	public string terrainEraserActiveSpriteName;

	public string terrainEraserInactiveSpriteName;

	public GameObject limiterParent;

	public GameObject limiterBackground;

	public TextFieldExtension limiterTextLeftScript;

	public TextFieldExtension limiterTextSeparatorScript;

	public TextFieldExtension limiterTextRightScript;

	private UIButtonScaling _scaleButtonScript;

	private ButtonTerrainDrawErase.State _state = ButtonTerrainDrawErase.State.ADD_INACTIVE;

	/// <summary>
	/// -1 means no limit event has arrived yet; while it holds, the counter widgets are left alone
	/// by OnEnable, OnDisable and SetGrayedOut.
	/// </summary>
	private int max = -1;

	/// <summary>
	/// Cleared only when the limit is 0; after that, enable, disable and grey-out changes no longer
	/// touch the button.
	/// </summary>
	private bool _enabled = true;

	private void SetZoomAnimation()
	{
		this._scaleButtonScript.targetScale = Vector3.one * 1.2f;
		this._scaleButtonScript.duration = 0.15f;
	}

	/// <summary>
	/// Collapses the x scale to 0 and back over a longer duration, so OnHalfScalingComplete can
	/// swap the sprite while it is edge-on.
	/// </summary>
	private void SetFlipAnimation()
	{
		this._scaleButtonScript.targetScale = Vector3.one;
		this._scaleButtonScript.targetScale.x = 0f;
		this._scaleButtonScript.duration = 0.25f;
	}

	public void SetSpriteIDEraser()
	{
		this.sprite.spriteId = this.sprite.GetSpriteIdByName(this.terrainEraserActiveSpriteName);
	}

	public void SetSpriteIDAdd()
	{
		this.sprite.spriteId = this.sprite.GetSpriteIdByName(this.terrainAddActiveSpriteName);
	}

	private void OnEnable()
	{
		if (!this._enabled)
		{
			return;
		}
		if (this.max == -1)
		{
			return;
		}
		this.limiterBackground.SetActive(true);
		this.limiterTextLeftScript.gameObject.SetActive(true);
		this.limiterTextSeparatorScript.gameObject.SetActive(true);
		this.limiterTextRightScript.gameObject.SetActive(true);
	}

	private void OnDisable()
	{
		if (!this._enabled)
		{
			return;
		}
		if (this.max == -1)
		{
			return;
		}
		this.limiterBackground.SetActive(false);
		this.limiterTextLeftScript.gameObject.SetActive(false);
		this.limiterTextSeparatorScript.gameObject.SetActive(false);
		this.limiterTextRightScript.gameObject.SetActive(false);
	}

	public override void Awake()
	{
		// Levels without a terrain button lose both the limiter's parent object and this button at
		// once, before any handlers are registered.
		if (!Singleton.DataViewer.LevelSettings.Get.ShowTerrainButton)
		{
			UnityEngine.Object.DestroyImmediate(this.limiterBackground.transform.parent.gameObject);
			UnityEngine.Object.DestroyImmediate(base.gameObject);
			return;
		}
		Usefull.SetLocalPosition(this.limiterParent.transform, this.GetPositionFromConfig());
		Singleton.SiEventManager.RegisterEventHandler(new SiEventManager.SiEventHandler<GameUI.ChangeGridTerrainLimitEvent>(this.OnChangeGridTerrainLimitEventHandler));
		base.Awake();
		this._scaleButtonScript = base.gameObject.AddComponent<UIButtonScaling>();
		// This callback changes the sprite for paint/erase flips, since OnBtnClick does not set it
		// on those transitions.
		this._scaleButtonScript.OnHalfScalingComplete += new UIButtonScaling.ScalingCompleteDelegate(this.OnHalfScalingComplete);
		this.SetZoomAnimation();
		Singleton.SiEventManager.RegisterEventHandler(new SiEventManager.SiEventHandler<DrawingAdapterManager.DrawingStateChangedEvent>(this.OnGridTerrainModeEvents));
	}

	private void OnHalfScalingComplete(float duration)
	{
		if (this._state == ButtonTerrainDrawErase.State.ADD_ACTIVE)
		{
			this.SetSpriteIDAdd();
		}
		else if (this._state == ButtonTerrainDrawErase.State.REMOVE_ACTIVE)
		{
			this.SetSpriteIDEraser();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (Singleton.IsValid)
		{
			Singleton.SiEventManager.UnregisterEventHandler(new SiEventManager.SiEventHandler<GameUI.ChangeGridTerrainLimitEvent>(this.OnChangeGridTerrainLimitEventHandler));
			Singleton.SiEventManager.UnregisterEventHandler(new SiEventManager.SiEventHandler<DrawingAdapterManager.DrawingStateChangedEvent>(this.OnGridTerrainModeEvents));
		}
	}

	private void OnChangeGridTerrainLimitEventHandler(GameUI.ChangeGridTerrainLimitEvent evt)
	{
		// A zero limit means no terrain can be placed: grey out first, because SetGrayedOut
		// returns early once _enabled is false.
		if (evt.max == 0)
		{
			Singleton.SiEventManager.UnregisterEventHandler(new SiEventManager.SiEventHandler<GameUI.ChangeGridTerrainLimitEvent>(this.OnChangeGridTerrainLimitEventHandler));
			this.SetGrayedOut(true);
			this._enabled = false;
			return;
		}
		// Pads the counter to width 3 on each side of the separator: used 7 and max 20 give "  7"
		// and "20 ".
		string text = string.Format("{0,3}", evt.used);
		this.limiterTextLeftScript.SetTextOnLabel(text, true, false, false, false);
		this.limiterTextRightScript.SetTextOnLabel(string.Format("{0,-3}", evt.max), true, false, false, false);
		this.max = evt.max;
		// The null check covers a limit event that arrives before Awake adds the scaling
		// component.
		if (evt.used == evt.max && this._scaleButtonScript != null)
		{
			this.SetZoomAnimation();
			this._scaleButtonScript.StartAnimation();
		}
	}

	public void Start()
	{
		GUIWidgetInput.Get(base.gameObject).onClick += new GUIManager.VoidDelegate(this.OnBtnClick);
		// Begins in ADD_INACTIVE with its sprite, and with the counter hidden until a limit
		// arrives.
		this.sprite.spriteId = this.sprite.Collection.GetSpriteIdByName(this.terrainAddInactiveSpriteName);
		this.limiterBackground.SetActive(false);
		this.limiterTextLeftScript.gameObject.SetActive(false);
		this.limiterTextSeparatorScript.gameObject.SetActive(false);
		this.limiterTextRightScript.gameObject.SetActive(false);
	}

	private void OnBtnClick(GameObject go)
	{
		switch (this._state)
		{
		case ButtonTerrainDrawErase.State.ADD_ACTIVE:
			this._state = ButtonTerrainDrawErase.State.REMOVE_ACTIVE;
			// Flip from paint to erase; the eraser sprite is set at the animation's half point,
			// not here.
			this.SetFlipAnimation();
			Singleton.SiEventManager.RaiseSiEvent(DrawingAdapterManager.RequestDrawingModeChangeEvent.ERASE);
			Singleton.BIManager.LogEvent(BIManager.GAME_BAEVENT.GAME_ERASER_BT);
			break;
		case ButtonTerrainDrawErase.State.ADD_INACTIVE:
			// From an inactive state the button zooms and shows its active sprite right away,
			// since no flip is involved.
			this.SetZoomAnimation();
			this._state = ButtonTerrainDrawErase.State.ADD_ACTIVE;
			Singleton.SiEventManager.RaiseSiEvent(DrawingAdapterManager.RequestDrawingModeChangeEvent.PAINT);
			Singleton.BIManager.LogEvent(BIManager.GAME_BAEVENT.GAME_PAINT_BT);
			this.SetSpriteIDAdd();
			break;
		case ButtonTerrainDrawErase.State.REMOVE_ACTIVE:
			this.SetFlipAnimation();
			this._state = ButtonTerrainDrawErase.State.ADD_ACTIVE;
			Singleton.SiEventManager.RaiseSiEvent(DrawingAdapterManager.RequestDrawingModeChangeEvent.PAINT);
			Singleton.BIManager.LogEvent(BIManager.GAME_BAEVENT.GAME_PAINT_BT);
			break;
		case ButtonTerrainDrawErase.State.REMOVE_INACTIVE:
			this.SetZoomAnimation();
			this._state = ButtonTerrainDrawErase.State.REMOVE_ACTIVE;
			Singleton.SiEventManager.RaiseSiEvent(DrawingAdapterManager.RequestDrawingModeChangeEvent.ERASE);
			Singleton.BIManager.LogEvent(BIManager.GAME_BAEVENT.GAME_ERASER_BT);
			this.SetSpriteIDEraser();
			break;
		}
	}

	private void OnGridTerrainModeEvents(DrawingAdapterManager.DrawingStateChangedEvent evt)
	{
		switch (evt.activeMode)
		{
		case DrawingAdapterManager.CurrentDrawModeEnum.PAINT:
			this._state = ButtonTerrainDrawErase.State.ADD_ACTIVE;
			this.SetSpriteIDAdd();
			break;
		case DrawingAdapterManager.CurrentDrawModeEnum.ERASE:
			this._state = ButtonTerrainDrawErase.State.REMOVE_ACTIVE;
			this.SetSpriteIDEraser();
			break;
		// Switching to move-and-select keeps the last tool but marks it inactive; states that are
		// already inactive are left as they are.
		case DrawingAdapterManager.CurrentDrawModeEnum.MOVE_AND_SELECT:
			if (this._state == ButtonTerrainDrawErase.State.ADD_ACTIVE)
			{
				this._state = ButtonTerrainDrawErase.State.ADD_INACTIVE;
				this.sprite.spriteId = this.sprite.GetSpriteIdByName(this.terrainAddInactiveSpriteName);
			}
			else if (this._state == ButtonTerrainDrawErase.State.REMOVE_ACTIVE)
			{
				this._state = ButtonTerrainDrawErase.State.REMOVE_INACTIVE;
				this.sprite.spriteId = this.sprite.GetSpriteIdByName(this.terrainEraserInactiveSpriteName);
			}
			break;
		}
	}

	public override void SetGrayedOut(bool bGrayedOut)
	{
		if (!this._enabled)
		{
			return;
		}
		base.SetGrayedOut(bGrayedOut);
		// Counter widgets follow the grey-out only after a limit is known and while the button
		// itself is active.
		if (this.max != -1 && base.gameObject.activeSelf)
		{
			this.limiterTextLeftScript.gameObject.SetActive(!bGrayedOut);
			this.limiterTextSeparatorScript.gameObject.SetActive(!bGrayedOut);
			this.limiterTextRightScript.gameObject.SetActive(!bGrayedOut);
			this.limiterBackground.SetActive(!bGrayedOut);
		}
	}

	public override Vector2 GetPositionFromConfig()
	{
		return Singleton.DataManager.DeviceConfigManager.Data.HudButtonTerrainDrawPosition;
	}
}
