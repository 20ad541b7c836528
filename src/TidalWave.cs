/*
 * Wave object that slides left each frame and reacts to 2D trigger contacts based on the other
 * object's tag. Hitting a barrier damages the parent barricade by waveForce, spawns splash and
 * sound effects, shakes the camera and destroys the wave. Touching a city tile switches its sprite
 * to the matching DESTROYED_ variant. Reaching the end marker removes the marker, tells the parent
 * GenerateWaves to change state and destroys the wave. Hitting a barrier or the end marker
 * increases the controller's wave count.
 */
using UnityEngine;

public class TidalWave : MonoBehaviour {
	public int waveForce = 1;
	public float velocity = 1;
	public GameObject splashParticle;
	public GameObject destroyParticle;
	public GameObject splashAudio;

	void Update () {
		//movimentacao horizontal
		transform.Translate (Vector3.left * velocity * Time.deltaTime);	
	}

	/// <summary>
	/// Unity applies Destroy at the end of the frame, so the code that follows it in this handler
	/// still runs.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag == "barrier") {
			Barricade barricade = other.gameObject.GetComponentInParent<Barricade> ();
			barricade.DamageBarricade(waveForce);
			Instantiate (splashParticle, new Vector3(other.transform.position.x + 1, other.transform.position.y+1.2f, other.transform.position.z), Quaternion.Euler(new Vector3( 0,0,-90 )));
			Instantiate (destroyParticle, new Vector3(other.transform.position.x, other.transform.position.y + 1.5f, other.transform.position.z), Quaternion.identity);
			Instantiate (splashAudio, this.transform.position, Quaternion.identity);
			Destroy (this.gameObject);
			iTween.PunchPosition (Camera.main.gameObject, new Vector3(.8f, .8f, 0), 1); 
		}
		if (other.gameObject.tag == "city") {
			//troca sprite para destruido
			var s = other.GetComponent<tk2dSprite> ();
			s.SetSprite ("DESTROYED_" + s.CurrentSprite.name);
		}
		if (other.gameObject.tag == "end_level") {
			//evento de fim de onda
			Destroy(other.gameObject);
			Instantiate (splashParticle, new Vector3(other.transform.position.x + 1, other.transform.position.y+1.2f, other.transform.position.z), Quaternion.Euler(new Vector3( 0,0,-90 )));
			Destroy (this.gameObject);
			this.gameObject.GetComponentInParent<GenerateWaves> ().changeWaveState ();
			iTween.PunchPosition (Camera.main.gameObject, new Vector3(.8f, .8f, 0), 1); 
		}
		// Counts each wave once, as it ends on a barrier or the end marker.
		if (other.gameObject.tag == "barrier" || other.gameObject.tag == "end_level") {
			MainGameController.GetInstance().waveCount +=1;
		}
	}

}
