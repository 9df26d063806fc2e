/// <summary>
/// The on-screen controls.
/// </summary>
public static class InputControl
{
	/// <summary>
	/// A control that drives the controlled object while active.
	/// </summary>
	public interface IBaseInput
	{
		void Activate(float time);
		void Deactivate(float time);
		void SetControlledObjectReference(IControlReceiver receiver);
	}
}
