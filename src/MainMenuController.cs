/*
 * Runs the main menu and level select. Start reads saved quality and unlocked-level values from
 * PlayerPrefs, opens either the main items or the level-select items depending on the static
 * selectionshow flag, and unlocks level buttons. Panel changes are timed coroutines that toggle
 * FadePanel around each swap. Choosing a level not yet attempted may route through a
 * rewarded-video popup before LoadingLevel or LoadingLevelAfterRewarded shows hints for 15 s and
 * loads the scene. Ad calls go through small ConsoliAds wrapper coroutines, which are started by
 * name so one int argument can be passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    public int LevelsUnlocked;
    
    /// <summary>
    /// Static, so once Rate clears it the value lasts for the rest of the session across scene
    /// loads.
    /// </summary>
    public static bool ShowRateUs = true;
    public AudioClip Button_Sound;

    public GameObject[] MMItems;
    public GameObject MMPanel;
    public GameObject[] LSItems;
    public GameObject LSPanel;
    public GameObject FadePanel;
    public GameObject[] allLevels;
    public GameObject loading;
    public GameObject NG_Splash;
    public GameObject SettingsPanel;
    public Button lowQ, highQ;
    public int graphicsQuality;
    public static bool selectionshow = false;
    public GameObject RateUsPanel;
    public int currentLevel;
    /// <summary>
    /// Indexed by level number minus one, so level 1 uses element 0. A null entry means that level
    /// has no popup.
    /// </summary>
    public GameObject[] RewardedVideoPopups = new GameObject[10];
    
    /// <summary>
    /// Makes the ad call at once and then yields a zero wait. It exists so StartCoroutine can start
    /// it by name.
    /// </summary>
    IEnumerator CallConsoliInterstitial(int index)
    {
        ConsoliAds.Instance.ShowInterstitial(index);
        yield return new WaitForSeconds(0f);
    }
    
    IEnumerator CallConsoliBanner(int index)
    {
        ConsoliAds.Instance.ShowBanner(index);
        yield return new WaitForSeconds(0f);
    }

    IEnumerator HideConsoliBanner()
    {
        ConsoliAds.Instance.HideBanner();
        yield return new WaitForSeconds(0f);
    }

    IEnumerator CallConsoliRewarded(int index)
    {
        ConsoliAds.Instance.ShowRewardedVideo(index);
        yield return new WaitForSeconds(0f);
    }

    void OnEnable()
    {
        // Shows banner 8 each time the menu object is enabled.
        StartCoroutine("CallConsoliBanner",8);
    }

    void Start()
    {

        Time.timeScale = 1;
        // A fresh install unlocks only level 1.
        LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
        // Missing settings default to 1, which applies HighQ.
        graphicsQuality=PlayerPrefs.GetInt("Graphics",1);

        if (graphicsQuality == 1)
        {
            HighQ();
        }
        else if (graphicsQuality == 0)
        {
            LowQ();
        }

        // When another scene sets selectionshow, the menu opens straight on level select, so the
        // level-select items open instead of the main items.
        if(selectionshow==false)
        MainCall();
        else
        for (int i = 0; i < LSItems.Length; i++)
        {
            LSItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", LSItems[i].GetComponent<PlayUIAnim>().delay);
        }

        // Example: LevelsUnlocked 3 makes the first three level buttons interactable. allLevels
        // needs at least that many entries.
        for (int i = 0; i < LevelsUnlocked; i++)
        {
            allLevels[i].GetComponent<Button>().interactable = true;
        }

    }


    public void CallRateUsPanel()
    {
        RateUsPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void MainCall()
    {
        for (int i = 0; i < MMItems.Length; i++)
        {
            // Each item plays its animation after its own delay.
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
    }

    public void PlayButton()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        StartCoroutine("MMToLS");
        StartCoroutine("CallConsoliInterstitial",1);
    }

    public void More()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }

    public void Rate()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
        // Saves RatePanel as 1 and clears ShowRateUs for the session.
        PlayerPrefs.SetInt("RatePanel", 1);
        ShowRateUs = false;
    }

    public void NinjaWarLord()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
    }

    public void PrivacyPolicy()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("http://games.example/privacy.html");
    }

    /// <summary>
    /// Timeline is fade toggle, 1 s, toggle and show loading, 3 s, toggle, 1 s, show level select,
    /// then a final toggle: about 5 s in all.
    /// </summary>
    public IEnumerator MMToLS()
    {
        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        yield return new WaitForSeconds(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        loading.SetActive(true);
        MMPanel.SetActive(false);
        yield return new WaitForSeconds(3f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        LSPanel.SetActive(true);
        loading.SetActive(false);

        for (int i = 0; i < LSItems.Length; i++)
        {
            LSItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", LSItems[i].GetComponent<PlayUIAnim>().delay);
        }

        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

    }

    public void BackToMM()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        StartCoroutine("LSToMM");
        StartCoroutine("CallConsoliInterstitial",0);
    }

    /// <summary>
    /// Shorter reverse path: fade toggle, 1 s, swap panels, replay the main items, and toggle
    /// again.
    /// </summary>
    public IEnumerator LSToMM()
    {
        for (int i = 0; i < LSItems.Length; i++)
        {
            LSItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", LSItems[i].GetComponent<PlayUIAnim>().delay);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        LSPanel.SetActive(false);
        MMPanel.SetActive(true);

        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    //For Rewarded Video
    public void SetRewardedPopup(int levelno)
    {
        currentLevel=levelno;
        // Example: with LevelsAttempted saved as 2, tapping level 3 opens popup index 2 if one
        // exists, while tapping level 2 loads at once. Here the default read is 1.
        if (currentLevel > PlayerPrefs.GetInt("LevelsAttempted", 1) && RewardedVideoPopups[currentLevel - 1] != null)
        {
            ShowRewardedVideoPopup(currentLevel);
        }
        else
        {
            LoadLevel(levelno);
        }
    }
    
    public void ShowRewardedVideoPopup(int levelno)
    {
        // Opens the popup for currentLevel; levelno is not used.
        RewardedVideoPopups[currentLevel - 1].GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
    
    public void ShowRewardedVideo()
    {
        StartCoroutine("CallConsoliRewarded",6);
    }
    
    public void CancelRewardedVideoPopup()
    {
        RewardedVideoPopups[currentLevel - 1].GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void RewardedVideoCompleted()
    {
        StartCoroutine("LoadingLevelAfterRewarded");
        StartCoroutine("HideConsoliBanner");
    }

    public IEnumerator LoadingLevelAfterRewarded()
    {
        // Records the highest level started, so later taps on this level skip the popup.
        if (currentLevel > PlayerPrefs.GetInt("LevelsAttempted", 0))
        {
            PlayerPrefs.SetInt("LevelsAttempted", currentLevel);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        LSPanel.SetActive(false);
        MMPanel.SetActive(false);

        loading.SetActive(true);
        // The loading object must have a child named hints with a hintLoading component. That
        // component's ShowHints runs during the 15 s wait.
        loading.transform.FindChild("hints").GetComponent<hintLoading>().StartCoroutine("ShowHints");

        yield return new WaitForSeconds(15f);
        // Loads the scene whose build index equals the level number.
        SceneManager.LoadScene(currentLevel);
    }
    
    public void LoadLevel(int levelno)
    {
        // Starts the load, interstitial 2 and hiding the banner together.
        StartCoroutine("LoadingLevel", levelno);
        StartCoroutine("CallConsoliInterstitial",2);
        StartCoroutine("HideConsoliBanner");
    }

    public IEnumerator LoadingLevel(int levelno)
    {
        if (levelno > PlayerPrefs.GetInt("LevelsAttempted", 0))
        {
            PlayerPrefs.SetInt("LevelsAttempted", levelno);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        LSPanel.SetActive(false);
        MMPanel.SetActive(false);

        loading.SetActive(true);
        loading.transform.FindChild("hints").GetComponent<hintLoading>().StartCoroutine("ShowHints");

        yield return new WaitForSeconds(15f);
        SceneManager.LoadScene(levelno);
    }

    public void Settings()
    {
        SettingsPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Only saves 0 and swaps which quality button can be pressed. HighQ does the same with 1.
    /// </summary>
    public void LowQ()
    {
        PlayerPrefs.SetInt("Graphics",0);

        lowQ.interactable = false;
        highQ.interactable = true;

    }

    public void HighQ()
    {
        PlayerPrefs.SetInt("Graphics",1);

        lowQ.interactable = true;
        highQ.interactable = false;
    }
}
