using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds events that run when a DynamicObjectsZone accepts this object as a crate.
/// </summary>
public class Pickup : MonoBehaviour {

    [SerializeField]

    public TriggerEvents ActiveOnDrop;
    [System.Serializable]
    public class TriggerEvents : UnityEvent
    {

    }

    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// Called from DynamicObjectsZone.AddCrates each time this object is added.
    /// </summary>
    public void InovkeEvents()
    {
        ActiveOnDrop.Invoke();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
