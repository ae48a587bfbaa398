/*
 * Jitters the camera's local position around originalPosition with random offsets that shrink to
 * zero after Shake is called.
 */
using UnityEngine;

public class HDK_CameraShake : MonoBehaviour
{
	
	private float shakeStrength;
	public float shake;
	
	public Vector3 originalPosition;
	private Camera cam;

	// Use this for initialization
	void Start ()
	{
		cam = GetComponent<Camera>();
	}
	
	public void Shake (float value) 
	{
		shake = value;
		shakeStrength = value;
	}
	
	void LateUpdate () 
	{	
			cam.transform.localPosition = originalPosition + (Random.insideUnitSphere * shake);
			// The decay rate is half the starting strength per second, so every shake lasts two
			// seconds. For example, Shake(0.4) falls by 0.2 per second.
			shake = Mathf.MoveTowards(shake, 0f, Time.deltaTime * (shakeStrength / 2f));  // force decays

			// Snaps back exactly when the shake reaches zero and holds the camera at
			// originalPosition while idle.
			if(shake == 0f)	// reset
			{
				cam.transform.localPosition = originalPosition;	
			}
	
	}
}
