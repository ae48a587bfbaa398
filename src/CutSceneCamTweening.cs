/*
 * Moves a cutscene camera through a chain of position and rotation keyframes, using the
 * TweenPosition and TweenRotation components on the same object. Each step tweens from coordinate
 * i-1 to coordinate i. When a position tween finishes, its callbacks start the next position step
 * and the next rotation step, so rotation advances in lockstep with position. Once the position
 * list is used up, CutSceneEnd waits and then hands control back to gameplay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutSceneCamTweening : MonoBehaviour
{

	public Vector3[] TPos_Coordinates;

	private TweenPosition TPos;
	
	public float[] TPos_Duration;
	
	
	public Vector3[] TRot_Coordinates;
	
	private TweenRotation TRot;
	

	
	public float[] TRot_Duration;

    private GameManager GM;
    private UIController UIC;
    private GameObject AudioManager;
    

    /// <summary>
    /// The counters start at 1 because each step uses the previous coordinate as its start point.
    /// For example, with 3 coordinates the steps are 0→1 and then 1→2.
    /// </summary>
    private int TweenPos_Count = 1;
	private int TweenRot_Count = 1;
	
	public bool UseDefaultDuration = true;



	void Start ()
	{
		
		
		GM = GameObject.Find("GameManager").GetComponent<GameManager>();
		UIC = GM.uicontroller;
		AudioManager = GM.AudioManager;
		
		if (GetComponent<TweenPosition>())
		{
			TPos = GetComponent<TweenPosition>();
			
			NextTweenPos ();
		}
		
		if (GetComponent<TweenRotation>())
		{
			TRot = GetComponent<TweenRotation>();

			NextTweenRot();
		}
		
		
	}

	

	public void NextTweenPos ()
	{
		
		if (TweenPos_Count < TPos_Coordinates.Length)
		{
			
			TPos.from = TPos_Coordinates[TweenPos_Count -1];
			TPos.to = TPos_Coordinates[TweenPos_Count];
			
			// Durations are indexed by the target coordinate, so element 0 of each duration array
			// is never read.
			if (!UseDefaultDuration)
			{			
				TPos.duration = TPos_Duration[TweenPos_Count];
			}


		
			TPos.ResetToBeginning();
			TPos.enabled = true;
			
			TPos.AddOnFinished(new EventDelegate(NextTweenPos));
			TPos.AddOnFinished(new EventDelegate(NextTweenRot));
			TweenPos_Count ++;
		
			
			
			
		}
		else if (TweenPos_Count >= TPos_Coordinates.Length)
		{
			// Reached when the position list is exhausted. With fewer than two coordinates this
			// happens straight from Start.
			StartCoroutine("CutSceneEnd");
		}

	}
	
	public void NextTweenRot ()
	{
		
		
		// Rotation only advances when a position tween finishes and has no end branch of its own.
		if (TweenRot_Count < TRot_Coordinates.Length)
		{
			
			TRot.from = TRot_Coordinates[TweenRot_Count -1];
			TRot.to = TRot_Coordinates[TweenRot_Count];
			
			if (!UseDefaultDuration)
			{			
				TRot.duration = TRot_Duration[TweenRot_Count];
			}


			TRot.ResetToBeginning();
			TRot.enabled = true;
			
			TweenRot_Count ++;


		}

	}
	
	public IEnumerator CutSceneEnd ()
	{
			// Holds for four seconds after the last step, then restores the music, ambient audio,
			// player camera, tutorial panel and minimap.
			yield return new WaitForSeconds (4f);
			
			AudioManager.transform.FindChild("BGMusic").GetComponent<TweenVolume>().enabled = true;
			AudioManager.transform.FindChild ("BGAudio").gameObject.SetActive(true);
			GM.player_Cam.GetComponent<Camera>().enabled = true;
            
            GM.GetComponent<CutSceneManager_New>().Intro_CutScenes[0].SetActive(false);
            
            UIC.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            
            GameObject.Find("MiniMapCamera").GetComponent<GUIManager>().enabled = true;
			

			// Prefers the object held by UIController and falls back to a scene lookup by name.
			if (UIC.CutSceneSamaan)
			{
			    UIC.CutSceneSamaan.SetActive(false);
			}
			else if (GameObject.Find("CutScenes_Samaan"))
			{
				GameObject.Find("CutScenes_Samaan").SetActive(false);
			}
			
			
			
				
			
	}



	
}
