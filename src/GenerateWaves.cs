using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>Generates the game's wave.</summary>
public class GenerateWaves : MonoBehaviour {

	public Vector2 minMaxWaitTime;
	public GameObject wavePrefab;
	public Vector3[] waveStages;
	public Vector3 startMarker;
	public Vector3 endMarker;
	public GameObject audioWaterRise;

	/// <summary>The offset from this object's position at which waves are spawned.</summary>
	public float waveMarginx = 5.0f;
	public float waveMarginy = 5.0f;
	
	/// <summary>The speed to which the wave changes stages.</summary>
	public float transitionSpeed = 2.5f;
	
	private float currentWaitTime;
	private MainGameController mainController;
	private bool isPlaying = false;
	public int waveState = 0;
	private bool changingState = false;
	
	private float startTime;
	private float journeyLength;
	
	/// <summary>The running wave chain, kept so that it can be stopped.</summary>
	private IEnumerator waveChain;
	
	/// <summary>Coroutine that generates a new wave when called.</summary>
	private IEnumerator CreateWave () {
		yield return new WaitForSeconds (currentWaitTime);
		// The next delay is rolled after the wait, so the first delay is the one rolled in Start.
		currentWaitTime = Random.Range (minMaxWaitTime.x, minMaxWaitTime.y);
		GameObject waveObj = Instantiate (wavePrefab, new Vector3 (this.gameObject.transform.position.x + waveMarginx, this.gameObject.transform.position.y + waveMarginy, 0.0f), Quaternion.identity);
		waveObj.transform.SetParent (this.gameObject.transform);
		
		// The chain only continues in RUNNING; Update starts a new chain when the state returns to
		// RUNNING.
		if (mainController.currentState == GameStates.RUNNING) {
			StartCoroutine(waveChain = CreateWave());
		}
	}
	
	/// <summary>Coroutine that generates the given number of waves.</summary>
	public IEnumerator WaveEvent (int numberOfWaves) {
		StopCoroutine (waveChain);
		// Each wave is followed by 0.5 s, so three waves take 5 + 1.5 s before the regular chain
		// resumes.
		yield return new WaitForSeconds (5.0f);
		
		for (int i = 0; i < numberOfWaves; i++) {
			GameObject waveObj = Instantiate (wavePrefab, new Vector3 (this.gameObject.transform.position.x + waveMarginx, this.gameObject.transform.position.y + waveMarginy, 0.0f), Quaternion.identity);
			waveObj.transform.SetParent (this.gameObject.transform);
			yield return new WaitForSeconds (0.5f);
		}
		
		// A chain that Update started after the cutscene is replaced, so one chain runs.
		StopCoroutine (waveChain);
		StartCoroutine (waveChain = CreateWave ());
	}
	
	/// <summary>Called once per frame.</summary>
	void Update () {
		if (mainController.currentState == GameStates.RUNNING) {
			// isPlaying keeps Update to one chain per stretch of RUNNING state.
			if (!isPlaying) {
				isPlaying = true;
				StartCoroutine(waveChain = CreateWave());
			}
		} else {
			isPlaying = false;
			// A chain waiting out a pause is stopped, so that the new one is the only one.
			StopCoroutine(waveChain);
		}
		
		if (changingState) {
			// Movement runs at transitionSpeed units per second: a 5-unit stage gap at 2.5 takes 2
			// seconds.
			float distCovered = (Time.time - startTime) * transitionSpeed;
			float fracJourney = distCovered / journeyLength;
			transform.position = Vector3.Lerp (startMarker, endMarker, fracJourney);
			
			// Lerp clamps past 1, so the position settles exactly on endMarker.
			if (fracJourney >= 1.0f) {
				changingState = false;
			}
		}
	}
	
	/// <summary>Called when the game starts.</summary>
	void Start () {
		// Stage 0 is the starting water level.
		this.transform.position = waveStages [0];
		mainController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<MainGameController> ();
		currentWaitTime = Random.Range (minMaxWaitTime.x, minMaxWaitTime.y);
	}
	
	/// <summary>Changes the wave to the next stage.</summary>
	public void changeWaveState () {
		// Reaching the third stage requests END, yet the stage still advances, so waveStages needs
		// at least four entries.
		if (waveState == 2) {
			MainGameController.GetInstance ().ChangeMonoState (GameStates.END);
		}

		waveState++;
		// Each stage rise removes one barricade.
		mainController.RemoveBarricade ();
		startTime = Time.time;
		startMarker = transform.position;
		endMarker = waveStages [waveState];
		journeyLength = Vector3.Distance (transform.position, waveStages [waveState]);
		changingState = true;
		Instantiate (audioWaterRise, this.transform.position, Quaternion.identity);
	}
}
