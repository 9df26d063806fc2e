namespace MathUtils
{
	/// <summary>
	/// Moves a value toward a target so that it arrives when the time left runs out, in real time.
	/// </summary>
	public static class Interpolation
	{
		public struct ValueChange
		{
			public float _value;
			public float _timeLeft;
		}

		public static ValueChange InterpolateInRealTime(float current, float target, float timeLeft)
		{
			float deltaTime = Singleton.TimeMachine.deltaTimeReal;
			ValueChange change;
			if (timeLeft <= deltaTime)
			{
				change._value = target;
				change._timeLeft = 0f;
			}
			else
			{
				change._value = current + (target - current) * deltaTime / timeLeft;
				change._timeLeft = timeLeft - deltaTime;
			}
			return change;
		}
	}
}
