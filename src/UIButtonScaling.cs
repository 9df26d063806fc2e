using UnityEngine;

/// <summary>
/// A button's scale animation, played on each click: the scale goes to targetScale and back over
/// duration seconds, with a call at the half-way point.
/// </summary>
public class UIButtonScaling : MonoBehaviour
{
	public delegate void ScalingCompleteDelegate(float duration);

	public event ScalingCompleteDelegate OnHalfScalingComplete;

	public Vector3 targetScale = Vector3.one;
	public float duration = 0.2f;

	private Vector3 _baseScale;
	private float _time = -1f;
	private bool _halfReported;

	private void Start()
	{
		_baseScale = transform.localScale;
		GUIWidgetInput.Get(gameObject).onClick += go => StartAnimation();
	}

	public void StartAnimation()
	{
		_time = 0f;
		_halfReported = false;
	}

	private void Update()
	{
		if (_time < 0f)
		{
			return;
		}
		_time += Singleton.TimeMachine.deltaTimeReal;
		float half = duration * 0.5f;
		if (_time >= half && !_halfReported)
		{
			_halfReported = true;
			if (OnHalfScalingComplete != null)
			{
				OnHalfScalingComplete(duration);
			}
		}
		float progress = _time >= duration ? 0f : _time < half ? _time / half : (duration - _time) / half;
		transform.localScale = _baseScale + (targetScale - _baseScale) * progress;
		if (_time >= duration)
		{
			_time = -1f;
		}
	}
}
