/*
 * Moves the object forward each frame and, once its local z reaches 100, deactivates it and passes
 * the overshoot and its x to TrafficPool.
 */
using UnityEngine;

public class PooledTrack : MonoBehaviour {
	public int trackSpeed;
	public float moveDelta;

	void Start () {
	}
	
	void Update () {
		transform.Translate (0, 0, trackSpeed * Time.deltaTime);
		if (transform.localPosition.z >= 100) {
			moveDelta = transform.localPosition.z - 100;
			gameObject.SetActive (false);
			TrafficPool.SharedInstance.Shoot (moveDelta, transform.localPosition.x);
		}
	}
}
