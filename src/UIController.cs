/*
 * Draws the HUD from MainGameController's data: resource and wave counts every frame, one letter
 * object per key of the active combo, an outline over the selected channel, the barricade arrow
 * and the channel pips. The controller drives it through TintActionText, ResetComboAction,
 * UpdateSelectedUI, MoveBarricadeArrow, ChangeChannels and AlertResources. Letters are rebuilt
 * lazily: emptying letterArray makes the next Update spawn a fresh row for the current combo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIController : Singleton<UIController> {
	public tk2dTextMesh woodUIText;
	public tk2dTextMesh stoneUIText;
	public tk2dTextMesh castoriumUIText;
	public tk2dTextMesh buildUiText;
	public tk2dTextMesh waveCountText;
	public tk2dSprite outline;
	public tk2dTextMesh AlertText;
	public GameObject arrow;
	public tk2dSpriteAnimator pipStatic;
	public tk2dSpriteAnimator pipWood;
	public tk2dSpriteAnimator pipStone;
	public tk2dSpriteAnimator pipCastorium;
	public tk2dSpriteAnimator pipBuilding;
	public GameObject comboPos;
	public GameObject comboLetterPrefab;
	public List<GameObject> letterArray = new List<GameObject>();
	/// <summary>
	/// Handle to the pending StaticShow coroutine, kept so that ChangeChannels can stop it.
	/// </summary>
	private IEnumerator channelShow;
	
	// Update is called once per frame
	void Update () {
		UpdateUITexts ();
		UpdateComboStatus ();
	}
	private void UpdateComboStatus(){
		// Rebuilds the row only when there are fewer letters than keys, which happens right after
		// ResetComboAction empties the list. Each letter is placed 0.7 units to the right of the
		// previous one, so the third letter sits at x + 1.4.
		if (letterArray.Count < MainGameController.GetInstance ().activeCombo.keyboardStrokes.Length) {
			
			foreach (var key in MainGameController.GetInstance().activeCombo.keyboardStrokes) {
				var letterGo = Instantiate (comboLetterPrefab);
				letterGo.transform.parent = comboPos.transform;
				letterGo.transform.position = new Vector3 (comboPos.transform.position.x + 0.7f * letterArray.Count, comboPos.transform.position.y + 0.1f, 0);
				var letterText = letterGo.GetComponent<tk2dTextMesh> ();
				letterText.text = key.ToUpper();
				letterText.color = Color.white;
				letterArray.Add (letterGo);
			}
			
		}
	}
	/// <summary>
	/// position is the combo key index, which matches letterArray order because the letters are
	/// added in key order.
	/// </summary>
	public void TintActionText(int position, bool isCorrect){
		var letter = letterArray [position].GetComponent<tk2dTextMesh>();
		if (isCorrect) {
			letter.color = Color.green;
		} else {
			letter.color = Color.red;
		}
		
	}
	private void UpdateUITexts() {
		woodUIText.text = "x" + MainGameController.GetInstance ().wood;
		stoneUIText.text = "x" + MainGameController.GetInstance ().stone;
		castoriumUIText.text = "x" + MainGameController.GetInstance ().castorium;
		waveCountText.text = MainGameController.GetInstance ().waveCount.ToString ();
	}
	public void MoveBarricadeArrow(Vector3 pos){
		// The arrow hovers 7 units above the given barricade position.
		iTween.MoveTo (arrow, iTween.Hash ("time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "x", pos.x , "y", pos.y + 7));
	}
	/// <summary>
	/// Moves the outline to the selected channel's label, recolours it after 0.2 s, then clears the
	/// letters so the new combo's keys are drawn on the next frame.
	/// </summary>
	public void UpdateSelectedUI() {
		switch (MainGameController.GetInstance ().activeUi) {
		case UiStates.UI_WOOD:
			iTween.MoveTo (outline.gameObject, iTween.Hash ("time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "x", woodUIText.transform.parent.transform.position.x - 0.6));
			StartCoroutine (ChangeOutlineColor (woodUIText.color, 0.2f));
			break;
		case UiStates.UI_STONE:
			iTween.MoveTo (outline.gameObject, iTween.Hash ("time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "x", stoneUIText.transform.parent.transform.position.x - 0.6));
			StartCoroutine (ChangeOutlineColor (stoneUIText.color, 0.2f));
			break;
		case UiStates.UI_CASTORIUM:
			iTween.MoveTo (outline.gameObject, iTween.Hash ("time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "x", castoriumUIText.transform.parent.transform.position.x - 0.6));
			StartCoroutine (ChangeOutlineColor (castoriumUIText.color, 0.2f));
			break;
		case UiStates.UI_BARRICADES:
			iTween.MoveTo (outline.gameObject, iTween.Hash ("time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "x", buildUiText.transform.parent.transform.position.x - 0.55f));
			StartCoroutine (ChangeOutlineColor (buildUiText.color, 0.2f));
			break;
		}
		ResetComboAction ();
	}
	/// <summary>
	/// Assigns a new list rather than clearing the old one; the letter objects themselves are
	/// removed by Destroy at the end of the frame.
	/// </summary>
	public void ResetComboAction(){
		foreach(var item in letterArray){
			Destroy (item);
		}
		letterArray = new List<GameObject>();
	}
	/// <summary>
	/// Shows the alert, shakes it and hides it after one second. Each repeated alert starts its own
	/// hide timer.
	/// </summary>
	public void AlertResources(){
		AlertText.gameObject.SetActive (true);
		iTween.PunchPosition (AlertText.gameObject, new Vector3 (2, 1, 0), 0.5f);
		StartCoroutine(HideGo (AlertText.gameObject, 1f));
	}
	/// <summary>
	/// Turns off all channel pips and shows static until StaticShow turns on the pip for the given
	/// state after delayTime.
	/// </summary>
	public void ChangeChannels(UiStates state, float delayTime){
		pipWood.gameObject.SetActive (false);
		pipCastorium.gameObject.SetActive (false);
		pipStone.gameObject.SetActive (false);
		pipBuilding.gameObject.SetActive (false);
		pipStatic.gameObject.SetActive (true);
		// Stops only the pending channel show, so rapid switching shows only the last channel.
		StopCoroutine (channelShow);
		StartCoroutine (channelShow = StaticShow (state, delayTime));
	}
	IEnumerator StaticShow(UiStates state, float delayTime){
		// WaitForSeconds uses scaled time, so this delay and the ones below stall while the time
		// scale is 0.
		yield return new WaitForSeconds(delayTime);
		{
			switch (state) {
			case UiStates.UI_WOOD:
				pipWood.gameObject.SetActive (true);
				break;
			case UiStates.UI_STONE:
				pipStone.gameObject.SetActive (true);
				break;
			case UiStates.UI_CASTORIUM:
				pipCastorium.gameObject.SetActive (true);
				break;
			case UiStates.UI_BARRICADES:
				pipBuilding.gameObject.SetActive (true);
				break;
			}
		}
	}
	IEnumerator ChangeOutlineColor(Color c, float delayTime){
		yield return new WaitForSeconds(delayTime);
		{
			outline.color = c;
		}
	}
	IEnumerator HideGo(GameObject go, float delayTime){
		yield return new WaitForSeconds(delayTime);
		{
			go.SetActive (false);
		}
	}
}
