/*
 * Shows and toggles the inventory pin. A click raises a ToggleInventoryPinEvent through
 * SiEventManager, and this component's handler for that same event recolours the sprites, sets
 * isPinned and writes it to the profile, so its state changes only through the event. When the
 * level start reaches its POST phase, the saved state is replayed once without a click and the
 * level-start subscription is dropped.
 */
using UnityEngine;

public class ButtonPin : MonoBehaviour
{
	public tk2dSprite pinSprite;

	public tk2dSprite backgroundSprite;

	public Color activePinColor = new Color(1f, 1f, 1f, 1f);

	public Color inactivePinColor = new Color(0f, 89f / 255f, 1f, 1f);

	public bool initialPinState = true;

	private bool isPinned = true;

	public void Awake()
	{
		Singleton.SceneManager.OnLevelStart += new SceneManager.LevelStateCallback(this.OnLevelStart);
		Vector3 localPosition = base.transform.localPosition;
		// Places the button left of its parent's origin by half the configured spacing; a spacing
		// of 40 gives x = -20.
		localPosition.x = -Singleton.DataManager.DeviceConfigManager.Data.InventoryHelpAndPinSpacing / 2f;
		Usefull.SetLocalPosition(base.transform, localPosition);
		base.transform.localScale = Singleton.DataManager.DeviceConfigManager.Data.InventoryHelpAndPinScale;
	}

	public void Start()
	{
		// Stored inverted because the level-start replay toggles it once: a marked profile gives
		// false here, the replay raises PIN_ON_NO_SOUND, and the handler sets isPinned true and
		// saves true.
		this.isPinned = !Singleton.DataManager.ProfileManager.Viewer.IsInventoryPinMarked();
		GUIWidgetInput.Get(base.gameObject).onClick += new GUIManager.VoidDelegate(this.OnPinClicked);
		Singleton.SiEventManager.RegisterEventHandler(new SiEventManager.SiEventHandler<GameUI.ToggleInventoryPinEvent>(this.OnPinToggled));
	}

	public void OnDestroy()
	{
		if (Singleton.IsValid)
		{
			Singleton.SceneManager.OnLevelStart -= new SceneManager.LevelStateCallback(this.OnLevelStart);
			Singleton.SiEventManager.UnregisterEventHandler(new SiEventManager.SiEventHandler<GameUI.ToggleInventoryPinEvent>(this.OnPinToggled));
		}
	}

	private void OnLevelStart(SceneManager.LevelStatePhase phase)
	{
		if (phase == SceneManager.LevelStatePhase.POST)
		{
			// Replays once; unsubscribing here stops later level starts from toggling the pin
			// again.
			this.OnPinClickedInternal(base.gameObject, false);
			Singleton.SceneManager.OnLevelStart -= new SceneManager.LevelStateCallback(this.OnLevelStart);
		}
	}

	private void OnPinClicked(GameObject go)
	{
		this.OnPinClickedInternal(go, true);
	}

	/// <summary>
	/// Clicks pass true and raise PIN_OFF or PIN_ON; the level-start replay passes false and raises
	/// the _NO_SOUND variants.
	/// </summary>
	private void OnPinClickedInternal(GameObject go, bool noSound)
	{
		if (this.isPinned)
		{
			if (noSound)
			{
				Singleton.SiEventManager.RaiseSiEvent(GameUI.ToggleInventoryPinEvent.PIN_OFF);
			}
			else
			{
				Singleton.SiEventManager.RaiseSiEvent(GameUI.ToggleInventoryPinEvent.PIN_OFF_NO_SOUND);
			}
		}
		else if (noSound)
		{
			Singleton.SiEventManager.RaiseSiEvent(GameUI.ToggleInventoryPinEvent.PIN_ON);
		}
		else
		{
			Singleton.SiEventManager.RaiseSiEvent(GameUI.ToggleInventoryPinEvent.PIN_ON_NO_SOUND);
		}
	}

	private void OnPinToggled(GameUI.ToggleInventoryPinEvent evt)
	{
		switch (evt)
		{
		case GameUI.ToggleInventoryPinEvent.PIN_ON:
		case GameUI.ToggleInventoryPinEvent.PIN_ON_NO_SOUND:
			// Pinned swaps the two colours, so the pin takes inactivePinColor and the background
			// takes activePinColor.
			this.pinSprite.color = this.inactivePinColor;
			this.backgroundSprite.color = this.activePinColor;
			this.isPinned = true;
			break;
		case GameUI.ToggleInventoryPinEvent.PIN_OFF:
		case GameUI.ToggleInventoryPinEvent.PIN_OFF_NO_SOUND:
			this.pinSprite.color = this.activePinColor;
			this.backgroundSprite.color = this.inactivePinColor;
			this.isPinned = false;
			break;
		}
		// Runs for every toggle event this handler receives, whoever raised it, so the saved
		// profile value follows isPinned.
		Singleton.DataManager.ProfileManager.Writer.SetInventoryPin(this.isPinned);
	}
}
