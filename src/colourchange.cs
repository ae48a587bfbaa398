/*
 * Ping-pongs the colour of this object's Image and MeshRenderer, when present, between colorStart
 * and colorEnd over duration seconds. If disable is set, it deactivates the object after
 * disableDelay seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class colourchange : MonoBehaviour {
    public Image image;
	public MeshRenderer mesh;
 
    public Color colorStart = Color.red;
    public Color colorEnd = Color.green;
    public float duration = 1.0F;
	public bool disable;
	public float disableDelay=10;
    void Start() {
        if(GetComponent<Image>())
		{
			image=GetComponent<Image>();
		}
		if(GetComponent<MeshRenderer>())
		{
			mesh=GetComponent<MeshRenderer>();
		}
		if(disable)
		{
			StartCoroutine(Disable());
		}
    }
    void Update() {
        // Example: with duration 1 and Time.time 1.25, PingPong gives 0.75, so the colour is 75%
        // of the way toward colorEnd.
        float lerp = Mathf.PingPong(Time.time, duration) / duration;
			if(image)
			{
				image.color = Color.Lerp(colorStart, colorEnd, lerp);
			}
			if(mesh)
			{
				mesh.material.color = Color.Lerp(colorStart, colorEnd, lerp);
			}
    }
	IEnumerator Disable()
	{
		yield return new WaitForSeconds(disableDelay);
		gameObject.SetActive(false);
	}

}
