/*
 * Destroys the first object named Van that enters this trigger, then disables its own collider so
 * it reacts only once.
 */
using UnityEngine;

public class DestroyObjectCollision : MonoBehaviour {



	// Use this for initialization
	void Start () {
		
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.name == "Van")
		{
			Destroy(col.gameObject);
			gameObject.GetComponent<Collider>().enabled = false;
		}

	}

}
