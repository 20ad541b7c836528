/// <summary>
/// The hooks a StateGovernor calls, one per GameStates value.
/// </summary>
public interface IStateGovernor {
	void OnMenuState();
	void OnRunningState();
	void OnPausedState();
	void OnCutsceneState();
	void OnEndState();
	void OnWinState();
}
