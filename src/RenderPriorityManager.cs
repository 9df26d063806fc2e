/// <summary>
/// The render layers: a layer further front is drawn over the ones behind it.
/// </summary>
public static class RenderPriorityManager
{
	public static class Layer
	{
		public enum LayerID
		{
			Background,
			Default,
			Foreground,
			Foremost
		}

		/// <summary>The depth (z) of a layer; the camera looks toward +z, so front is lower.</summary>
		public static float Depth(LayerID layer)
		{
			return -10f * (int)layer;
		}
	}
}
