/*
 * When an object whose name contains "Cousin" enters the trigger, optionally sets its rotation to
 * (x, y, z) and makes its rigidbody kinematic, and optionally stops its death from failing the
 * level.
 */
using UnityEngine;

public class Rotate_Axis : MonoBehaviour {
	public float x;
	public float y;
	public float z;
	public bool isNPCAlone;
	public bool changeRotation;

	void Start () {

	}
	
	void OnTriggerEnter (Collider col) {		
		if (col.gameObject.name.Contains ("Cousin")) {
			if (changeRotation) {
				col.gameObject.transform.localEulerAngles = new Vector3 (x, y, z);
				col.gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			}

			if (isNPCAlone) {
				col.gameObject.GetComponent<NPCScript> ().levelFailIfKilled = false;
			}
		}
	}
}
