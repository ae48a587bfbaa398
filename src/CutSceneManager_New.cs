/*
 * Plays the intro cutscenes in one of two modes, chosen by isTweenCamCutscene. In the default
 * mode, PlayCutScene shows one cutscene object, activates the enemies, opens and closes a camera
 * caption, toggles the fade panel around a black-screen caption, and then restarts itself for the
 * next index. When Intro_CutScenes runs out it restores the gameplay audio, player camera,
 * tutorial panel and minimap. In tween mode only Intro_CutScenes[0] is activated, and
 * PlayCutSceneWithTweening cycles the camera captions. The ending is then done by
 * CutSceneCamTweening.CutSceneEnd, which deactivates that object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutSceneManager_New : MonoBehaviour 
{
	
	public bool hasCutscene;
	
	public bool isTweenCamCutscene;

    public GameObject[] Intro_CutScenes;
    public GameObject[] cutscenes_Texts_Black;
	public GameObject[] cutscenes_Texts_Cam;
	public GameObject[] ActiveEnemies;

    /// <summary>
    /// All three indices advance together after each cutscene, so the caption arrays line up with
    /// Intro_CutScenes by index. Caption arrays that are shorter simply stop showing text.
    /// </summary>
    public int currentCutScene = 0;
    public int currentText = 0;
	public int currentTextCam = 0;

    private UIController uicontroller;
    private GameObject AM;

    void Start()
    {
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
        // The AudioManager comes from the GameManager on this same object.
        AM = gameObject.GetComponent<GameManager>().AudioManager;
    }

    public void StartCutScenes (int cutSceneNo)
    {
        
        if (!isTweenCamCutscene)
        {
			StartCoroutine("PlayCutScene", cutSceneNo);
            AM.transform.FindChild("BGMusic").gameObject.SetActive(true);
            
        }
        else
        {
            Intro_CutScenes[0].SetActive(true);
            
            StartCoroutine ("PlayCutSceneWithTweening");
            
            AM.transform.FindChild("BGMusic").gameObject.SetActive(true);
        }

    }

    public IEnumerator PlayCutScene (int cutSceneNo)
    {
	            
	        
        Intro_CutScenes[cutSceneNo].SetActive(true);
	    
	    // A short pause before the enemies appear, then one more second before the camera caption
	    // opens.
	    yield return new WaitForSeconds (0.3f);
	    
	    for (int i = 0; i < ActiveEnemies.Length; i ++)
	    {
	    	ActiveEnemies[i].SetActive(true);
	    }
	    
	    yield return new WaitForSeconds (1f);
	    
	    
	    
		if (cutscenes_Texts_Cam.Length > 0 && currentTextCam < cutscenes_Texts_Cam.Length)
		{

			// This OpenCloseObjectAnimation call opens the caption, and the identical call four
			// seconds later closes it, so the two calls must stay paired.
			if (cutscenes_Texts_Cam[currentTextCam].GetComponent<EasyTween>())
			{
				cutscenes_Texts_Cam[currentTextCam].GetComponent<EasyTween>().OpenCloseObjectAnimation();
			}
		}
		
        
		if (Intro_CutScenes[cutSceneNo].GetComponent<AudioSource>())
		{
			Intro_CutScenes[cutSceneNo].GetComponent<AudioSource>().Play();
		}
            
            
        yield return new WaitForSeconds(4f);

		if (cutscenes_Texts_Cam.Length > 0 && currentTextCam < cutscenes_Texts_Cam.Length)
		{

			if (cutscenes_Texts_Cam[currentTextCam].GetComponent<EasyTween>())
			{
				cutscenes_Texts_Cam[currentTextCam].GetComponent<EasyTween>().OpenCloseObjectAnimation();
			}
		}
            
            
        // FadePanel is also toggled in a pair: this call and the one after the cutscene object is
        // deactivated surround the black-screen caption.
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            
            
            
        yield return new WaitForSeconds(2f);
        
        
        
		// The black-screen caption stays visible for two seconds.
		if (cutscenes_Texts_Black.Length > 0 && currentText < cutscenes_Texts_Black.Length)
		{
			cutscenes_Texts_Black[currentText].SetActive(true);
		}
        
        yield return new WaitForSeconds(2f);
        
		if (cutscenes_Texts_Black.Length > 0 && currentText < cutscenes_Texts_Black.Length)
		{
			cutscenes_Texts_Black[currentText].SetActive(false);
		}
        
        Intro_CutScenes[cutSceneNo].SetActive(false);
        
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        
        
        currentCutScene++;
        
        currentText ++;
		currentTextCam ++;
        
        
        // Example: with 3 cutscenes, indices 0, 1 and 2 play. After the third, currentCutScene is
        // 3, so the else branch restores gameplay.
        if (currentCutScene <= Intro_CutScenes.Length -1)
        {
        	
            // The next cutscene runs as a new coroutine, and this one ends right after starting
            // it.
            StartCoroutine("PlayCutScene", currentCutScene);
            
        }
        else
        {
            AM.transform.FindChild("BGMusic").GetComponent<TweenVolume>().enabled = true;
            AM.transform.FindChild("BGAudio").gameObject.SetActive(true);
			// player_Cam's Camera is enabled only here, once every cutscene has played.
			this.gameObject.GetComponent<GameManager>().player_Cam.GetComponent<Camera>().enabled = true;

			
            uicontroller.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            GameObject.Find("MiniMapCamera").GetComponent<GUIManager>().enabled = true;

			// The lookup by name skips the branch when no active object has that name.
			if (GameObject.Find("CutScenes_Samaan"))
			{
				GameObject.Find("CutScenes_Samaan").SetActive(false);
			}
        }
        
        
    }
    
    
    
    
    public IEnumerator PlayCutSceneWithTweening ()
    
    {
    	
    	// Each cycle waits two seconds, shows the current camera caption, waits four seconds,
    	// toggles its EasyTween, then advances the index and starts again.
    	yield return new WaitForSeconds (2f);
    	
    	
    	
    	if (cutscenes_Texts_Cam.Length > 0 && currentTextCam < cutscenes_Texts_Cam.Length)
		{
			
			// The caption is activated directly here, not through EasyTween as in PlayCutScene.
			cutscenes_Texts_Cam[currentTextCam].SetActive (true);
			
		}
    	
    	
    	yield return new WaitForSeconds (4f);
    	
    	if (cutscenes_Texts_Cam.Length > 0 && currentTextCam < cutscenes_Texts_Cam.Length)
		{
			if (cutscenes_Texts_Cam[currentTextCam].GetComponent<EasyTween>())
			{
				cutscenes_Texts_Cam[currentTextCam].GetComponent<EasyTween>().OpenCloseObjectAnimation();
			}
		}
    	
    	currentTextCam ++;

        // Restarts itself. Once currentTextCam passes the end of the array, later cycles only
        // wait.
        StartCoroutine("PlayCutSceneWithTweening");
    	
    	
    	
    }
}
