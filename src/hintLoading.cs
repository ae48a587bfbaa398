using UnityEngine;
using System.Collections;
using UnityEngine.UI;
  
/// <summary>
/// Shows loading-screen hints every three seconds, in order or at random, and restarts itself after
/// each one.
/// </summary>
public class hintLoading : MonoBehaviour {
	public string[] hints;
	public GameObject hint_text;
	public int hintsIndex;

	public bool isLinear;
	void Start () {
		
	}


	public IEnumerator ShowHints()
	{
		
		// In linear mode the index runs past the end and resets to -1, then becomes 0 on the next
		// pass.
		if(isLinear)//shows hints in linear order, if false shows random hints
			hintsIndex++;
		else
			hintsIndex=Random.Range(0,hints.Length);
		
		
		// A realtime wait keeps the hints changing while time is paused.
		if(Time.timeScale==0)
			yield return new WaitForSecondsRealtime (3);
		else
			yield return new WaitForSeconds(3);
		
		if (hintsIndex < hints.Length)
			hint_text.GetComponent<Text>().text = hints[hintsIndex];
		else
			hintsIndex = -1;
		
		StartCoroutine("ShowHints");
	}
}
