namespace MathUtils
{
	/// <summary>
	/// Easing curves over a progress from 0 to 1.
	/// </summary>
	public static class Progress
	{
		/// <summary>Clamped to 0..1; an undefined progress (0/0) counts as done.</summary>
		public static float Linear(float progress)
		{
			if (float.IsNaN(progress))
			{
				return 1f;
			}
			return progress < 0f ? 0f : progress > 1f ? 1f : progress;
		}
	}
}
