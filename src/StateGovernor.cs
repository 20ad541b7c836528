using UnityEngine;

/// <summary>
/// Holds the game state and calls the hook of the current state each frame.
/// </summary>
public abstract class StateGovernor<T> : MonoBehaviour where T : MonoBehaviour {
	public GameStates currentState = GameStates.RUNNING;

	public void ChangeMonoState(GameStates newState){
		currentState = newState;
	}
	public abstract void OnMenuState();
	public abstract void OnRunningState();
	public abstract void OnPausedState();
	public abstract void OnCutsceneState();
	public abstract void OnEndState();
	public abstract void OnWinState();

	// Update is called once per frame
	void Update () {
		switch (currentState) {
		case GameStates.MENU:
			OnMenuState ();
			break;
		case GameStates.RUNNING:
			OnRunningState ();
			break;
		case GameStates.PAUSED:
			OnPausedState ();
			break;
		case GameStates.CUTSCENE:
			OnCutsceneState ();
			break;
		case GameStates.END:
			OnEndState ();
			break;
		case GameStates.WIN:
			OnWinState ();
			break;
		}
	}
}
