/// <summary>
/// Resource channels, in the order of MainGameController.uiCombos.
/// </summary>
public enum UiStates {
	UI_WOOD,
	UI_STONE,
	UI_CASTORIUM,
	UI_BARRICADES
}
