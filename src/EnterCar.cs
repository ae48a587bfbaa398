using UnityEngine;

/// <summary>
/// On a car. Entering hides the player and swaps the on-foot controls and enter button for the
/// vehicle controls and exit button; leaving swaps them back and puts the player beside the car.
/// </summary>
public class EnterCar : MonoBehaviour
{
	// Cleared by CarDoorButton.PickCarLock.
	public bool isLocked = true;
	private GameManager gm;

	void Start ()
	{
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}

	public void EnterExitCar (bool enter)
	{
		if (enter && isLocked)
		{
			return;
		}

		if (!enter)
		{
			// Two units to the car's left, wherever it has been driven.
			gm.player.transform.position = transform.position - transform.right * 2f;
		}
		gm.player.SetActive (!enter);
		gm.uicontroller.controls.SetActive (!enter);
		gm.uicontroller.vehicleControls.SetActive (enter);
		gm.uicontroller.EnterCarDoor_UI.SetActive (!enter);
		gm.uicontroller.ExitCarDoor_UI.SetActive (enter);
	}
}
