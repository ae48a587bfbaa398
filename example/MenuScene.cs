// The host's menu scene (build index 0), built in code with the real scripts and the values a Unity scene would hold.
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
    public static loading Loading;
    public static MainMenuController Menu;
    public static hintLoading Hints;
    public static RotateLoading Spinner;

    public static void Build()
    {
        GameObject environment = Make("Environment", null, false);
        GameObject character = Make("Character", null, false);
        GameObject levelSelectionBack = Make("LevelSelectionBack", null, false);

        // The splash: disclaimer and its fade panel (open, so loading.Start's first fade closes it).
        GameObject splash = Make("loading");
        Loading = splash.AddComponent<loading>();
        Loading.disclaimer = Make("Disclaimer", splash);
        Loading.fadePanel = Tweened("SplashFade", splash, true, 0f);
        Loading.LevelSelectionBack = levelSelectionBack;
        Loading.Environment = environment;
        Loading.Character = character;

        GameObject mainmenu = Make("Mainmenu", null, false);
        Loading.Mainmenu = mainmenu;
        Menu = mainmenu.AddComponent<MainMenuController>();
        mainmenu.AddComponent<AudioSource>();
        Menu.Button_Sound = AudioClip.Create("Button_Sound", 22050, 1, 44100, false);

        // Main menu items start closed; MainCall opens them one after another.
        Menu.MMPanel = Make("MMPanel", mainmenu, false);
        Menu.MMItems = new GameObject[4];
        string[] mmItems = { "PlayButton", "SettingsButton", "MoreButton", "RateButton" };
        for (int i = 0; i < mmItems.Length; i++)
            Menu.MMItems[i] = Tweened(mmItems[i], Menu.MMPanel, false, 0.1f * i);

        Menu.LSPanel = Make("LSPanel", mainmenu, false);
        Menu.LSItems = new[] { Tweened("LSTitle", Menu.LSPanel, false, 0f), Tweened("BackButton", Menu.LSPanel, false, 0.2f) };
        Menu.allLevels = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            Menu.allLevels[i] = Make("Level" + (i + 1), Menu.LSPanel);
            Menu.allLevels[i].AddComponent<Button>().interactable = false;
        }

        Menu.FadePanel = Tweened("FadePanel", mainmenu, false);

        // The loading screen shown between menu screens and before a level, with hints and a spinner.
        Menu.loading = Make("LoadingScreen", mainmenu, false);
        GameObject hints = Make("hints", Menu.loading);
        Hints = hints.AddComponent<hintLoading>();
        Hints.hints = new[] { "Throw blades to web an enemy.", "Sneak up behind an enemy for a knockout.", "Pick a car's lock to drive it." };
        Hints.isLinear = true;
        Hints.hint_text = Make("HintText", hints);
        Hints.hint_text.AddComponent<Text>().text = Hints.hints[0];
        Spinner = Make("Spinner", Menu.loading).AddComponent<RotateLoading>();
        Spinner.speed = 150f;

        Menu.NG_Splash = Make("NG_Splash", mainmenu, false);
        Menu.SettingsPanel = Tweened("SettingsPanel", mainmenu, false);
        Menu.lowQ = Make("LowQ", Menu.SettingsPanel).AddComponent<Button>();
        Menu.highQ = Make("HighQ", Menu.SettingsPanel).AddComponent<Button>();
        Menu.RateUsPanel = Tweened("RateUsPanel", mainmenu, false);

        // Levels 3 and 5 ask for a rewarded video the first time; the others load straight away.
        Menu.RewardedVideoPopups = new GameObject[10];
        Menu.RewardedVideoPopups[2] = Tweened("RewardedPopup3", mainmenu, false);
        Menu.RewardedVideoPopups[4] = Tweened("RewardedPopup5", mainmenu, false);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    // An EasyTween object; with a delay it also gets a PlayUIAnim.
    static GameObject Tweened(string name, GameObject parent, bool active, float delay = -1f)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<EasyTween>();
        if (delay >= 0f)
            go.AddComponent<PlayUIAnim>().delay = delay;
        return go;
    }
}
