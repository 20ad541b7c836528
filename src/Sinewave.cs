using UnityEngine;

public class Sinewave : MonoBehaviour {
	public float speed = 1;
	public float max = 1;
	private float baseY;
	// Use this for initialization
	void Start () {
		baseY = transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
		// Oscillates around the starting local y by up to max units; z is forced to 0.
		var moveY = baseY + Mathf.Sin (Time.time * speed) * max;
		transform.localPosition = new Vector3 (transform.localPosition.x, moveY, 0);
	}
}
