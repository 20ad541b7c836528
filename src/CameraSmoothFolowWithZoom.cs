/*
 * On each physics step, moves the main camera toward the followed object's x and y at its starting
 * depth, limits the result by two bound transforms, and applies zoom. ZoomIn and ZoomOut set the
 * zoom target and reset a blend counter, which CameraZoom then advances by zoomSlerpFactor per
 * step until it reaches 1. An orthographic camera zooms by dividing its starting orthographic size
 * by the factor. Any other camera zooms by scaling its z position.
 */
using UnityEngine;

public class CameraSmoothFolowWithZoom : Singleton<CameraSmoothFolowWithZoom>
{	
	
	public GameObject whoToFollow;
	public bool zoomIn = false;	
	public float dampFactor = 0.2f;
	public float zoomSlerpFactor = 0.1f;
	
	public Transform cameraBoundMin;
	public Transform cameraBoundMax;

	private float zoomInFactor;

	private Camera myCamera;
	private float orthoSize;
	private Vector3 originalPos;
	private float lerpCount;
	// Use this for initialization
	void Start () {
		originalPos = transform.position;
		myCamera = gameObject.GetComponent<Camera>();
		if(myCamera.orthographic)
			orthoSize = Camera.main.orthographicSize;
	}
	
	void FixedUpdate () {
		
		// move camera slowly towards the target object
		Vector3 velocity = Vector3.zero;
		Vector3 target = new Vector3(whoToFollow.transform.position.x, whoToFollow.transform.position.y, originalPos.z);
		Vector3 smooth = Vector3.SmoothDamp(transform.position, target, ref velocity,  dampFactor );

		// bounds
		if (smooth.y <= cameraBoundMin.position.y){
			smooth.y = cameraBoundMin.transform.position.y;
		}

		if (smooth.x >= cameraBoundMin.position.x){
			smooth.x = cameraBoundMin.transform.position.x;
		}else if (smooth.x <= cameraBoundMax.position.x){
			smooth.x = cameraBoundMax.position.x;
		}

		// update
		Camera.main.transform.position = smooth;

		// When not zoomed in, the factor is 1, which brings the orthographic size back to the size
		// captured in Start.
		if(zoomIn)
			CameraZoom(zoomInFactor);
		else
			CameraZoom(1);
	}

	internal void CameraZoom(float amount){
		
		// With the default of 0.1, the weight reaches about 1 after roughly ten steps; Mathf.Lerp
		// clamps any weight above 1, so the zoom then sits on its target.
		if(lerpCount < 1)
			lerpCount += zoomSlerpFactor;
		else
			lerpCount = 1;
		
		
		if(myCamera.orthographic)
			myCamera.orthographicSize = Mathf.Lerp(myCamera.orthographicSize , (orthoSize/amount), lerpCount);
		else
			myCamera.transform.position = Vector3.Lerp(myCamera.transform.position, new Vector3(transform.position.x, transform.position.y, transform.position.z*amount), lerpCount);
	}
	
	/// <summary>
	/// amountToZoom divides the orthographic size; for example, 2 halves it.
	/// </summary>
	public void ZoomIn(float amountToZoom){
		lerpCount = 0f;
		zoomIn = true;
		zoomInFactor = amountToZoom;
	}

	public void ZoomOut(){
		lerpCount = 0f;
		zoomIn = false;
	}
}
