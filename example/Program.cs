// The start: the host's part of the Unity player. It registers the scenes built in code, loads the
// menu and plays a scripted session by stepping the engine and calling what UI buttons, animation
// events and the ad SDK's callbacks would call. It prints the scripts' own log lines and the state
// it reads back, and exits non-zero when a step of the session did not happen.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Incremented by Check. Main returns exit code 1 when it is non-zero.
    /// </summary>
    static int failures;

    // Scene 0 is the menu; scenes 1-8 are the levels.
    public static void Register()
    {
        // Index 0 is the menu. All eight level indices share LevelScene.Build, so no level here
        // plays the intro cutscene.
        Engine.Scenes[0] = MenuScene.Build;
        for (int level = 1; level <= 8; level++)
            Engine.Scenes[level] = LevelScene.Build;
    }

    static void Check(bool done, string what)
    {
        Console.WriteLine((done ? "  ok: " : "  FAILED: ") + what);
        if (!done)
            failures++;
    }

    public static int Main()
    {
        Register();
        Console.WriteLine("== Splash (prefs from earlier runs kept: LevelsUnlocked " + PlayerPrefs.GetInt("LevelsUnlocked", 1) + ")");
        Engine.Load(0);
        // 12.5 s is 750 frames, since Engine.Run steps at 60 frames per second.
        Engine.Run(12.5f);
        MainMenuController menu = MenuScene.Menu;
        Check(menu.gameObject.activeSelf && menu.MMPanel.activeSelf && !MenuScene.Loading.gameObject.activeSelf, "main menu shown after the splash");

        Console.WriteLine("== Play: level select");
        menu.PlayButton();
        Engine.Run(5.5f);
        Check(menu.LSPanel.activeSelf && !menu.MMPanel.activeSelf, "level select shown");

        Console.WriteLine("== Level 1 chosen: loading screen with hints");
        // Chooses level 1.
        menu.SetRewardedPopup(1);
        Engine.Run(8f);
        Check(menu.loading.activeSelf, "loading screen shown, hint: " + MenuScene.Hints.GetComponentInChildren<UnityEngine.UI.Text>().text);
        // Together with the 8 s before, this gives 16.5 s after the choice before the level-1 load
        // is checked.
        Engine.Run(8.5f);
        Check(Application.loadedLevel == 1, "level 1 loaded");

        Console.WriteLine("== Level 1 intro");
        UIController ui = LevelScene.UI;
        // One frame runs Start on every new script, then the first Update.
        Engine.Step();
        Check(ui.levelTitle.activeSelf, "level title opened");
        Engine.Run(5.2f);
        Check(LevelScene.PlayerCam.GetComponent<Camera>().enabled && ui.Tutorial_Intro_Panel.activeSelf, "player camera on, tutorial shown");
        // Calls the tween directly, as the tutorial's close button would.
        ui.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        Engine.Run(0.6f);
        Check(!ui.FadePanel.activeSelf && !ui.Tutorial_Intro_Panel.activeSelf, "fade lifted, tutorial closed");

        Console.WriteLine("== Cash pickup");
        Rigidbody body = LevelScene.Player.GetComponent<Rigidbody>();
        // Moving 2 units/s along x for 1.5 s carries the hero about 3 units, onto the cash at x =
        // 3; the velocity is then zeroed.
        body.velocity = new Vector3(2f, 0f, 0f);
        Engine.Run(1.5f);
        body.velocity = Vector3.zero;
        Check(ui.cash_text_UI.GetComponent<UnityEngine.UI.Text>().text == "100", "cash shown: " + ui.cash_text_UI.GetComponent<UnityEngine.UI.Text>().text);

        Console.WriteLine("== Fight: blades thrown at the enemy");
        // At most five throws, stopping as soon as the enemy is dead. Each throw is start, one
        // frame, fire, 60 frames, end, one frame, the pacing the animation events would give.
        for (int throws = 1; throws <= 5 && !LevelScene.Enemy.isDead; throws++)
        {
            LevelScene.Hero.ThrowBladesStart();
            Engine.Step();
            LevelScene.Hero.ThrowBladesFire();
            Engine.Run(1f);
            LevelScene.Hero.ThrowBladesEnd();
            Engine.Step();
            Console.WriteLine("  blade " + throws + ": enemy health " + LevelScene.Enemy.GetComponent<HealthManager>().health);
        }
        Check(LevelScene.Enemy.isDead && LevelScene.GM.enemiesDefeated == 1, "enemy dead, kills: " + LevelScene.GM.enemiesDefeated);

        Console.WriteLine("== Level complete");
        // Called directly, followed by one frame before the panel is checked.
        ui.LevelComplete();
        Engine.Step();
        Check(ui.LevelCompletePanel.activeSelf, "level complete panel shown, LevelsUnlocked " + PlayerPrefs.GetInt("LevelsUnlocked", 1));

        Console.WriteLine("== Next level: back to level select");
        ui.LoadNextLevel();
        // 11.5 s for the next-level flow to bring the menu back as scene 0.
        Engine.Run(11.5f);
        Check(Application.loadedLevel == 0 && MenuScene.Menu.LSPanel.activeSelf && MenuScene.Menu.LSItems[1].activeSelf, "menu opened on level select, with its items");

        Console.WriteLine("== Ad requests: " + string.Join(", ", ConsoliAds.Instance.Requests));
        Console.WriteLine(failures == 0 ? "Session played to its end." : failures + " step(s) of the session failed.");
        return failures == 0 ? 0 : 1;
    }
}
