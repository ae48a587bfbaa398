/*
 * Entry script of the menu scene. It restores the time scale and reads the unlocked level count,
 * then either plays a timed splash sequence or, when selectionshow is set, goes straight to level
 * selection. On the level-selection path the rate-us panel may be offered. Both paths end with
 * this object inactive and the main menu active.
 */
using UnityEngine;
using System.Collections;

public class loading : MonoBehaviour {

	public GameObject Mainmenu;
	public GameObject fadePanel,disclaimer;
	public GameObject LevelSelectionBack;
	public int LevelsUnlocked;
	public GameObject Environment,Character;
	
	void Start ()
	{
		Time.timeScale = 1f;

		// Defaults to 1 when nothing is saved yet.
		LevelsUnlocked = PlayerPrefs.GetInt ("LevelsUnlocked",1);

		Screen.SetResolution(1024, 576, true);
		if (MainMenuController.selectionshow == false) {
			StartCoroutine (SplashSequence ());
		} else {
			disclaimer.SetActive (false);
			fadePanel.SetActive (false);
			StartCoroutine("CallConsoliInterstitial",1);
			// The ad call runs before the coroutine's first yield, so deactivating this object
			// here does not skip it.
			this.gameObject.SetActive (false);
			Mainmenu.SetActive (true);
			Mainmenu.GetComponent<MainMenuController> ().LSPanel.SetActive (true);
			if(Environment)
				Environment.SetActive (true);
			if(Character)
				Character.SetActive (true);
			// The panel is offered only at exactly 3, 5 or 7 unlocked levels, and only when
			// ShowRateUs is set and RatePanel is still 0.
			if (LevelsUnlocked == 3 || LevelsUnlocked == 5 || LevelsUnlocked == 7) {
				if(MainMenuController.ShowRateUs==true && PlayerPrefs.GetInt("RatePanel",0)==0)
				Mainmenu.GetComponent<MainMenuController> ().CallRateUsPanel ();

		}
		}


		// Runs on both paths. On the splash path it is the first of five PlayAnim calls.
		fadePanel.GetComponent<PlayUIAnim> ().PlayAnim ();
	}


	IEnumerator SplashSequence()
	{
		// Timeline: 5 seconds, then the ad and a fade; 1 second, then a fade and the disclaimer
		// hidden; 4 seconds, then a fade; 2 seconds, then the menu appears, about 12 seconds in
		// all.
		yield return new WaitForSeconds(5);
		StartCoroutine("CallConsoliInterstitial",0);
		fadePanel.GetComponent<PlayUIAnim> ().PlayAnim ();
		yield return new WaitForSeconds(1);

		fadePanel.GetComponent<PlayUIAnim> ().PlayAnim ();
		disclaimer.SetActive (false);
		yield return new WaitForSeconds(4);

		fadePanel.GetComponent<PlayUIAnim> ().PlayAnim ();
		yield return new WaitForSeconds(2);
		Mainmenu.GetComponent<MainMenuController> ().MMPanel.SetActive (true);
		if(Environment)
			Environment.SetActive (true);
		if(Character)
			Character.SetActive (true);
		fadePanel.GetComponent<PlayUIAnim> ().PlayAnim ();
		Mainmenu.SetActive (true);
		this.gameObject.SetActive (false);
	}


	IEnumerator CallConsoliInterstitial(int index)
	{
		ConsoliAds.Instance.ShowInterstitial(index);
		yield return new WaitForSeconds(0);
	}


}
