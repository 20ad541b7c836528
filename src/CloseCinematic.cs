using UnityEngine;

public class CloseCinematic : MonoBehaviour {
	public GameObject pip;
	public float waitTime = 0;
	private float timer = 0;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Unscaled time so the timer advances while timeScale is 0 during cutscenes.
		timer += Time.unscaledDeltaTime;
		if (timer > waitTime) { 
			// Resumes play, hides this object and shows pip; the timer reset lets it run again if
			// re-enabled.
			MainGameController.GetInstance ().ChangeMonoState (GameStates.RUNNING);
			this.gameObject.SetActive (false);
			pip.SetActive (true);
			timer = 0;
		}
	}
}
