/*
 * Runs the menu scene, scene 0, through the splash, main menu, level select, quality buttons,
 * rewarded gating, rate-us and loading hints. It checks panels, PlayerPrefs and the recorded ad
 * requests. Back and Reload rebuild the menu with chosen PlayerPrefs and static flags, as on the
 * way back from a level. The small helpers read a button's interactable flag or the current hint
 * text. The timings are the simulated seconds the menu must take before each panel or item
 * appears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using M = MenuScene;

public class MenuJobs
{
	/// <summary>
	/// The ad requests in the order they were made; tests read the newest ones with ^1 and ^2...
	/// </summary>
	static List<string> Ads => ConsoliAds.Instance.Requests;
	static Text HintText => M.Hints.hint_text.GetComponent<Text>();
	static bool Clickable(Button b) => b.interactable;
	static bool LevelOpen(int i) => Clickable(M.Menu.allLevels[i].GetComponent<Button>());

	// Level select as after a level, n levels unlocked
	static MainMenuController Back(int n)
	{
		// Sets selectionshow and the unlock count before reloading, so the menu starts on level
		// select with n levels unlocked.
		Host.Start(0);
		MainMenuController.selectionshow = true;
		PlayerPrefs.SetInt("LevelsUnlocked", n);
		Reload();
		return M.Menu;
	}

	/// <summary>
	/// Loads scene 0 and runs one step, so its start-up has finished before any check.
	/// </summary>
	static void Reload()
	{
		Engine.Load(0);
		Engine.Step();
	}

	// A1: splash to main menu (1 level open)
	[Fact]
	public void Splash()
	{
		Host.Start(0);
		var l = M.Loading;
		// Splash timeline: at 4.9 s the disclaimer shows and no ad has been requested. By 6.1 s it
		// is gone and interstitial 0 is the first request. The menu is still off at 11.9 s and on
		// by 12.1 s, with level 1 locked by default.
		Engine.Run(4.9f);
		Assert.True(l.disclaimer.activeSelf && Ads.Count == 0);
		Engine.Run(1.2f);
		Assert.Equal("Interstitial 0", Ads[0]);
		Assert.False(l.disclaimer.activeSelf);
		Engine.Run(5.8f);
		Assert.False(l.Mainmenu.activeSelf);
		Engine.Run(0.2f);
		Assert.True(M.Menu.MMPanel.activeInHierarchy && l.Environment.activeSelf);
		Assert.False(l.gameObject.activeSelf || LevelOpen(1));
	}

	// A2: back from a level: level select with its items, rate-us at 3
	[Fact]
	public void BackFromLevel()
	{
		var m = Back(3);
		// Coming back from a level skips both the splash and the main menu and requests
		// interstitial 1. With 3 levels unlocked the rate-us panel shows.
		Assert.False(M.Loading.gameObject.activeSelf || m.MMPanel.activeSelf);
		Assert.True(m.LSPanel.activeInHierarchy && m.RateUsPanel.activeSelf);
		Assert.Contains("Interstitial 1", Ads);
		Engine.Run(0.3f);
		Assert.True(m.LSItems[0].activeSelf && m.LSItems[1].activeSelf);
		m.BackToMM();
		Engine.Run(1.5f);
		// Going back and pressing Play again must bring the level-select items in anew.
		m.PlayButton();
		Engine.Run(5.5f);
		Assert.True(m.LSItems[0].activeSelf && m.LSItems[1].activeSelf);
	}

	// A3: menu start: levels, quality buttons, items in
	[Fact]
	public void MenuStart()
	{
		Host.Start(0);
		PlayerPrefs.SetInt("LevelsUnlocked", 2);
		Engine.Run(12.1f);
		var m = M.Menu;
		// With 2 unlocked, levels 0 and 1 are open and 2 is not. Only the low-quality button is
		// clickable, so high quality is the current choice. Main menu item 3 appears between 12.1
		// and 12.45 s.
		Assert.True(LevelOpen(0) && LevelOpen(1) && Clickable(m.lowQ));
		Assert.False(LevelOpen(2) || Clickable(m.highQ) || m.MMItems[3].activeSelf);
		Engine.Run(0.35f);
		Assert.True(m.MMItems[3].activeSelf);
	}

	// A4: menu to level select and back
	[Fact]
	public void MenuToLevelSelect()
	{
		Host.Start(0);
		Engine.Run(12.5f);
		var m = M.Menu;
		m.PlayButton();
		// Play requests interstitial 1 at once. Loading shows by 1.1 s, and level select appears
		// between 4.9 and 5.4 s. BackToMM requests interstitial 0.
		Assert.Equal("Interstitial 1", Ads[^1]);
		Engine.Run(1.1f);
		Assert.True(m.loading.activeSelf && !m.MMPanel.activeSelf);
		Engine.Run(3.8f);
		Assert.False(m.LSPanel.activeSelf);
		Engine.Run(0.5f);
		Assert.True(m.LSPanel.activeSelf && m.LSItems[1].activeSelf && !m.loading.activeSelf);
		m.BackToMM();
		Assert.Equal("Interstitial 0", Ads[^1]);
		Engine.Run(1.5f);
		Assert.True(!m.LSPanel.activeSelf && m.MMPanel.activeSelf && m.MMItems[3].activeSelf);
	}

	// A5: quality stored and restored; Graphics 7 leaves both buttons
	[Fact]
	public void Quality()
	{
		// LowQ is stored and survives a reload. HighQ stores Graphics as 1. A stored value that is
		// neither choice, such as 7, leaves both buttons clickable.
		var m = Back(1);
		m.LowQ();
		Assert.True(!Clickable(m.lowQ) && Clickable(m.highQ));
		Reload();
		m = M.Menu;
		Assert.True(!Clickable(m.lowQ) && Clickable(m.highQ));
		m.HighQ();
		Assert.Equal(1, PlayerPrefs.GetInt("Graphics"));
		Assert.True(Clickable(m.lowQ) && !Clickable(m.highQ));
		PlayerPrefs.SetInt("Graphics", 7);
		Reload();
		Assert.True(Clickable(M.Menu.lowQ) && Clickable(M.Menu.highQ));
	}

	// A6: play levels 2 and 4 (no popup: no asking)
	[Fact]
	public void PlayLevel()
	{
		var m = Back(1);
		// Level 2 is played directly. LevelsAttempted becomes 2, and interstitial 2 then
		// HideBanner are requested. Hint 1 shows at 4.1 s, and the scene is still 0 at 15.9 s but
		// 2 at 16.1 s. Level 4 then also loads directly by 16.1 s.
		m.SetRewardedPopup(2);
		Assert.Equal(2, PlayerPrefs.GetInt("LevelsAttempted"));
		Assert.Equal(new[] { "Interstitial 2", "HideBanner" }, Ads[^2..]);
		Engine.Run(1.1f);
		Assert.True(m.loading.activeSelf && !m.LSPanel.activeSelf);
		Engine.Run(3f);
		Assert.Equal(M.Hints.hints[1], HintText.text);
		Engine.Run(11.8f);
		Assert.Equal(0, Application.loadedLevel);
		Engine.Run(0.2f);
		Assert.Equal(2, Application.loadedLevel);
		Reload();
		M.Menu.SetRewardedPopup(4);
		Engine.Run(16.1f);
		Assert.Equal(4, Application.loadedLevel);
	}

	// A7: rewarded gate: cancel level 5, watch for level 3
	[Fact]
	public void RewardedGate()
	{
		var m = Back(1);
		var p = m.RewardedVideoPopups;
		// Level 5 opens popup 4 and level 3 opens popup 2. Cancelling hides the popup within 0.6
		// s. Watching requests RewardedVideo 6, and completion requests HideBanner, stores 3 as
		// attempted and loads scene 3 by 16.1 s.
		m.SetRewardedPopup(5);
		Assert.True(p[4].activeSelf);
		m.CancelRewardedVideoPopup();
		Engine.Run(0.6f);
		Assert.False(p[4].activeSelf);
		m.SetRewardedPopup(3);
		Assert.True(p[2].activeSelf);
		m.ShowRewardedVideo();
		Assert.Equal("RewardedVideo 6", Ads[^1]);
		m.RewardedVideoCompleted();
		Assert.Equal("HideBanner", Ads[^1]);
		Assert.Equal(3, PlayerPrefs.GetInt("LevelsAttempted"));
		Engine.Run(16.1f);
		Assert.Equal(3, Application.loadedLevel);
	}

	// A8: settings, rate-us panel, link buttons
	[Fact]
	public void MenuButtons()
	{
		var m = Back(1);
		m.NinjaWarLord();
		Assert.True(m.GetComponent<AudioSource>().isPlaying);
		m.Settings();
		m.CallRateUsPanel();
		Assert.True(m.SettingsPanel.activeSelf && m.RateUsPanel.activeSelf);
		// Console output is captured so the three link calls can be matched in order. The same
		// calls leave RatePanel at 1 and ShowRateUs off.
		var o = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		m.Rate();
		m.More();
		m.PrivacyPolicy();
		Console.SetOut(o);
		Assert.Matches("OpenURL: .*details.*\n.*dev\\?id.*\n.*privacy", w.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("RatePanel"));
		Assert.False(MainMenuController.ShowRateUs);
	}

	// A9: hints every 3 s, in real time at timeScale 0
	[Fact]
	public void Hints()
	{
		Back(1).loading.SetActive(true);
		var h = M.Hints.hints;
		// Even with timeScale at 0, hint 0 stays until 2.9 s, hint 1 shows by 3.1 s and hint 2 by
		// 6.1 s.
		Time.timeScale = 0;
		M.Hints.StartCoroutine("ShowHints");
		Engine.Run(2.9f);
		Assert.Equal(h[0], HintText.text);
		Engine.Run(0.2f);
		Assert.Equal(h[1], HintText.text);
		Engine.Run(3f);
		Assert.Equal(h[2], HintText.text);
	}

	// A10: spinner turns speed/75 degrees a frame
	[Fact]
	public void Spinner()
	{
		Back(1).loading.SetActive(true);
		// A 0.5 s step followed by a normal step must leave the spinner at 4 degrees on z, to
		// three places.
		Engine.Step(0.5f);
		Engine.Step();
		Assert.Equal(4f, M.Spinner.transform.localEulerAngles.z, 3);
	}

	// Rule: rate-us only at 3, 5, 7 unlocked, ShowRateUs, RatePanel 0
	[Fact]
	public void RateUsRule()
	{
		// Each tuple is the unlock count, ShowRateUs, RatePanel and whether the panel shows. Only
		// 3, 5 or 7 unlocked, with ShowRateUs on and RatePanel 0, bring the panel up. So 4 and 1
		// don't, and neither does 3 with the flag off or with RatePanel already 1.
		foreach (var (n, s, r, e) in new[] { (5, true, 0, true), (7, true, 0, true), (4, true, 0, false), (1, true, 0, false), (3, false, 0, false), (3, true, 1, false) })
		{
			Back(n);
			MainMenuController.ShowRateUs = s;
			PlayerPrefs.SetInt("RatePanel", r);
			Reload();
			Assert.Equal(e, M.Menu.RateUsPanel.activeSelf);
		}
	}

	// Rule: LevelsAttempted defaults 1 to ask, 0 to store; never lowered
	[Fact]
	public void AttemptedRule()
	{
		var m = Back(1);
		// Popup slot 0 now points to slot 2's object, so one reference can watch both the level 1
		// and the level 3 requests.
		var p = m.RewardedVideoPopups[0] = m.RewardedVideoPopups[2];
		// Level 1 with nothing stored shows no popup and stores 1. With 4 stored, choosing level 3
		// shows no popup and keeps 4.
		m.SetRewardedPopup(1);
		Assert.False(p.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelsAttempted"));
		PlayerPrefs.SetInt("LevelsAttempted", 4);
		m.SetRewardedPopup(3);
		Assert.False(p.activeSelf);
		Assert.Equal(4, PlayerPrefs.GetInt("LevelsAttempted"));
	}

	// Rule: hints wrap in order (blank pass at the end), or vary at random
	[Fact]
	public void HintRule()
	{
		Back(1).loading.SetActive(true);
		var h = M.Hints;
		// Starting from index 1, the linear order shown is 2, 2, 0, 1. Index 2 stays for one extra
		// 3 s pass before the order wraps to 0.
		h.hintsIndex = 1;
		h.StartCoroutine("ShowHints");
		foreach (var i in new[] { 2, 2, 0, 1 })
		{
			Engine.Run(3f);
			Assert.Equal(h.hints[i], HintText.text);
		}
		// After switching to random, 15 samples taken 3 s apart must include more than one
		// distinct hint.
		h.isLinear = false;
		Engine.Run(3f);
		var seen = new HashSet<string>();
		for (int k = 0; k < 15; k++, seen.Add(HintText.text))
			Engine.Run(3f);
		Assert.True(seen.Count > 1);
	}
}
