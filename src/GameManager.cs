using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Invector;

/// <summary>
/// Level state kept on the object named "GameManager": cash, lock picks, kill and destroyed-object
/// counts, level end, pause and slow motion.
/// </summary>
public class GameManager : MonoBehaviour
{
	public GameObject player;
	public GameObject player_Cam;
	public GameObject minimapCam;
	public GameObject slowmoCamera;
	public GameObject AudioManager;
	public UIController uicontroller;
	public GameObject currentCar;

	public int lockpickCount;
	public int enemiesDefeated;
	public int levelEnemies;
	public int ObjectsDestroyedCount;

	private float cash;

	public void AddCash (float amount)
	{
		cash += amount;
		uicontroller.cash_text_UI.GetComponent<Text> ().text = cash.ToString ();
	}

	public void RemoveLockPick (int n)
	{
		lockpickCount -= n;
		uicontroller.lockPick_Count_UI.GetComponent<Text> ().text = lockpickCount.ToString ();
	}

	public void EnemyKilled ()
	{
		enemiesDefeated++;
	}

	public void AddDestroyedObjects (int n)
	{
		ObjectsDestroyedCount += n;
	}

	// Started by name, e.g. StartCoroutine("LevelFailed", 2). The delay is in scaled seconds.
	public IEnumerator LevelFailed (int delay)
	{
		yield return new WaitForSeconds (delay);
		uicontroller.LevelFailed ();
	}

	// Called directly rather than started as a coroutine, so the delay is left to Invoke.
	public void LevelComplete_Direct (int delay)
	{
		uicontroller.Invoke ("LevelComplete", delay);
	}

	// 0 freezes the player's controller while the game is paused, 1 lets it run again.
	public void PauseGame (int scale)
	{
		player.GetComponent<vThirdPersonMotor> ().timeScale = scale;
	}

	public void lockmovment (bool lockMove)
	{
		player.GetComponent<vThirdPersonMotor> ().receiveLeftStickInput = !lockMove;
	}

	public void SlowMoActive ()
	{
		Time.timeScale = 0.3f;
		slowmoCamera.SetActive (true);
	}

	// Waits in scaled time, so a delay of 3 under slow motion lasts 10 real seconds.
	public IEnumerator Slowmofalse (int delay)
	{
		yield return new WaitForSeconds (delay);
		Time.timeScale = 1f;
		slowmoCamera.SetActive (false);
	}
}
