/// <summary>
/// Tracks an integer state and its phase, counting frames and time in each, and reports them to
/// OnProcessStateAndPhase subscribers. Update, called by the owner each frame, advances the
/// counters by game or real delta according to the time mode, then raises the event. ChangeState
/// raises it twice, DEINIT for the old state and INIT for the new, resetting counters between.
/// StateAccomplished switches to DONE and restarts phase counters without raising it.
/// </summary>
public class StateMachine {
	/// <summary>
	/// Starts with an empty handler so invoking it needs no null check.
	/// </summary>
	public event ProcessStateAndPhaseHandler OnProcessStateAndPhase = (StatePhaseDesc s) => { };

	public delegate void ProcessStateAndPhaseHandler (StatePhaseDesc statePhaseDesc);

	StatePhaseDesc _stateAndPhase;

	public enum StateMachinePhase {
		INIT,
		PROGRESS,
		DONE,
		DEINIT
	}

	public struct StatePhaseDesc {
		public int state;
		public StateMachinePhase phase;
		public int framesInState;
		public float timeInState;
		public int framesInPhase;
		public float timeInPhase;
	}

	TimeMachine.TimeMode _timeMode;

	public StateMachine(int state = 0, StateMachinePhase phase = StateMachinePhase.PROGRESS) {
		_stateAndPhase.state = state;
		_stateAndPhase.phase = phase;
	}

	public void SetTimeMode(TimeMachine.TimeMode timeMode) {
		_timeMode = timeMode;
	}

	public void ClearOnProcessStateAndPhase() {
		OnProcessStateAndPhase = (StatePhaseDesc s) => { };
	}

	public void Update() {
		if (_timeMode == TimeMachine.TimeMode.USE_DELTA_TIME) {
			_stateAndPhase.timeInState += Singleton.TimeMachine.deltaTimeGame;
			_stateAndPhase.timeInPhase += Singleton.TimeMachine.deltaTimeGame;
			// Frames are counted only when game delta is positive, while time still accumulates
			// the delta.
			if (Singleton.TimeMachine.deltaTimeGame > 0.0f) {
				_stateAndPhase.framesInState++;
				_stateAndPhase.framesInPhase++;
			}
		} else {
			_stateAndPhase.timeInState += Singleton.TimeMachine.deltaTimeReal;
			_stateAndPhase.timeInPhase += Singleton.TimeMachine.deltaTimeReal;
			_stateAndPhase.framesInState++;
			_stateAndPhase.framesInPhase++;
		}

		ProcessStateAndPhase(_stateAndPhase);
	}

	void ProcessStateAndPhase(StatePhaseDesc statePhaseDesc) {
		OnProcessStateAndPhase(statePhaseDesc);
	}

	public void ChangeState(int newState) {
		// Requesting the current state does nothing: no events fire and the counters keep running.
		if (_stateAndPhase.state == newState) {
			return;
		}

		_stateAndPhase.phase = StateMachinePhase.DEINIT;
		ProcessStateAndPhase(_stateAndPhase);

		_stateAndPhase.timeInState = 0.0f;
		_stateAndPhase.framesInState = 0;
		_stateAndPhase.timeInPhase = 0.0f;
		_stateAndPhase.framesInPhase = 0;

		_stateAndPhase.state = newState;
		_stateAndPhase.phase = StateMachinePhase.INIT;
		ProcessStateAndPhase(_stateAndPhase);

		// A handler may change the phase during INIT, e.g. by calling StateAccomplished; only a
		// phase still at INIT becomes PROGRESS.
		if (_stateAndPhase.phase == StateMachinePhase.INIT) {
			_stateAndPhase.phase = StateMachinePhase.PROGRESS;
		}
	}

	public void StateAccomplished() {
		_stateAndPhase.timeInPhase = 0.0f;
		_stateAndPhase.framesInPhase = 0;
		_stateAndPhase.phase = StateMachinePhase.DONE;
	}

	public int GetCurrentState() {
		return _stateAndPhase.state;
	}

	public StateMachinePhase GetCurrentPhase() {
		return _stateAndPhase.phase;
	}
}
