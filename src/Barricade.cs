/*
 * Upgradeable barricade that spends the controller's wood, stone and castorium to rise from level
 * 0 up to level 4, and that loses levels when damaged. Each frame it shows what the next upgrade
 * costs, hides the sprite once a built barricade falls to level 0, and fades out the level-up
 * label. BuildBarricade is the entry point for the build combo, and DamageBarricade is called by
 * incoming waves.
 */
using UnityEngine;

public class Barricade : MonoBehaviour {
	public int barricadeLevel;
	public int baseResourceMultiplier = 1;
	public int baseWoodCost = 2;
	public int baseStoneCost = 2;
	public int baseCastoriumCost = 3;
	public int baseAmountOfWork = 3;
	public float workCooldown = 0.2f;
	public int barricadePosition;
	public bool canBeDestroyed;
	public bool isDestroyed;
	//needed gameobject
	public GameObject barricadeGo;
	public tk2dSprite barricadeSprite;
	public GameObject resources;
	public GameObject icons;
	//textos
	public tk2dTextMesh textWood;
	public tk2dTextMesh textStone;
	public tk2dTextMesh textCastorium;
	public GameObject lvlUp;


	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		// canBeDestroyed is set only by a build from level 0, so this handling runs once per
		// build.
		if (barricadeLevel <= 0 && canBeDestroyed == true) {
			isDestroyed = true;
			canBeDestroyed = false;
			barricadeSprite.gameObject.SetActive (false);
		}
		if (barricadeLevel <= 3) {
		// The next level costs the base cost times (level + 1); at level 2 with default values,
		// wood shows 2 * 3 = "6x".
		textWood.text = (baseWoodCost * (barricadeLevel + 1)).ToString () + "x";
		textStone.text = (baseStoneCost * (barricadeLevel + 1)).ToString () + "x";
		textCastorium.text = (baseCastoriumCost * (barricadeLevel + 1)).ToString () + "x";
		}else if (barricadeLevel == 4) {
			textWood.text = "MAX";
			textStone.text = "MAX";
			textCastorium.text = "MAX";
		}
		//restante
		if (lvlUp.activeSelf == true) {
			var lvlUpText = lvlUp.GetComponent<tk2dTextMesh> ();
			var color = lvlUpText.color;
			color.a = Mathf.Lerp (color.a, 0, 1 * Time.deltaTime);
			lvlUpText.color = color;
			if (lvlUpText.color.a == 0) {
				lvlUp.SetActive (false);
			}
		}
	}
	public void BuildBarricade(){
		Debug.Log ("Building Barricade: " + MainGameController.GetInstance ().HasResources (baseWoodCost,baseStoneCost,baseCastoriumCost));
		// A build from level 0 costs only the base amounts. HasResources also triggers the UI
		// alert when resources are short.
		if (barricadeLevel == 0 && MainGameController.GetInstance().HasResources (baseWoodCost,baseStoneCost,baseCastoriumCost)) {
			barricadeSprite.gameObject.SetActive (true);
			barricadeLevel = 1;
			canBeDestroyed = true;
			MainGameController.GetInstance().SpendResources (baseWoodCost, baseStoneCost, baseCastoriumCost);
			resources.SetActive (true);
			ShowLvlUp ();
		} else if (MainGameController.GetInstance().HasResources ((baseWoodCost * (barricadeLevel + 1)), (baseStoneCost * (barricadeLevel + 1)), (baseCastoriumCost * (barricadeLevel + 1))) && barricadeLevel <= 3) {
			MainGameController.GetInstance().SpendResources ((baseWoodCost * (barricadeLevel + 1)), (baseStoneCost * (barricadeLevel + 1)), (baseCastoriumCost * (barricadeLevel + 1)));
			barricadeLevel = barricadeLevel + 1;
			barricadeSprite.SetSprite ("BARRICADE_" + barricadeLevel);
			ShowLvlUp ();
		}
	}
		
	public void DamageBarricade(int dmg){
		// Level stops at 0 with large damage; sprite only changes while above 0.
		barricadeLevel = Mathf.Max (barricadeLevel - dmg, 0);
		if (barricadeLevel > 0) {
			barricadeSprite.SetSprite ("BARRICADE_" + barricadeLevel);
		}
	}
	/// <summary>
	/// Resets the label to the local origin at full alpha, then tweens it 2.5 units upward over 2
	/// seconds while Update fades its alpha.
	/// </summary>
	private void ShowLvlUp(){
		lvlUp.transform.localPosition = new Vector3 (0, 0, 0);
		var color = lvlUp.GetComponent<tk2dTextMesh> ().color;
		lvlUp.GetComponent<tk2dTextMesh> ().color = new Color (color.r, color.g, color.b, 1);
		lvlUp.SetActive (true);
		iTween.MoveTo (lvlUp, iTween.Hash ("time", 2f, "easetype", iTween.EaseType.easeOutQuad, "y", lvlUp.transform.localPosition.y + 2.5f));
	}
}
