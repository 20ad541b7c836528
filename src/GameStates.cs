/// <summary>
/// States of the game; StateGovernor calls the hook of the current one each frame.
/// </summary>
public enum GameStates {
	MENU,
	RUNNING,
	PAUSED,
	CUTSCENE,
	END,
	WIN
}
