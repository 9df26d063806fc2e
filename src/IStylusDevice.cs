/// <summary>
/// Declares a stylus source that is initialized, updated, polled for pending events and read for
/// its state.
/// </summary>
public interface IStylusDevice
{
	void Initialize();
	bool HasPendingEvent();
	StylusState GetStylusState();
	void Update();
}
