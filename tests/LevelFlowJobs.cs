/*
 * Steps the level scene through its scripted flow and checks panels, cameras and stored progress
 * at set simulated times. That flow covers the intro title, cutscene chains, pause, completion,
 * failure, the timer and the escape sequence. Static LevelScene members are used directly. Cut
 * puts a cutscene build in place of scene 2 and clones its first shot, so chains of any length can
 * be timed. Restored holds the state that every finished cutscene must hand back. Ad requests are
 * read as strings, so each screen is checked for the interstitial number it asked for.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

public class LevelFlowJobs
{
	/// <summary>
	/// Makes a named object, inactive when on is false. Components added to an inactive object
	/// don't start until the test activates it, so their fields can be set first.
	/// </summary>
	static GameObject Go(string n, bool on = true)
	{
		var g = new GameObject(n);
		g.SetActive(on);
		return g;
	}

	// The cutscene level, its shot played n times.
	static void Cut(int n)
	{
		Host.Start(1);
		// Scene 2 is swapped before loading, so this run gets the cutscene build.
		Engine.Scenes[2] = BuildWithCutscene;
		Engine.Load(2);
		var s = Cutscenes.Intro_CutScenes[0];
		// Keeps the original shot as element 0 and appends n - 1 clones of it. With n of 0 the
		// chain has no shots at all.
		Cutscenes.Intro_CutScenes = Enumerable.Range(0, n).Select(i => i < 1 ? s : Object.Instantiate(s)).ToArray();
	}

	/// <summary>
	/// A finished cutscene must have restored all of this: the music tween and background audio,
	/// the player camera, the minimap GUI and the tutorial panel. The cutscene and fade panels must
	/// be hidden.
	/// </summary>
	static void Restored()
	{
		var m = GM.AudioManager.transform;
		Assert.True(m.Find("BGMusic").GetComponent<TweenVolume>().enabled && m.Find("BGAudio").gameObject.activeSelf
			&& PlayerCam.GetComponent<Camera>().enabled && UI.Tutorial_Intro_Panel.activeSelf
			&& GM.minimapCam.GetComponent<GUIManager>().enabled && !UI.CutSceneSamaan.activeSelf && !UI.FadePanel.activeSelf);
	}

	// B1: level intro without cutscene
	[Fact]
	public void IntroWithoutCutscene()
	{
		Host.Start(1);
		var c = PlayerCam.GetComponent<Camera>();
		Engine.Step();
		Assert.True(UI.levelTitle.activeSelf && !UI.CutSceneSamaan.activeSelf);
		// The title shows at once and plays its sound by 2.6 s. By 3.1 s it is hidden while the
		// fade covers a disabled camera. By 5.6 s the fade is gone, the camera is back and the
		// tutorial is up.
		Engine.Run(2.6f);
		Assert.True(UI.levelTitle.GetComponent<AudioSource>().isPlaying);
		Engine.Run(0.5f);
		Assert.True(!UI.levelTitle.activeSelf && UI.FadePanel.activeSelf && !c.enabled);
		Engine.Run(2.5f);
		Assert.True(!UI.FadePanel.activeSelf && c.enabled && UI.Tutorial_Intro_Panel.activeSelf);
	}

	// B2: two intro cutscenes, one text of each kind
	[Fact]
	public void IntroCutscenes()
	{
		Cut(2);
		var s = Cutscenes.Intro_CutScenes;
		var e = Go("E", false);
		Cutscenes.ActiveEnemies = new[] { e };
		var t = Cutscenes.cutscenes_Texts_Cam[0];
		var b = Cutscenes.cutscenes_Texts_Black[0];
		var f = UI.FadePanel;
		// Timeline: at 5.1 s the first shot is on but the listed enemy is still off, and by 5.4 s
		// the enemy is on. By 6.4 s the camera text shows with the shot's audio. At 10.9 s the
		// text gives way to the fade, and at 12.9 s the black text appears. At 14.9 s the second
		// shot takes over alone, and by 24.2 s everything is off.
		Engine.Run(5.1f);
		Assert.True(s[0].activeSelf && !e.activeSelf);
		Engine.Run(0.3f);
		Assert.True(e.activeSelf && !t.activeSelf);
		Engine.Run(1f);
		Assert.True(t.activeSelf && s[0].GetComponent<AudioSource>().isPlaying && !f.activeSelf);
		Engine.Run(4.5f);
		Assert.True(!t.activeSelf && f.activeSelf && !b.activeSelf);
		Engine.Run(2f);
		Assert.True(b.activeSelf);
		Engine.Run(2f);
		Assert.True(s[1].activeSelf && !f.activeSelf && !b.activeSelf && !s[0].activeSelf);
		Engine.Run(9.3f);
		Assert.False(s[1].activeSelf || t.activeSelf || b.activeSelf);
		Restored();
	}

	// B3: tween-camera cutscene over three coordinates
	[Fact]
	public void TweenCameraCutscene()
	{
		Cut(1);
		Cutscenes.isTweenCamCutscene = true;
		var s = Cutscenes.Intro_CutScenes[0];
		var x = s.transform;
		var t = Cutscenes.cutscenes_Texts_Cam[0];
		s.AddComponent<TweenPosition>();
		s.AddComponent<TweenRotation>();
		var k = s.AddComponent<CutSceneCamTweening>();
		// The per-point durations are 0, 2 and 1. The first point is reached at once. The second
		// moves 10 along z while turning to 40. The third moves 10 up while turning to 80. The
		// checks at 6.5 s and 7.5 s fall mid-segment, and the one at 8.5 s falls exactly on the
		// last point.
		k.TPos_Coordinates = new[] { Vector3.zero, new Vector3(0, 0, 10), new Vector3(0, 10, 10) };
		k.TRot_Coordinates = new[] { Vector3.zero, new Vector3(0, 40, 0), new Vector3(0, 80, 0) };
		k.TPos_Duration = k.TRot_Duration = new[] { 0f, 2f, 1f };
		k.UseDefaultDuration = false;
		Engine.Run(6.5f);
		Assert.InRange(x.localPosition.z, 1, 9);
		Engine.Run(1f);
		Assert.True(t.activeSelf);
		Assert.InRange(x.localPosition.y, 1, 9);
		Assert.InRange(x.localEulerAngles.y, 44, 76);
		Engine.Run(1f);
		Assert.Equal(new Vector3(0, 10, 10), x.localPosition);
		Assert.Equal(80, x.localEulerAngles.y, 3);
		Engine.Run(3.3f);
		// At 11.8 s the text and the player camera are off while the shot is still active. The
		// shot itself ends within another 0.4 s.
		Assert.False(t.activeSelf || PlayerCam.GetComponent<Camera>().enabled || !s.activeSelf);
		Engine.Run(0.4f);
		Assert.False(s.activeSelf);
		Restored();
	}

	// B4: pause and resume, first with no CarCamera
	[Fact]
	public void PauseAndResume()
	{
		Host.Start(1);
		Engine.Step();
		UI.PauseGame();
		// Pausing zeroes both Unity's time scale and the motor's own timeScale and requests
		// interstitial 3. Both are back at 1 after resuming and a 0.6 s run.
		Assert.Equal((0f, 0f), (Time.timeScale, Motor.timeScale));
		Assert.True(UI.PausePanel.activeSelf && !UI.controls.activeSelf);
		Assert.Single(ConsoliAds.Instance.Requests, "Interstitial 3");
		UI.ResumeGame();
		Engine.Run(0.6f);
		Assert.Equal((1f, 1f), (Time.timeScale, Motor.timeScale));
		Assert.True(UI.controls.activeSelf && !UI.PausePanel.activeSelf);
		// A listener on an object named CarCamera, added after the first pause, must be turned off
		// by pause and back on by resume.
		var l = Go("CarCamera").AddComponent<AudioListener>();
		UI.PauseGame();
		Assert.False(l.enabled);
		UI.ResumeGame();
		Assert.True(l.enabled);
	}

	// B5: level complete, then next level, the game's end at scene 8, restart, main menu
	[Fact]
	public void LevelCompleteAndAfter()
	{
		Host.Start(1);
		Engine.Step();
		// Completing scene 1 stores 2 as LevelsUnlocked and requests interstitial 4.
		UI.LevelComplete();
		Assert.True(UI.LevelCompletePanel.activeSelf && !UI.InGameUI.activeSelf && !UI.vehicleControls.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
		Assert.Single(ConsoliAds.Instance.Requests, "Interstitial 4");
		UI.LoadNextLevel();
		// Next level from scene 1 shows loading with selectionshow set, then lands on scene 0.
		Engine.Run(1.1f);
		Assert.True(UI.loading.activeSelf && MainMenuController.selectionshow);
		Engine.Run(10f);
		Assert.Equal(0, Application.loadedLevel);
		// From scene 8 the next level also leads to scene 0, but selectionshow stays off.
		Engine.Load(8);
		MainMenuController.selectionshow = false;
		UI.LoadNextLevel();
		Engine.Run(9.1f);
		Assert.True(Application.loadedLevel == 0 && !MainMenuController.selectionshow);
		Engine.Load(3);
		var u = UI;
		// Restart reloads scene 3, so LevelScene then holds a new UI instance rather than the
		// captured one.
		u.Restart();
		Engine.Step();
		Assert.True(Application.loadedLevel == 3 && u != UI);
		MainMenuController.selectionshow = true;
		UI.GoToMainMenu();
		Engine.Step();
		Assert.True(Application.loadedLevel == 0 && !MainMenuController.selectionshow);
	}

	// B6: level failed after a delay
	[Fact]
	public void LevelFailed()
	{
		Host.Start(1);
		Engine.Step();
		// LevelFailed runs as a coroutine with a 2 s delay. The panel is hidden at 1.9 s and shown
		// at 2.1 s, with interstitial 5 requested.
		GM.StartCoroutine("LevelFailed", 2);
		Engine.Run(1.9f);
		Assert.False(UI.LevelFailedPanel.activeSelf);
		Engine.Run(0.2f);
		Assert.True(UI.LevelFailedPanel.activeSelf && !UI.InGameUI.activeSelf && !UI.vehicleControls.activeSelf);
		Assert.Single(ConsoliAds.Instance.Requests, "Interstitial 5");
	}

	// B7: level timer counts down; AddTime
	[Fact]
	public void LevelTimer()
	{
		Host.Start(1);
		var x = Clock.TimerText.GetComponent<Text>();
		Engine.Step();
		// After the first step the clock reads 04:59 and loses one second per second. AddTime then
		// adds 150 s, so 04:58 (298 s) becomes 07:28 (448 s).
		Assert.Equal("04:59", x.text);
		Engine.Run(1f);
		Assert.Equal("04:58", x.text);
		Clock.AddTime();
		Engine.Step();
		Assert.Equal("07:28", x.text);
	}

	// B8: drive input switch, there and back
	[Fact]
	public void DriveInputSwitch()
	{
		Host.Start(1);
		Engine.Step();
		// Each call flips the drive input. The first leaves steering off with the button UI shown
		// and the second brings steering back, so the scene starts in steering mode.
		foreach (var b in new[] { false, true })
		{
			UI.ChangeDriveInput();
			Assert.Equal((b, b, !b), (UIController.isSteering, UI.steerUI_Car.activeSelf, UI.buttonUI_Car.activeSelf));
		}
	}

	// B9: escape cutscene
	[Fact]
	public void EscapeCutscene()
	{
		Host.Start(1);
		Engine.Run(5.1f);
		var g = Go("Escape", false);
		g.AddComponent<Animator>();
		var a = g.AddComponent<StartAnimation>();
		var s = g.AddComponent<AudioSource>();
		var v = g.AddComponent<TweenVolume>();
		var p = g.AddComponent<TweenPosition>();
		// Every effect component starts disabled, so the checks can see the cutscene enable each
		// one at its time.
		a.enabled = s.enabled = v.enabled = p.enabled = false;
		var e = g.AddComponent<L2EscapeCutScene>();
		var t = e.Thrusters = new[] { Go("T1").AddComponent<ParticleSystem>(), Go("T2").AddComponent<ParticleSystem>() };
		var c = e.CutSceneCam = Go("CutCam", false);
		e.ItemsToDisable = new[] { Go("I1"), Go("I2") };
		// Activating the object starts the escape sequence. Stick input, the in-game UI, the
		// minimap GUI and the listed items all go off within one step.
		g.SetActive(true);
		Engine.Step();
		Assert.False(Motor.receiveLeftStickInput || UI.InGameUI.activeSelf || GM.minimapCam.GetComponent<GUIManager>().enabled || e.ItemsToDisable.Any(i => i.activeSelf));
		// Timeline: the fade shows by 1.9 s with the cutscene camera still off. At 2.1 s that
		// camera replaces the player camera, and by 4.7 s the fade is gone. By 5.7 s the
		// animation, audio, volume tween and both thrusters run, but not the position tween, which
		// starts by 13.7 s. The level is complete by 21.7 s.
		Engine.Run(1.9f);
		Assert.True(UI.FadePanel.activeSelf && !c.activeSelf);
		Engine.Run(0.2f);
		Assert.True(c.activeSelf && !PlayerCam.activeSelf);
		Engine.Run(2.6f);
		Assert.True(!UI.FadePanel.activeSelf && !a.enabled && !t[1].isPlaying);
		Engine.Run(1f);
		Assert.True(a.enabled && s.enabled && v.enabled && t.All(i => i.isPlaying) && !p.enabled);
		Engine.Run(8f);
		Assert.True(p.enabled);
		Engine.Run(8f);
		Assert.True(UI.LevelCompletePanel.activeSelf);
	}

	// Rule: LevelsUnlocked raised only when stored <= scene < 8
	[Fact]
	public void UnlockRule()
	{
		Host.Start(1);
		// Each triple is the stored LevelsUnlocked, the scene completed and the stored value
		// afterwards. The value becomes scene + 1 only when stored <= scene < 8. So (2, 5) gives
		// 6, (4, 3) keeps 4, and both (8, 8) and (3, 8) keep what was stored.
		foreach (var (v, l, w) in new[] { (0, 1, 2), (3, 3, 4), (2, 5, 6), (4, 3, 4), (7, 7, 8), (8, 8, 8), (3, 8, 3) })
		{
			Engine.Load(l);
			PlayerPrefs.SetInt("LevelsUnlocked", v);
			UI.LevelComplete();
			Assert.Equal(w, PlayerPrefs.GetInt("LevelsUnlocked"));
		}
	}

	// Rule: the timer's mm:ss truncates; it fails the level once at zero
	[Fact]
	public void TimerRule()
	{
		Host.Start(1);
		var x = Clock.TimerText.GetComponent<Text>();
		// Each pair is a remaining time and the text shown after one step's countdown, with
		// minutes and seconds truncated. 125.7 shows 02:05, 60 drops to 00:59, 3600.5 shows 60:00
		// with no hour field, and 1.01 reaches 00:00.
		foreach (var (v, w) in new[] { (125.7f, "02:05"), (60f, "00:59"), (3600.5f, "60:00"), (1.01f, "00:00") })
		{
			Clock.Level_clockTime = v;
			Engine.Step();
			Assert.Equal(w, x.text);
		}
		// Reaching zero turns allowTimer off. The failure panel is still hidden at 1.9 s and shown
		// by 6.9 s, and exactly one interstitial 5 is requested.
		Assert.False(Clock.allowTimer);
		Engine.Run(1.9f);
		Assert.False(UI.LevelFailedPanel.activeSelf);
		Engine.Run(5f);
		Assert.True(UI.LevelFailedPanel.activeSelf);
		Assert.Single(ConsoliAds.Instance.Requests, "Interstitial 5");
	}

	// Rule: the cutscene chain ends after the last one, once
	[Fact]
	public void CutsceneChainRule()
	{
		foreach (var n in new[] { 1, 3 })
		{
			Cut(n);
			var s = Cutscenes.Intro_CutScenes;
			// The run lasts 4.9 s plus 9.3 s per shot, so at that point the last shot is still on
			// and the tutorial isn't shown yet. For n of 3 that is 32.8 s. 0.7 s later the scene
			// must already be restored.
			Engine.Run(4.9f + 9.3f * n);
			Assert.True(s[n - 1].activeSelf && !UI.Tutorial_Intro_Panel.activeSelf);
			Engine.Run(0.7f);
			Restored();
			Engine.Run(10f);
			// Ten more seconds must not restart the chain: currentCutScene stays at n and no shot
			// is active.
			Assert.True(UI.Tutorial_Intro_Panel.activeSelf && n == Cutscenes.currentCutScene && !s.Any(i => i.activeSelf));
		}
	}
}
