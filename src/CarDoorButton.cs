/*
 * UI handler for entering, leaving and lockpicking a car. The car is shared through
 * GameManager.currentCar: entering publishes this button's car there and exiting reads it back, so
 * any button instance can perform the exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarDoorButton : MonoBehaviour {

    public GameObject currentCar;
    private GameManager gm;

    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void enterexit (bool val)
    {
        
        // Entering sets the shared car and plays the audio source on the car's parent. Exiting
        // overwrites this button's field with the car the manager holds.
        if (val)
        {
            gm.currentCar = currentCar;
            currentCar.transform.parent.GetComponent<AudioSource>().Play();
        }
        else if (!val)
        {
            currentCar = gm.currentCar;
        }
        
        
        currentCar.GetComponent<EnterCar>().EnterExitCar (val);
    }


    public void PickCarLock ()
    {
        // With no lockpicks the call does nothing. Otherwise one lockpick is spent, the car is
        // unlocked, and the lockpick UI is replaced by an interactable enter-door button.
        if (gm.lockpickCount > 0)
        {
            gm.RemoveLockPick(1);
            currentCar.GetComponent<EnterCar>().isLocked = false;
            currentCar.GetComponent<AudioSource>().Play();
            gm.uicontroller.LockPick_UI.SetActive(false);
            gm.uicontroller.EnterCarDoor_UI.GetComponent<Button>().interactable = true;
        }
    }
}
