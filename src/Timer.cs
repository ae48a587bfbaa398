/*
 * Counts a level clock down while allowTimer is set and shows it as mm:ss. Once it drops below one
 * second, the timer switches itself off and, two seconds later, starts GameManager's LevelFailed
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
	public GameObject TimerText;
	public float Level_clockTime = 0.0f;

	public bool allowTimer;


	void Start () {
	


	}

	public void AddTime(){
		Level_clockTime = Level_clockTime + 150f;
	}


	void Update () {
		if (allowTimer == true) {
			
			LevelTimer ();


			if (Level_clockTime < 1f) {
				StartCoroutine ("LevelFailed");
				// Clearing allowTimer stops the failure from being started again on later frames.
				allowTimer = false;
			}
		}
	}

	public IEnumerator LevelFailed(){
		yield return new WaitForSeconds (2);
		GameObject.Find("GameManager").GetComponent<GameManager> ().StartCoroutine ("LevelFailed",0);
	}

	public void LevelTimer()
	{
		if (Level_clockTime > 0.0f)
		{
			Level_clockTime -= Time.deltaTime;
		}

		// Example: 125.7 truncates to 125, which gives 2 minutes and 5 seconds, shown as "02:05".
		int seconds = (int)Level_clockTime % 60;
		int minutes = (int)Level_clockTime / 60;
		TimerText.GetComponent<Text>().text = minutes.ToString("00") + ":" + seconds.ToString("00");
	}
}
