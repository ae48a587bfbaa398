/*
 * Reacts when a collider whose tag is in activatorTags enters or leaves. On enter, listed objects
 * with an EasyTween are animated and freeze the player motor's timeScale, while the others are
 * enabled or disabled by the matching action entry. The trigger can switch itself off afterwards.
 * UpdatePointText pages through PointText on button press.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerActionScript: MonoBehaviour
{
	public GameObject PointUI;
	public string[] PointText;
	private int text_Index;

	public List<string> activatorTags;


	public GameObject[] triggerEnterActionObjects;
	public Action[] trtriggerEnterActionList;

	public bool disableOnTriggerEnter;

	public GameObject[] triggerExitActionObjects;
	public Action[] trtriggerExitActionList;

	public bool disableOnTriggerExit;

	public GameManager gameManager;

	void Start()
	{
	}


	public void UpdatePointText(){
		gameManager.uicontroller.GetComponent<AudioSource> ().PlayOneShot (gameManager.uicontroller.buttonPress);
		// Example: with three texts, the first press shows index 1 and the second shows index 2
		// and hides Next. Later presses change nothing, since it never wraps.
		if (text_Index < PointText.Length - 1) {
			text_Index++;
			PointUI.transform.FindChild ("PointText").GetComponent<UnityEngine.UI.Text> ().text = PointText [text_Index];
			if (text_Index == PointText.Length - 1) {
				PointUI.transform.FindChild ("Next").gameObject.SetActive (false);
			}
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (activatorTags.Contains(col.gameObject.tag)) 
		{
			// The action list is read with the same index as triggerEnterActionObjects, so it
			// needs an entry at each position held by an object without EasyTween.
			for (int i = 0; i < triggerEnterActionObjects.Length; i++) {
				if (triggerEnterActionObjects [i].GetComponent<EasyTween> () != null) {
					gameManager.player.GetComponent<Invector.vThirdPersonMotor> ().timeScale=0f;
					triggerEnterActionObjects [i].GetComponent<EasyTween> ().OpenCloseObjectAnimation();
					Debug.Log (col.gameObject.name);

				} else if (trtriggerEnterActionList [i] == Action.Enable) {
					triggerEnterActionObjects [i].SetActive (true);
				} else if (trtriggerEnterActionList [i] == Action.Disable) {
					triggerEnterActionObjects [i].SetActive (false);
				}
			}

			// Self-disabling comes after the loop, so every listed object is handled first.
			if (disableOnTriggerEnter) {
				gameObject.SetActive (false);
			}
		}
	}


	public enum Action
	{
		Enable,
		Disable,
	}

	void OnTriggerExit(Collider col)
	{
		if (activatorTags.Contains(col.gameObject.tag)) 
		{
			for (int i = 0; i < triggerExitActionObjects.Length; i++) {
				if (trtriggerExitActionList [i] == Action.Enable) {
					triggerExitActionObjects [i].SetActive (true);
				} else if (trtriggerExitActionList [i] == Action.Disable) {
					triggerExitActionObjects [i].SetActive (false);
				}
			}

			if (disableOnTriggerExit) {
				gameObject.SetActive (false);
			}
		}
	}
}
