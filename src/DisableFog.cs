/*
 * Turns fog off while this camera renders and sets it back to FogInScene afterwards, so other
 * cameras still get fog.
 */
using UnityEngine;

public class DisableFog : MonoBehaviour {

    public bool FogInScene;

    // Use this for initialization
    void Start () {
	    
	}

    void OnPreRender()
    {
        RenderSettings.fog = false;

    }

    void OnPostRender()
    {
        RenderSettings.fog = FogInScene;
        
    }
}
