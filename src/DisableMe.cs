using UnityEngine;

// Hides its object delay seconds after the component is first enabled (the web a blade leaves).
public class DisableMe : MonoBehaviour
{
	public float delay = 3f;

	void Start ()
	{
		Invoke ("Disable", delay);
	}

	void Disable ()
	{
		gameObject.SetActive (false);
	}
}
