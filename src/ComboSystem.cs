using System;

/// <summary>
/// One channel's key combo and how far it has been typed.
/// </summary>
[Serializable]
public class ComboSystem {
	public string[] keyboardStrokes;
	public int position;
	public bool complete;
	public UiStates state;
}
