/*
 * Hides every renderer on this object and its children at Start, while the objects themselves stay
 * active.
 */
using UnityEngine;

public class DisableAllMeshes : MonoBehaviour {


	public Renderer[] renderers = null;

	// Use this for initialization
	void Start ()
	{
		renderers = GetComponentsInChildren<Renderer>();
		
			foreach(Renderer r in renderers)
			{
				r.enabled = false;
			}	
	}

}
