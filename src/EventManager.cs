/*
 * Rolls for random events on a timer and applies the one that is picked. Start adds up the weights
 * in Events and starts the loop only if the sum is at most 100. CallStartEvent waits the initial
 * delay once. After that, CheckEvent runs every minTimeBetweenEvents and restarts itself each
 * time. A first roll of 70 or more leads to a second roll, which is matched against cumulative
 * weight ranges, and the matching index goes to CallEvent. CallEvent fills the cutscene text,
 * changes MainGameController resources or asks GenerateWaves for extra waves, sets the state to
 * CUTSCENE and shows the cutscene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>Manages the random resource reduction events.</summary>
public class EventManager : MonoBehaviour {

	/// <summary>The minimum wait time for the first event to come.</summary>
	public float minTimeToStartEvents;
	
	/// <summary>The minimum wait time between one event starting and other to come.</summary>
	public float minTimeBetweenEvents;

	/// <summary>The events, represented by their chance to be made.</summary>
	public List<float> Events = new List<float>();
	
	/// <summary>The total percentage of the events.</summary>
	private float totalPercentage = 0;
	
	/// <summary>The generated number of the event.</summary>
	public float randomNumber;
	
	/// <summary>Checked all events flag.</summary>
	private bool checkedAllEvents = false;
	
	/// <summary>The accumulated percentage of the events checked so far.</summary>
	private float percentageChecked = 0;
	
	/// <summary>Position index of the events.</summary>
	private int eventPosition = 0;
	
	/// <summary>The game's main controller reference.</summary>
	private MainGameController mainController;
	
	/// <summary>The waves's manager reference.</summary>
	private GenerateWaves wavesManager;
	
	/// <summary>The pip game object.</summary>
	public GameObject pip;
	
	/// <summary>The warning audio prefab.</summary>
	public GameObject warningAudio;
	
	/// <summary>The cutscene.</summary>
	public GameObject cutscene;
	
	/// <summary>The cutscene text's header.</summary>
	public Text textHeader;
	
	/// <summary>The cutscene text's news.</summary>
	public Text textNews;

	/// <summary>Call when the game starts.</summary>
	void Start () {
		mainController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<MainGameController> ();
		// GenerateWaves must be on this same GameObject, because events 1 to 3 start its WaveEvent
		// coroutine.
		wavesManager = gameObject.GetComponent<GenerateWaves> ();
		
		// The weights are percentages of the 0–99 roll. For example, weights 10, 20 and 30 sum to
		// 60, so the other 40 of the range picks no event.
		for (int i = 0; i < Events.Count; i++) {
			totalPercentage += Events[i];
		}
		
		// If the weights sum to more than 100, no coroutine starts and events never happen; the
		// only effect is the log line.
		if (totalPercentage <= 100.0f) {
			StartCoroutine (CallStartEvent ());
		} else {
			Debug.Log ("<color=red>Percentage exceeds 100%, it is </color>" + totalPercentage);
		}
	}
	
	/// <summary>Call once per frame.</summary>
	void Update () {
	
	}
	
	/// <summary>CallStartEvent coroutine.</summary>
	IEnumerator CallStartEvent () {
		// This delay comes only before the first check, because CheckEvent schedules every later
		// check itself.
		yield return new WaitForSeconds(minTimeToStartEvents);
		StartCoroutine(CheckEvent ());
	}

	/// <summary>CheckEvent corutine.</summary>
	IEnumerator CheckEvent () {
		yield return new WaitForSeconds(minTimeBetweenEvents);
		
		// The first roll decides whether any event happens at all. Only values from 70 to 99 pass,
		// which is roughly 29 of the 99 units of the range.
		randomNumber = Random.Range (0.0f, 99.0f);
		
		if (randomNumber >= 70.0f) {
			// A fresh second roll chooses which event happens. The loop state is reset so that
			// every pass scans from index 0.
			randomNumber = Random.Range (0.0f, 99.0f);
			checkedAllEvents = false;
			percentageChecked = 0.0f;
			eventPosition = 0;
			
			while (!checkedAllEvents) {
				// Each index covers the open interval from the sum of the earlier weights to that
				// sum plus its own weight. With weights 0, 5 and 10, index 1 covers (0,5) and
				// index 2 covers (5,15). A roll of 12 picks index 2, while a roll of 20 or exactly
				// 5 picks none.
				if (randomNumber < (percentageChecked + Events [eventPosition]) && randomNumber > percentageChecked) {
					Debug.Log ("Chamou o envento: " + eventPosition);
					CallEvent (eventPosition);
				}
				
				// The running sum grows even after a match. Because the intervals don't overlap,
				// at most one event fires per roll.
				percentageChecked = percentageChecked + Events [eventPosition];
				eventPosition++;
				
				if (eventPosition == Events.Count) {
					checkedAllEvents = true;
				}
			}
			
		} else {
			Debug.Log ("Nao teve evento");
		}
		
		// The coroutine starts a new copy of itself, so the checks repeat for as long as it keeps
		// running.
		StartCoroutine (CheckEvent ());
	}

	/// <summary>Shows the cutscene and applies the effect of the given event.</summary>
	private void CallEvent (int eventIndex) {
		// The pip object is hidden for every index, even one that lands on default.
		pip.SetActive (false);
		
		switch (eventIndex) {
			// Cases 1 to 3 ask for 2, 3 and 4 waves. WaveEvent stops the regular wave chain, waits
			// 5 seconds, spawns the waves half a second apart, and then restarts the chain. Only
			// these cases play the warning audio.
			case 1:
				textHeader.text = "GOD CASTURNO SIGHTED!";
				textNews.text = "Almighty God reportedly upset. Stirred waters expected.";
				StartCoroutine(wavesManager.WaveEvent (2));
				// While the state is not RUNNING, GenerateWaves.Update stops its regular wave
				// chain. It starts a new chain once the state returns to RUNNING.
				mainController.currentState = GameStates.CUTSCENE;
				Instantiate (warningAudio, transform.position, Quaternion.identity);
				cutscene.SetActive (true);
				break;
			
			case 2:
				textHeader.text = "GOD CASTURNO SIGHTED!";
				textNews.text = "God of Waters 'is pistol', witness reports. A small tsunami expected.";
				StartCoroutine(wavesManager.WaveEvent (3));
				mainController.currentState = GameStates.CUTSCENE;
				Instantiate (warningAudio, transform.position, Quaternion.identity);
				cutscene.SetActive (true);
				break;
			
			case 3:
				textHeader.text = "GOD CASTURNO SIGHTED!";
				textNews.text = "Divine entity reportedly 'turned on the Jiraiya'. Huge tsunami expected.";
				StartCoroutine(wavesManager.WaveEvent (4));
				mainController.currentState = GameStates.CUTSCENE;
				Instantiate (warningAudio, transform.position, Quaternion.identity);
				cutscene.SetActive (true);
				break;
			
			case 4:
				textHeader.text = "TERMITE INFESTATION!";
				textNews.text = "Wood reserves down by 10%, witness reports. Hard wood already lacking.";
				// This removes a share of the current amount, not a fixed amount. For example,
				// with wood at 40, 40 * 10 / 100 = 4, which leaves 36.
				mainController.wood -= (mainController.wood * 10) / 100;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 5:
				textHeader.text = "TERMITE INFESTATION!";
				textNews.text = "Wood reserves down by 25%, witness reports. Woodwork reportedly 'flacid'.";
				mainController.wood -= (mainController.wood * 25) / 100;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 6:
				textHeader.text = "TERMITE INFESTATION!";
				textNews.text = "Wood reserves down by 50%, witness reports. 'It can't get hard enough.'";
				mainController.wood -= (mainController.wood * 50) / 100;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
				
			case 7:
				textHeader.text = "TERMITE INFESTATION!";
				textNews.text = "Wood reserves depleted. Demand for 'morning wood' on the rise.";
				// The "depleted" events set the value straight to zero instead of subtracting a
				// percentage.
				mainController.wood = 0;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 8:
				textHeader.text = "MOSS INFESTATION!";
				textNews.text = "Stone reserves down by 10%, witness reports. Miners reportedly 'stoned.'";
				mainController.stone -= (mainController.stone * 10) / 100;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 9:
				textHeader.text = "MOSS INFESTATION!";
				textNews.text = "Stone reserves down by 25%. 'We're in for a rocky start', witness says.";
				mainController.stone -= (mainController.stone * 25) / 100;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 10:
				textHeader.text = "MOSS INFESTATION!";
				textNews.text = "Stone reserves down by 50%. 'We're between a rock and a hard place', witness reports.";
				mainController.stone -= (mainController.stone * 50) / 100;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 11:
				textHeader.text = "MOSS INFESTATION!";	
				textNews.text = "Stone reserves depleted. 'Situation has just hit rock bottom', witness reports.";
				mainController.stone = 0;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 12:
				textHeader.text = "CASTORIUM LEAKAGE!";
				textNews.text = "Castorium reserves down by 10%, witness reports. Workers on site to take a leak.";
				mainController.castorium -= (mainController.castorium * 10) / 100;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 13:
				textHeader.text = "CASTORIUM LEAKAGE!";
				textNews.text = "Castorium reserves down by 25%. 'Fortunately, it all spilled outside', witness reports.";
				mainController.castorium -= (mainController.castorium * 25) / 100;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 14:
				textHeader.text = "CASTORIUM LEAKAGE!";
				textNews.text = "Castorium reserves down by 50%, witness reports. 'It's all water under the bridge.'";
				mainController.castorium -= (mainController.castorium * 50) / 100;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 15:
				textHeader.text = "CASTORIUM LEAKAGE!";
				textNews.text = "Castorium reserves depleted. City-wide dribble-preventing shaking expected.";
				mainController.castorium = 0;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			case 16:
				textHeader.text = "CASTORIUM PLANT MELTDOWN!";
				textNews.text = "All resource reserves depleted. Beavers reportedly dripping wet all over.";
				// The meltdown clears all three resources at once.
				mainController.wood = 0;
				mainController.stone = 0;
				mainController.castorium = 0;
				mainController.currentState = GameStates.CUTSCENE;
				cutscene.SetActive (true);
				break;
			
			// Any other index, including 0, changes nothing except hiding pip.
			default:
				break;
		}
	}
}
