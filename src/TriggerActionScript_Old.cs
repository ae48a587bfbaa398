/*
 * Trigger variant that fires serialized UnityEvents on tagged enter and exit, and plays its own
 * AudioSource on enter if one is present. It feeds PointText pages to an AutoType component: it
 * sets the first page as the story at Start and plays later pages through AutoType's PlayText
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class TriggerActionScript_Old : MonoBehaviour
{
	public GameObject PointUI;
	public string[] PointText;
	private int text_Index;

	public List<string> activatorTags;


	[SerializeField]
	public TriggerEvents TriggerEnter_Events;
	[SerializeField]
	public TriggerEvents TriggerExit_Events;
	/// <summary>
	/// Start overwrites this with the object named "UIController", so any Inspector value is
	/// replaced.
	/// </summary>
	public UIController uicontroller;


	void Start()
	{
		uicontroller = GameObject.Find ("UIController").GetComponent<UIController> ();
		if (PointText.Length > 0) {
			PointUI.transform.FindChild ("PointText").GetComponent<AutoType> ().story = PointText [0];
		}
	}


	public void skipbutton()
	{
		PointUI.transform.FindChild ("PointText").GetComponent<AutoType> ().timedelay = 0;
	}
		

	public void UpdatePointText(){
		uicontroller.GetComponent<AudioSource> ().PlayOneShot (uicontroller.buttonPress);
		// The running page is stopped even when no further page exists, so pressing on the last
		// page halts the typing.
		PointUI.transform.FindChild ("PointText").GetComponent<AutoType> ().StopCoroutine ("PlayText");
		if (text_Index < PointText.Length - 1) {
			text_Index++;
			// Starting by name lets the matching StopCoroutine("PlayText") above stop it on the
			// next press.
			PointUI.transform.FindChild ("PointText").GetComponent<AutoType> ().StartCoroutine ("PlayText",PointText[text_Index]);
			if (text_Index == PointText.Length-1) {
				PointUI.transform.FindChild ("Next").gameObject.SetActive (false);
			}
		}
	}



	public void OnTriggerEnter(Collider col)
	{
		if (activatorTags.Contains(col.gameObject.tag)) 
		{

			TriggerEnter_Events.Invoke();
			if(this.gameObject.GetComponent<AudioSource>())
			{
				this.gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}

	public void OnTriggerExit(Collider col)
	{
		if (activatorTags.Contains(col.gameObject.tag)) 
		{
			TriggerExit_Events.Invoke();
		}
	}

	/// <summary>
	/// An empty serializable subclass of the parameterless UnityEvent, so the Inspector can hold
	/// the enter and exit listeners.
	/// </summary>
	[System.Serializable]
	public class TriggerEvents : UnityEvent
	{
	}

}
