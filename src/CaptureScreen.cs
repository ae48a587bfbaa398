using UnityEngine;

public class CaptureScreen : MonoBehaviour 
{

	int num;

	
	
	// Use this for initialization
	void Start ()
	{
		// The counter persists in PlayerPrefs so a new run does not overwrite earlier files.
		num = PlayerPrefs.GetInt ("Screenshot" , 1);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.K))
		{
			// A supersize of 4 saves the image at four times the screen resolution.
			Application.CaptureScreenshot("Screenshot" +num+ ".png", 4);
			num ++;
			PlayerPrefs.SetInt ("Screenshot" , num);
		}
	}
}
