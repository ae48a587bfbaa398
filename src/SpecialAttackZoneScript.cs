/*
 * Tracks what enters the player's attack zone and updates two UI buttons to match. Objects with a
 * tag in targetTags become currentTarget and enable the special button. Objects whose name
 * contains "D_", or that are tagged Human, show the action button and become
 * currentTarget_Dynamic. interactionType records whether a pickup is on offer, so the first such
 * object to enter is kept until it leaves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialAttackZoneScript : MonoBehaviour {
		
	public List<string> targetTags;
	public Button Special_button;
	public Button Action_button;
	public GameObject currentTarget;
	public GameObject currentTarget_Dynamic;
    public GameObject Player_parent;
	public enum InteractionType{ None, allowPick};
	public InteractionType interactionType;
		
	void  Start  () 
	{
			
	}
		
	void  OnTriggerEnter  ( Collider col)
	{
		if (targetTags.Contains(col.gameObject.tag))
		{
			currentTarget = col.gameObject;
			Special_button.interactable = true;
		} 
		else if (col.gameObject.name.Contains ("D_") || col.gameObject.tag == "Human") 
		{  
			// Nothing changes while the player is in a dynamic action, so a pickup offer cannot
			// start during one.
			if (interactionType != InteractionType.allowPick  && !Player_parent.GetComponent<PlayerScript>().inDynamicAction) {
				interactionType = InteractionType.allowPick;	
				Action_button.gameObject.SetActive (true);
				currentTarget_Dynamic = col.gameObject;
			}
		}
	}
		
	void  OnTriggerExit ( Collider col) 
	{
		if (col.gameObject == currentTarget)
		{
			currentTarget = null;
			Special_button.interactable = false;
		}
		if (col.gameObject.name.Contains ("D_") || col.gameObject.tag == "Human") {
			// This is also skipped during a dynamic action, so the button and target stay set
			// until a later exit.
			if (interactionType == InteractionType.allowPick && !Player_parent.GetComponent<PlayerScript>().inDynamicAction) {
				Action_button.gameObject.SetActive (false);
				interactionType = InteractionType.None;
				currentTarget_Dynamic = null;
			}
		}
	}
}
