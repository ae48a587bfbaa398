/*
 * PlayAnim runs the open-close animation of the EasyTween component on this GameObject.
 */
using UnityEngine;

public class PlayUIAnim : MonoBehaviour {

    public float delay;
	// Use this for initialization
	void Start () {
	
	}

    public void PlayAnim()
    {
        gameObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();

    }

}
