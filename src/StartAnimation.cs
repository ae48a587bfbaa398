/*
 * Sets the StartAnimeBool Animator parameter on Start. NextAnimation switches from it to
 * SecondAnimBool.
 */
using UnityEngine;

public class StartAnimation : MonoBehaviour
{


	public string StartAnimeBool;
	public string SecondAnimBool;

	// Use this for initialization
	void Start ()
	{
	    if (StartAnimeBool != null)
		{
			GetComponent<Animator>().SetBool(StartAnimeBool,true);
		}
	}

	public void NextAnimation ()
	{
		// Clears the first flag before setting the second, so the two are never both set by this
		// method.
		GetComponent<Animator>().SetBool(StartAnimeBool,false);
		GetComponent<Animator>().SetBool(SecondAnimBool,true);
		
	}
}
