/*
 * Keeps the camera's y and z as they are and sets its x to the target's x, clamped between the x
 * positions of minBound and maxBound. The camera does not move while no target is set.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	public Transform target;
	public Transform minBound;
	public Transform maxBound;

	void LateUpdate () {
		if (target) {
			if (target.position.x > maxBound.position.x) {
				transform.position = new Vector3 (maxBound.position.x, transform.position.y, transform.position.z);
			} else if (target.position.x < minBound.position.x) {
				transform.position = new Vector3 (minBound.position.x, transform.position.y , transform.position.z);
			} else {
				transform.position = new Vector3 (target.position.x, transform.position.y , transform.position.z);
			}
			
		}
	}
}
