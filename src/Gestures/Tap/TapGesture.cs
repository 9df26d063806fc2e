using System.Collections.Generic;
using UnityEngine;

namespace Gestures.Tap
{
	public enum TapState
	{
		TAP_BEGAN,
		TAP_STILL,
		TAP_UP
	}

	public struct TapDescription
	{
		public TapState tapState;
		public int tapId;
	}

	public delegate void TapGestureHandler(ref TapDescription tapDescription);

	/// <summary>
	/// Taps from the device's touches: the continuous gesture reports every frame of a touch (began,
	/// still, up), the plain tap gesture a touch that ends.
	/// </summary>
	public class TapGesture
	{
		private readonly Dictionary<int, Vector3> _positions = new Dictionary<int, Vector3>();

		public event TapGestureHandler OnContinuousTapGesture;
		public event TapGestureHandler OnTapGesture;

		/// <summary>The touch's position on the screen, in pixels.</summary>
		public Vector3 GetTapPosition(int tapId)
		{
			Vector3 position;
			_positions.TryGetValue(tapId, out position);
			return position;
		}

		public void Process(Touch touch)
		{
			_positions[touch.fingerId] = touch.position;
			var tap = new TapDescription { tapId = touch.fingerId };
			switch (touch.phase)
			{
			case TouchPhase.Began:
				tap.tapState = TapState.TAP_BEGAN;
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				tap.tapState = TapState.TAP_UP;
				break;
			default:
				tap.tapState = TapState.TAP_STILL;
				break;
			}
			if (OnContinuousTapGesture != null)
			{
				OnContinuousTapGesture(ref tap);
			}
			if (tap.tapState == TapState.TAP_UP && OnTapGesture != null)
			{
				OnTapGesture(ref tap);
			}
		}
	}
}
