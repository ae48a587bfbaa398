/*
 * Types the story string into a Text component one character at a time. Start clears the text and
 * starts PlayText. While typing, PlayText disables the sibling Next button, hides OK and shows
 * Skip, then reverses all three when the last character is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoType : MonoBehaviour {



    public Text txt;
    public string story;
    public float timedelay = 0.03f;
    

    // Use this for initialization
    void Start ()
    {

        txt = GetComponent<Text>();
        txt.text = string.Empty;

        StartCoroutine("PlayText", story);
    }

    IEnumerator PlayText (string story)
    {

        txt.text = null;
        gameObject.transform.parent.transform.FindChild("Next").GetComponent<Button>().interactable = false;
        gameObject.transform.parent.transform.FindChild("OK").GetComponent<Image>().enabled = false;
        gameObject.transform.parent.transform.FindChild("Skip").GetComponent<Image>().enabled = true;

        foreach (char c in story)
        {
            txt.text += c;
            // The wait is in real time, so typing continues even when Time.timeScale is zero.
            // timedelay is reread at each step, so changing it mid-run changes the pace.
            yield return new WaitForSecondsRealtime(timedelay);
        }

        gameObject.transform.parent.transform.FindChild("Next").GetComponent<Button>().interactable = true;
        gameObject.transform.parent.transform.FindChild("OK").GetComponent<Image>().enabled = true;
        gameObject.transform.parent.transform.FindChild("Skip").GetComponent<Image>().enabled = false;
        // Resets the delay so a value changed during typing does not carry over to the next run.
        timedelay = 0.03f;
    }


}
