/*
 * Drives the in-level UI. On Start it resets the time scale, finds GameManager and runs
 * StartingShashka, which plays the level title and then opens the tutorial intro or hands off to
 * the cut scene manager. Pause and resume toggle the time scale, controls, the car camera's audio
 * listener and the pause panel. Level complete and level failed swap the in-game UI for result
 * panels, and level complete records progress in PlayerPrefs. Scene changes fade on unscaled time,
 * show hints, then load scene 0. Pause, complete and failed each start the interstitial coroutine
 * with a fixed index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class UIController : MonoBehaviour {

	private GameManager gm;
	public GameObject controls;
	public GameObject InGameUI;

	public GameObject vehicleControls;
	/// <summary>
	/// Static, so the steering choice is shared by every instance. Start resets it to true on each
	/// scene load.
	/// </summary>
	public static bool isSteering = true;
	public GameObject steerUI_Car;
	public GameObject buttonUI_Car;

	public GameObject LevelCompletePanel;
	public GameObject LevelFailedPanel;
	public GameObject PausePanel;
	public GameObject levelTitle;
	public GameObject Tutorial_Intro_Panel;
	public GameObject LevelEnd_Panel;
	public GameObject blockedAreaText;
	public GameObject FadePanel;

	public GameObject cash_text_UI;
	public GameObject people_text_UI;



	public GameObject lockPick_Count_UI;
	public GameObject EnterCarDoor_UI;
	public GameObject ExitCarDoor_UI;
	public GameObject LockPick_UI;

	public AudioClip buttonPress;

	public GameObject loading;

	public GameObject unityad;

	/// <summary>
	/// Calls ShowInterstitial with the given index before yielding once. It is started by name so
	/// an int argument can be passed.
	/// </summary>
	IEnumerator CallConsoliInterstitial(int index)
	{
		ConsoliAds.Instance.ShowInterstitial(index);
		yield return new WaitForSeconds(0);
	}


	public GameObject CutSceneSamaan;
	void Start () {
		Time.timeScale = 1;
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		isSteering = true;
		StartCoroutine("StartingShashka");


	}

	public IEnumerator StartingShashka(){
		// Both branches toggle the level title twice, 2.5 seconds apart, and then fade, but the
		// title sound is played in a different place. Only the no-cutscene branch enables the
		// player camera and opens the tutorial, and only the other branch calls StartCutScenes(0).
		if (gm.GetComponent<CutSceneManager_New> ().hasCutscene == false) {
			if (CutSceneSamaan) {
				CutSceneSamaan.SetActive (false);
			}
			levelTitle.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
			// WaitForSeconds uses scaled time, and Start has just set timeScale to 1.
			yield return new WaitForSeconds (2.5f);

			levelTitle.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
			levelTitle.GetComponent<AudioSource> ().Play ();
			yield return new WaitForSeconds (2.5f);
			FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
			gm.player_Cam.GetComponent<Camera> ().enabled = true;
			Tutorial_Intro_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		} else {
			if (CutSceneSamaan) {
				CutSceneSamaan.SetActive (true);
			}
			levelTitle.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
			yield return new WaitForSeconds (2.5f);
			levelTitle.GetComponent<AudioSource> ().Play ();
			levelTitle.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
			yield return new WaitForSeconds (2.5f);
			FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
			gm.GetComponent<CutSceneManager_New> ().StartCutScenes (0);
		}
	}

	public void PauseGame(){
		controls.SetActive (false);
		// A time scale of zero halts scaled waits, and ResumeGame restores it to 1.
		Time.timeScale = 0f;
		gm.PauseGame (0);
		if (GameObject.Find ("CarCamera") != null) {
			GameObject.Find ("CarCamera").GetComponent<AudioListener> ().enabled = false;
		}
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		// ResumeGame makes the same call to close the panel, so pause and resume must alternate.
		PausePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		StartCoroutine("CallConsoliInterstitial",3);
	}

	public void ResumeGame(){
		controls.SetActive (true);
		Time.timeScale = 1f;
		gm.PauseGame (1);
		if (GameObject.Find ("CarCamera") != null) {
			GameObject.Find ("CarCamera").GetComponent<AudioListener> ().enabled = true;
		}
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		PausePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
	}


	public void LevelComplete(){
		InGameUI.SetActive (false);
		vehicleControls.SetActive (false);
		LevelCompletePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		// Raises the unlock count only when the saved count is not past this scene and the scene
		// index is below 8. Example: at scene 3 with LevelsUnlocked 3 it becomes 4, and replaying
		// scene 2 leaves it at 4.
		if (PlayerPrefs.GetInt ("LevelsUnlocked") <= Application.loadedLevel && Application.loadedLevel<8) {
			PlayerPrefs.SetInt ("LevelsUnlocked", Application.loadedLevel + 1);

		}
		StartCoroutine("CallConsoliInterstitial",4);
	}


	public void LevelFailed(){
		InGameUI.SetActive (false);
		vehicleControls.SetActive (false);
			LevelFailedPanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		StartCoroutine("CallConsoliInterstitial",5);

	}

	public void LoadNextLevel(){
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);

		// At scene index 8, GameFinishLoading runs with an 8-second wait. Otherwise Loading runs,
		// which also sets selectionshow so the menu scene opens on level selection.
		if (Application.loadedLevel == 8) {
			StartCoroutine ("GameFinishLoading");
	
		} else {			
			StartCoroutine ("Loading");

		}


	}



	public IEnumerator Loading(){
		// The unscaled animation and realtime waits keep this running even if the time scale is
		// zero.
		FadePanel.GetComponent<EasyTween> ().SetUnscaledTimeAnimation (true);
		FadePanel.GetComponent<EasyTween> ().SetAnimatioDuration (1);
		FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSecondsRealtime (1);
		FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		loading.SetActive (true);
		loading.transform.FindChild ("hints").GetComponent<hintLoading> ().StartCoroutine ("ShowHints");
		MainMenuController.selectionshow = true;
		// The scene loads after 10 real seconds, however far the hints have got.
		yield return new WaitForSecondsRealtime(10f);
		SceneManager.LoadScene (0);
	}

	public IEnumerator GameFinishLoading(){
		FadePanel.GetComponent<EasyTween> ().SetUnscaledTimeAnimation (true);
		FadePanel.GetComponent<EasyTween> ().SetAnimatioDuration (1);
		FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSecondsRealtime (1);
		FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		loading.SetActive (true);
		loading.transform.FindChild ("hints").GetComponent<hintLoading> ().StartCoroutine ("ShowHints");
		yield return new WaitForSecondsRealtime(8f);
		SceneManager.LoadScene (0);
	}

	public void Restart(){
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		// Reloads the current scene by its build index.
		SceneManager.LoadScene (Application.loadedLevel);
	}

	public void GoToMainMenu(){
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		// With selectionshow cleared, the menu scene plays its splash sequence instead of opening
		// level selection.
		MainMenuController.selectionshow = false;
		SceneManager.LoadScene (0);
	}


	public void ChangeDriveInput(){
		// Flips between the steering wheel and the button controls, keeping one of the two panels
		// active.
		if (isSteering == true) {
				
				isSteering = false;

				steerUI_Car.SetActive (false);
				buttonUI_Car.SetActive (true);
		
		} else {
				isSteering = true;
				steerUI_Car.SetActive (true);
				buttonUI_Car.SetActive (false);
			}
	}
		
}
