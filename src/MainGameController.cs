/*
 * Game-wide controller that holds the resource counts, the barricade list and the active key
 * combo, and is driven by the state governor. In the running state it reads keys: E and R cycle
 * through the resource and build channels, the arrow keys move the barricade selection, and any
 * other key press advances the active combo. A completed combo either adds resources or builds the
 * selected barricade, and then restarts. Barricade, TidalWave and UIController call back into this
 * class for resource checks, spending and the values they display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class MainGameController : StateGovernor<MainGameController>, IStateGovernor
{
	#region Variables
	private static MainGameController _instance;
	public int wood = 0;
	public int stone = 0;
	public int castorium = 0;
	public int population = 0;
	public int baseWoodGain = 1;
	public int baseStoneGain = 1;
	public int baseCastoriumGain = 1;
	public int resourceMultiplier = 1;
	public int selectedBarricade = 0;
	public int waveCount;
	public List<GameObject> barricades;
	public tk2dAnimatedSprite woodWorkers;
	public tk2dAnimatedSprite stoneWorkers;
	public tk2dAnimatedSprite castoriumWorkers;
	public UiStates activeUi;
	public ComboSystem[] uiCombos;
	public ComboSystem activeCombo;
	public float errorCooldown = .1f;
	/// <summary>
	/// Starts above errorCooldown so the first key press counts. A wrong key resets it to 0, which
	/// blocks combo input until errorCooldown seconds of running time have passed.
	/// </summary>
	private float errorCooldownTimer = 1f;
	#endregion
	#region Methods
	#region Generic
	/// <summary>
	/// Caches the first instance found in the scene. If none exists, it logs an error and returns
	/// null.
	/// </summary>
	public static MainGameController GetInstance()
	{
		if (_instance == null)
			_instance = (MainGameController)GameObject.FindObjectOfType(typeof(MainGameController));			
		if ( _instance == null )
			Debug.LogError("Object "+typeof( MainGameController )+" Could not be found on scene "
				+ UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );		
		
		return _instance;
	}
	
	void Start () {
		// Selects the combo for the starting activeUi before UIController first reads activeCombo.
		ChangeActiveCombo ();
		UIController.GetInstance (). UpdateSelectedUI ();
		UIController.GetInstance ().MoveBarricadeArrow (barricades [selectedBarricade].transform.position);
	}

	#endregion
	#region StateGovernor
	public override void OnCutsceneState(){
		// A time scale of 0 also freezes Time.deltaTime, so the error cooldown stops advancing.
		Time.timeScale = 0f;

	}
	public override void OnRunningState(){
		errorCooldownTimer += Time.deltaTime;
		Time.timeScale = 1f;
		RunUI ();
	}
	public override void OnPausedState(){
		Time.timeScale = 0f;
	}
	public override void OnMenuState(){

	}
	public override void OnEndState(){
		SceneManager.LoadScene("Game Over");
	}
	public override void OnWinState(){

	}
	#endregion
	/// <summary>
	/// Always removes the first barricade in the list and resets the selection to it.
	/// </summary>
	public void RemoveBarricade(){
		Destroy (barricades[0]);
		barricades.RemoveAt (0);
		selectedBarricade = 0;
		UIController.GetInstance ().MoveBarricadeArrow (barricades[0].transform.position);
	}
	#region UI
	private void RunUI(){
		if (Input.GetKeyDown(KeyCode.E)) {
			// activeUi also serves as the index into uiCombos, and moving past the last index
			// wraps back to UI_WOOD.
			int next = (int)activeUi + 1;
			if ((int)activeUi < uiCombos.Length - 1) {
				activeUi = (UiStates)next;	
			} else {
				activeUi = UiStates.UI_WOOD;
			}
			ChangeActiveCombo ();
			UIController.GetInstance ().UpdateSelectedUI ();
		}else if (Input.GetKeyDown(KeyCode.R)) {
			// R steps backward, and stepping back from index 0 wraps to UI_BARRICADES.
			int previous = (int)activeUi - 1;
			if ((int)activeUi <= uiCombos.Length - 1 && previous > -1) {
				activeUi = (UiStates)previous;	
			} else {
				activeUi = UiStates.UI_BARRICADES;
			}
			ChangeActiveCombo ();
			UIController.GetInstance ().UpdateSelectedUI ();
		} else {
			RunCombo ();
		}
		// The right arrow lowers the index and the left arrow raises it. Right from index 0 jumps
		// to the last barricade, and left from the last barricade wraps to 0.
		if (Input.GetKeyDown(KeyCode.RightArrow)) {
			int right = (selectedBarricade -1);
			if (right <= barricades.Count-1 && right > -1) {
				selectedBarricade = right;
			}else {
				selectedBarricade = barricades.Count-1;
			}
				
			UIController.GetInstance ().MoveBarricadeArrow (barricades[selectedBarricade].transform.position);
		} else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			int left = (selectedBarricade +1);
			if (left <= barricades.Count-1) {
				selectedBarricade = left;
			}else {
				selectedBarricade = 0;
			}
			UIController.GetInstance ().MoveBarricadeArrow (barricades[selectedBarricade].transform.position);
		}
	}
	private void RunCombo()
	{
		// Only new key presses count, and only after the error cooldown has passed. A correct key
		// tints its letter green and advances the combo, while any other key tints the current
		// letter red.
		if (Input.anyKeyDown && errorCooldownTimer > errorCooldown) {
			if (Input.GetKeyDown (activeCombo.keyboardStrokes[activeCombo.position]) && activeCombo.position < activeCombo.keyboardStrokes.Length) {
				UIController.GetInstance ().TintActionText (activeCombo.position, true);
				activeCombo.position++;
				if (activeCombo.keyboardStrokes.Length == activeCombo.position) {
					activeCombo.complete = true;
				}
				ExecuteComboAction ();
			} else {
				UIController.GetInstance ().TintActionText (activeCombo.position, false);
				errorCooldownTimer = 0;
			}
		}
	}
	/// <summary>
	/// The individual channel cases do nothing; only combo completion has an effect here.
	/// </summary>
	private void ExecuteComboAction(){
		switch (activeCombo.state) {
		case UiStates.UI_WOOD:
			break;
		case UiStates.UI_STONE:
			break;
		case UiStates.UI_CASTORIUM:
			break;
		case UiStates.UI_BARRICADES:
			break;
		}
		if (activeCombo.complete) {
			AddResource ();
			ResetCombo ();
		}
	}
	private void AddResource(){
		switch (activeCombo.state) {
		case UiStates.UI_WOOD:
			wood += (baseWoodGain * resourceMultiplier);
			break;
		case UiStates.UI_STONE:
			stone += (baseStoneGain * resourceMultiplier);
			break;
		case UiStates.UI_CASTORIUM:
			castorium += (baseCastoriumGain * resourceMultiplier);
			break;
		case UiStates.UI_BARRICADES:
			// BuildBarricade performs its own resource check and spending, so here a completed
			// combo may end up changing nothing.
			barricades [selectedBarricade].GetComponent<Barricade> ().BuildBarricade ();
			break;
		}
	}
	/// <summary>
	/// Switching channels restarts the new combo from its first key and shows static for 0.3 s
	/// before the channel's pip appears.
	/// </summary>
	private void ChangeActiveCombo(){
		activeCombo = uiCombos [(int)activeUi];
		activeCombo.position = 0;
		activeCombo.complete = false;
		UIController.GetInstance().ChangeChannels (activeUi, 0.3f);
	}
	private void ResetCombo(){
		activeCombo.position = 0;
		activeCombo.complete = false;
		UIController.GetInstance ().ResetComboAction ();
	}
	
	/// <summary>
	/// Callers check this before calling SpendResources, which subtracts the costs directly.
	/// </summary>
	public bool HasResources(int woodCost, int stoneCost, int castoriumCost){
		var result = (woodCost <= wood) && (stoneCost <= stone) && (castoriumCost <= castorium);
		if (result == false) {
			UIController.GetInstance ().AlertResources ();
		}
		return result;
	}
	public void SpendResources(int woodCost, int stoneCost, int castoriumCost){
			wood -= woodCost;
			stone -= stoneCost;
			castorium -= castoriumCost;
	}

	#endregion
	#endregion
}
