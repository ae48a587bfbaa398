/*
 * Spins the object about z by speed/75 degrees each frame.
 */
using UnityEngine;

public class RotateLoading : MonoBehaviour {
	public float speed;	

	void Update () {
		transform.Rotate (0, 0, speed / 75);
	}
}
