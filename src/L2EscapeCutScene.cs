/*
 * Plays a scripted flight sequence as one timed coroutine started in Start. It toggles the fade
 * panel, then locks player movement and hides the game UI, minimap and listed items. Next it swaps
 * the player camera for CutSceneCam, toggles the fade again, and starts the animation, thrusters
 * and engine audio. It enables the position tween after eight seconds and completes the level
 * seven seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class L2EscapeCutScene : MonoBehaviour
{
	private GameManager GM;
	private UIController UIC;

	public ParticleSystem[] Thrusters;
	public GameObject CutSceneCam;
	public GameObject[] ItemsToDisable;
	
	
	
	// Use this for initialization
	void Start ()
	{
		GM = GameObject.Find("GameManager").GetComponent<GameManager>();
		UIC = GM.uicontroller;
		
		StartCoroutine("FlightCutScene");
	}

	IEnumerator FlightCutScene ()
	{
		
		UIC.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		GM.lockmovment (true);
		UIC.InGameUI.SetActive(false);
		GM.minimapCam.GetComponent<GUIManager>().enabled = false;
		for (int i = 0; i < ItemsToDisable.Length; i ++)
		{
			ItemsToDisable[i].SetActive(false);
		}
		
		yield return new WaitForSeconds(2f);
		GM.player_Cam.SetActive(false);
		// The camera swap happens two seconds in, after the fade toggled at the start.
		CutSceneCam.SetActive(true);
		
		yield return new WaitForSeconds (2f);
		
		UIC.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		
		yield return new WaitForSeconds (1f);
		
	    GetComponent<StartAnimation>().enabled = true;
		
		for (int i = 0; i < Thrusters.Length; i ++)
		{
			Thrusters[i].Play();
		}
		
		GetComponent<AudioSource>().enabled = true;
		GetComponent<TweenVolume>().enabled = true;
		
		yield return new WaitForSeconds (8f);
		
		GetComponent<TweenPosition>().enabled = true;
		
		yield return new WaitForSeconds (7f);
		
		// Runs about 20 seconds in total (2+2+1+8+7) before LevelComplete_Direct(1).
		GM.LevelComplete_Direct(1);
		
	}
}
