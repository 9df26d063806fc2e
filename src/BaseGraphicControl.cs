using System.Collections;
using UnityEngine;

/// <summary>
/// A graphic of the on-screen controls: it fades its sprites in and out. A control that drives the
/// character (an InputControl.IBaseInput) is handed the character's controller and activated
/// whenever the character changes, and deactivated when the character is gone.
/// </summary>
public class BaseGraphicControl : MonoBehaviour
{
	private Coroutine _fade;
	private bool _hasReceiver;

	protected virtual void Start()
	{
		if (this is InputControl.IBaseInput)
		{
			Singleton.PlayerManger.OnCharacterChange += OnCharacterChange;
			// The subclass finishes its own Start first.
			StartCoroutine(HandOverCurrentCharacter());
		}
	}

	protected virtual void OnDestroy()
	{
		if (this is InputControl.IBaseInput && Singleton.IsValid)
		{
			Singleton.PlayerManger.OnCharacterChange -= OnCharacterChange;
		}
	}

	private IEnumerator HandOverCurrentCharacter()
	{
		yield return null;
		if (Singleton.PlayerManger.CurrentCharacter != null)
		{
			OnCharacterChange(Singleton.PlayerManger.CurrentCharacter);
		}
	}

	private void OnCharacterChange(GameObject character)
	{
		var input = (InputControl.IBaseInput)this;
		PlatformerControllerPhysics controller = character != null ? character.GetComponent<PlatformerControllerPhysics>() : null;
		if (controller != null)
		{
			input.SetControlledObjectReference(controller);
			input.Activate(0f);
			_hasReceiver = true;
		}
		else if (_hasReceiver)
		{
			input.Deactivate(0f);
		}
	}

	public void Show(float time)
	{
		Fade(1f, time);
	}

	public void Hide(float time)
	{
		Fade(0f, time);
	}

	public void SetTK2DScaleMultiplier(float x, float y)
	{
		GetComponent<tk2dBaseSprite>().scale = new Vector3(x, y, 1f);
	}

	private void Fade(float alpha, float time)
	{
		if (_fade != null)
		{
			StopCoroutine(_fade);
		}
		_fade = StartCoroutine(FadeTo(alpha, time));
	}

	private IEnumerator FadeTo(float alpha, float time)
	{
		tk2dBaseSprite[] sprites = GetComponentsInChildren<tk2dBaseSprite>();
		float start = sprites.Length > 0 ? sprites[0].color.a : alpha;
		for (float t = 0f; t < time; t += Singleton.TimeMachine.deltaTimeReal)
		{
			SetAlpha(sprites, Mathf.Lerp(start, alpha, t / time));
			yield return null;
		}
		SetAlpha(sprites, alpha);
	}

	private static void SetAlpha(tk2dBaseSprite[] sprites, float alpha)
	{
		foreach (tk2dBaseSprite sprite in sprites)
		{
			Color c = sprite.color;
			c.a = alpha;
			sprite.color = c;
		}
	}
}
