/*
 * Counts items dropped into a zone and fires TriggerEnterEvents when the counts match the
 * requirements. An object whose name contains D_ or that is tagged Human is consumed on entry. It
 * is renamed, untagged, aligned to the zone's yaw, frozen and added to crates, and after that it
 * no longer matches the entry test. While the player stays inside, PlayerScript.dontdrop is set to
 * true; it is cleared when the player exits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DynamicObjectsZone : MonoBehaviour
{

	public List<GameObject> crates;
	public List<GameObject> cars;
	public int Requiredcrates = 0;
	private int currentCrates = 0;
	public int requiredCars = 0;
	private int currentCars;

	[SerializeField]
	public TriggerEvents TriggerEnterEvents;
	[SerializeField]
	public TriggerEvents TriggerExitEvents;

	[System.Serializable]
	public class TriggerEvents : UnityEvent
	{
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.name.Contains("D_") || col.gameObject.tag == "Human")
		{
			AddCrates (col);	
		}
	}
	
	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.name.Contains("D_") || col.gameObject.tag == "Human")
		{
			RemoveCrates (col);
		}
	
		if (col.gameObject.CompareTag("Player"))
		{
			col.gameObject.GetComponent<PlayerScript>().dontdrop = false;
		}
	}
	
	void OnTriggerStay (Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			col.gameObject.GetComponent<PlayerScript>().dontdrop = true;
		}
	}
	
	public void AddCrates (Collider col)
	{
		col.gameObject.name  = "Drop";
		col.gameObject.tag = "Untagged";
		// Keeps only the zone's Y rotation, so the placed item sits upright and faces the zone's
		// direction.
		col.transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		// Kinematic, so physics no longer moves the placed item.
		col.gameObject.GetComponent<Rigidbody>().isKinematic = true;
		crates.Add(col.gameObject);


        // Items with a Pickup component fire their own ActiveOnDrop events before the zone check
        // runs.
        if (col.gameObject.GetComponent<Pickup>())
        {
            col.GetComponent<Pickup>().InovkeEvents();
        }
        

        CheckZoneRequirements ();

	}

	public void RemoveCrates (Collider col)
	{
		Debug.Log ("Remove Crates");
		crates.Remove (col.gameObject);
		
		
	}
	
	public void CheckZoneRequirements ()
	{
		
		// Requires exact equality. For example, with Requiredcrates 3 the event fires on the third
		// drop but not on a fourth. cars is only compared here, so its inspector contents must
		// already match requiredCars.
		if (crates.Count == Requiredcrates && cars.Count == requiredCars)
		{
			
			TriggerEnterEvents.Invoke();
			
		}
		
		
		
	}
	
}
