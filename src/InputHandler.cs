using UnityEngine;

/// <summary>
/// Turns the device's touches into selections and tap gestures each frame, unless input is
/// disabled.
/// </summary>
public class InputHandler
{
	private bool _enabled = true;

	public Gestures.Tap.TapGesture TapGesture { get; private set; }
	public LayerSelectorManager Selector { get; private set; }

	public InputHandler()
	{
		TapGesture = new Gestures.Tap.TapGesture();
		Selector = new LayerSelectorManager();
	}

	public void DisableInput()
	{
		_enabled = false;
	}

	public void EnableInput()
	{
		_enabled = true;
	}

	public void Update()
	{
		if (!_enabled)
		{
			return;
		}
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began)
			{
				Selector.OnTouchBegan(touch);
			}
			TapGesture.Process(touch);
			GUIWidgetInput.Dispatch(touch);
		}
	}
}
