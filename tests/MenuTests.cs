// The main menu, settings, leaderboard, store, links and test buttons through the Menu_Main builder and
// the handlers its buttons call, the start's PostScore, and the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Shared state every test reads and sets; World.New in each test starts it fresh.
	/// </summary>
	static PlayerPreferences pp => PlayerPreferences.pp;

	// A new player's way in: the splash, its warning panel's continue, the menu's intro played out.
	static MainMenuUIHandler Menu() {
		// Lets the splash run 4 s, continues past it without showing the warning, gives one 1/30 s
		// frame for Menu_Main to load, then 4 s more so the intro ends and the click blocker
		// drops.
		World.New();
		Engine.LoadScene("Splash");
		Engine.Run(4f);
		Engine.Find<SplashScreen>().LoadNextScene(false);
		Engine.Frame(1f / 30f);
		Engine.Run(4f);
		return Engine.Find<MainMenuUIHandler>();
	}

	/// <summary>
	/// Redirects Console output while act runs and returns what was printed; finally restores the
	/// previous writer even when act throws. Ads, store calls and URL opening report by printing,
	/// so tests assert on this text.
	/// </summary>
	static string Printed(Action act) {
		TextWriter was = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { act(); } finally { Console.SetOut(was); }
		return w.ToString();
	}

	static string Text(string key) => LanguageManager.Instance.GetText(key);

	/// <summary>
	/// The extra second lets the fade started by Escape reach its end alpha before the caller
	/// checks it.
	/// </summary>
	static void Escape() { Engine.KeyDown(KeyCode.Escape); Engine.Run(1f); }

	/// <summary>
	/// Loads the stored data into a second, fresh component, so asserts check what was actually
	/// saved rather than the live pp.
	/// </summary>
	static PlayerPreferences Saved() {
		PlayerPreferences copy = new GameObject("Saved").AddComponent<PlayerPreferences>();
		copy.LoadData();
		return copy;
	}

	[Fact]
	public void MainMenuIntroPanelsAndExit() {
		string shown = Printed(() => Menu());
		MainMenuUIHandler mm = Engine.Find<MainMenuUIHandler>();
		Assert.Contains("Banner ad shown", shown);
		Assert.False(mm.clickBlock.activeSelf);
		Assert.Equal(pp.themeColor, mm.transform.GetChild(2).GetComponent<IntroAnim>().achiev.color);   // faded in by the intro
		Assert.Equal(Text("CM_ACHIEV_RANK1"), mm.rankText.text);
		Assert.Equal("Free version", mm.versionText.text);
		Assert.True(mm.exitHelp.activeSelf);
		Assert.False(mm.exitRate.activeSelf);

		mm.ShowPanelT(1);
		Engine.Run(1f);
		// Panel 1 is how-to-play; after one second its fade is complete, with the panel at alpha 1
		// and the main buttons at 0.
		Assert.Equal((1f, 0f), (mm.howToPlayCG.alpha, mm.buttonsCG.alpha));
		mm.HidePanelT();
		Engine.Run(1f);
		Assert.Equal((0f, 1f), (mm.howToPlayCG.alpha, mm.buttonsCG.alpha));
		Escape();
		Assert.Equal(1f, mm.exitMenu.alpha);
		mm.ExitGameNo();
		Engine.Run(1f);
		Assert.Equal(0f, mm.exitMenu.alpha);
		pp.missionsSuccessful = 3;                        // back later: no intro, the rate prompt
		Engine.LoadScene("Menu_Main");
		Engine.Frame(1f / 30f);
		mm = Engine.Find<MainMenuUIHandler>();
		// Setting missionsSuccessful above swaps which exit prompt is active: exitRate replaces
		// exitHelp.
		Assert.Equal((false, false, true), (mm.clickBlock.activeSelf, mm.exitHelp.activeSelf, mm.exitRate.activeSelf));
		pp.missionsTotal = 4;
		mm.ExitGameYes();
		Assert.True(Engine.QuitRequested);
		// ExitGameYes saves before asking to quit, so a freshly loaded copy reads missionsTotal as
		// 4.
		Assert.Equal(4, Saved().missionsTotal);
	}

	[Fact]
	public void EscapeStepsBackResetSettingsNoneExit() {
		MainMenuUIHandler mm = Menu();
		mm.ShowPanelT(0);
		Engine.Run(1f);
		mm.ResetGame();
		Engine.Run(1f);
		// Panel 0 is settings; the reset confirmation opens over it and hides it.
		Assert.Equal((1f, 0f), (mm.resetMenu.alpha, mm.settingsMenu.alpha));
		Escape();
		Assert.Equal((0f, 1f), (mm.resetMenu.alpha, mm.settingsMenu.alpha));
		Escape();
		// Escape unwinds one level per press: reset to settings, settings to the main buttons with
		// no panel selected, and only then the exit dialog.
		Assert.Equal((0f, 1f, null), (mm.settingsMenu.alpha, mm.buttonsCG.alpha, mm.curPanelSelected));
		Escape();
		Assert.Equal(1f, mm.exitMenu.alpha);
	}

	[Fact]
	public void SettingsAreSavedAndShown() {
		MainMenuUIHandler mm = Menu();
		Settings s = mm.settings;
		mm.ShowPanelT(0);
		mm.SoundSwitch();
		Assert.True(AudioHandler.ah.music.mute);
		Assert.Equal("soundoff", s.musicButton.sprite.name);
		mm.TipSwitch();
		Assert.Equal("tipoff", s.tipButton.sprite.name);
		// Marking index 3 as owned makes Green reachable when the theme cycle moves forward.
		pp.themes[3] = true;
		mm.ChangeThemeButton(true);
		Assert.Equal((E_Theme.Green, "Green"), (pp.theme, s.themeText.text));
		Assert.Equal(pp.themeColor, mm.settingsMenu.GetComponent<Image>().color);
		mm.ChangeSensitivityButton(false);
		mm.ChangeSensitivityButton(false);
		// Two steps in the false direction from the starting sensitivity end at 2, shown as Low.
		Assert.Equal((2, "Low"), (pp.joystickSensitivity, s.sensitivityText.text));
		string[] before = mm.langChanger.texts.Select(t => t.GetComponent<Text>().text).ToArray();
		mm.ChangeLanguageButton(true);
		Assert.Equal("Deutsch", s.languageText.text);
		// After moving from language id 0 to id 1 (Deutsch), every listed text must differ from
		// what it showed before.
		Assert.All(mm.langChanger.texts.Select((t, i) => (t.GetComponent<Text>().text, before[i])), p => Assert.NotEqual(p.Item2, p.Item1));
		PlayerPreferences saved = Saved();
		// The handlers persisted every change themselves; no explicit save was called.
		Assert.Equal((false, true, E_Theme.Green, 2, 1), (saved.soundOn, saved.dontShowWarning, saved.theme, saved.joystickSensitivity, saved.curLanguageID));

		pp.missionsTotal = 5;
		mm.ResetGame();
		Engine.Run(1f);
		mm.ResetYesNo(false);
		Engine.Run(1f);
		// Declining the reset only closes its panel; progress such as missionsTotal stays at 5.
		Assert.Equal((0f, 1f, 5), (mm.resetMenu.alpha, mm.settingsMenu.alpha, pp.missionsTotal));
		mm.ResetGame();
		Engine.Run(1f);
		// Accepting blocks clicks during a reset sequence of up to four seconds, which zeroes
		// progress and returns to the main buttons.
		mm.ResetYesNo(true);
		Assert.True(mm.clickBlock.activeSelf);
		Engine.Run(4f);
		Assert.Equal((0, 0f, 1f, false), (pp.missionsTotal, mm.resetMenu.alpha, mm.buttonsCG.alpha, mm.clickBlock.activeSelf));
	}

	[Fact]
	public void ThemeCycleSkipsUnownedAndWraps() {
		MainMenuUIHandler mm = Menu();
		pp.ChangeTheme(E_Theme.Blue);
		mm.ChangeThemeButton(true);                       // only Blue owned: stays
		Assert.Equal(E_Theme.Blue, pp.theme);
		pp.themes[2] = true;
		mm.ChangeThemeButton(false);                      // Blue wraps back to Green (unowned), then Orange
		Assert.Equal(E_Theme.Orange, pp.theme);
		mm.ChangeThemeButton(true);                       // Green unowned, wraps to Blue
		Assert.Equal(E_Theme.Blue, pp.theme);
	}

	[Fact]
	public void LanguageAndSensitivityWrap() {
		MainMenuUIHandler mm = Menu();
		mm.ChangeLanguageButton(false);
		// Language ids wrap: back from 0 reaches 4 (Italiano), and forward from 4 returns to 0.
		Assert.Equal((4, "Italiano"), (pp.curLanguageID, mm.settings.languageText.text));
		mm.ChangeLanguageButton(true);
		Assert.Equal(0, pp.curLanguageID);
		pp.joystickSensitivity = 1;
		mm.ChangeSensitivityButton(true);
		// Sensitivity wraps within 1 to 3: from 1 the true direction gives 3, and the false
		// direction then gives 1 again.
		Assert.Equal(3, pp.joystickSensitivity);
		mm.ChangeSensitivityButton(false);
		Assert.Equal(1, pp.joystickSensitivity);
	}

	[Fact]
	public void LeaderboardShowsMissionAndPostedScores() {
		MainMenuUIHandler mm = Menu();
		// The Player object is built with a Collider so the component can be added outside a
		// scene.
		Player player = new GameObject("Player", typeof(Collider)).AddComponent<Player>();
		pp.lastMissionType = E_MissionType.SMS;
		pp.dataCollected = 260;
		player.TempWinImediately();                       // the finish line's report, the run itself left out
		player.gameObject.SetActive(false);
		mm.ShowPanelT(2);
		Engine.Run(1f);
		// The leaderboard's row container; each row has four texts: position, name, rank title and
		// score.
		Transform rows = mm.LeaderboardCG.transform.GetChild(3).GetChild(0);
		Assert.Equal(1, rows.childCount);
		string[] row = Enumerable.Range(0, 4).Select(i => rows.GetChild(0).GetChild(i).GetComponent<Text>().text).ToArray();
		// With 260 data collected the row shows rank 5's title, and the score column shows
		// maxDataCollected.
		Assert.Equal(new[] { "1", "Player", Text("CM_ACHIEV_RANK5"), pp.maxDataCollected.ToString() }, row);

		GooglePlayServices gps = Engine.Find<GooglePlayServices>();
		gps.curScore = 6000;
		// Posting 6000 raises the shown rank to 9; the panel is closed and reopened so its rows
		// are rebuilt from the new score.
		gps.PostScore();
		mm.HidePanelT();
		Engine.Run(1f);
		mm.ShowPanelT(2);
		Engine.Run(1f);
		Assert.Equal(new[] { Text("CM_ACHIEV_RANK9"), "6000" }, new[] { rows.GetChild(0).GetChild(2).GetComponent<Text>().text, rows.GetChild(0).GetChild(3).GetComponent<Text>().text });
	}

	[Fact]
	public void StoreAnswersUnpaidAndTestButtonsGrant() {
		MainMenuUIHandler mm = Menu();
		StoreManager store = Engine.Find<StoreManager>();
		mm.ShowPanelT(3);
		Engine.Run(1f);
		// No store prices are available on this platform, so the price text stays empty.
		Assert.Equal("", store.orangeThemePrice.text);
		store.BuyBlueTheme();
		Assert.Equal(E_Theme.Blue, pp.theme);
		store.BuyOrangeTheme();
		store.BuyGreenTheme();
		store.BuyPremium();
		// Choosing Blue works, but the paid items grant nothing without a real purchase: ownership
		// flags and the theme are unchanged.
		Assert.Equal((false, false, false, E_Theme.Blue), (pp.themes[2], pp.themes[3], pp.store[0], pp.theme));
		Assert.Contains("Not supported on this platform", Printed(store.RestorePurchases));

		store.TestBuyGreen();
		// Test purchases grant without payment; an owned theme's price text becomes a check mark.
		Assert.Equal((true, E_Theme.Green, "✔"), (pp.themes[3], pp.theme, store.greenThemePrice.text));
		int lives = pp.lives;
		store.TestBuyShield();
		// The shield purchase sets themes[5] and adds one life.
		Assert.Equal((true, lives + 1), (pp.themes[5], pp.lives));
		Assert.Contains("Banner ad hidden", Printed(store.TestBuyPremium));
		// Premium sets store[0], also unlocks and switches to Orange, hides the banner ad and
		// changes the version label.
		Assert.Equal((true, true, E_Theme.Orange, "Premium version"), (pp.store[0], pp.themes[2], pp.theme, mm.versionText.text));
		Assert.True(Saved().themes[5]);
	}

	[Fact]
	public void LinksAndTestButtons() {
		MainMenuUIHandler mm = Menu();
		string links = Printed(() => {
			mm.RateUsClicked(); mm.MailClicked(); mm.FacebookClicked();
			mm.InstagramClicked(); mm.TwitterClicked(); mm.YoutubeClicked();
		});
		// %20 and %0D%0A are URL encodings of a space and a CR LF line break in the mail subject
		// and body.
		Assert.Contains("OpenURL: mailto:contact@sample-mail.example?subject=GameReview&body=My%20Body%0D%0AFull%20of%20non-escaped%20chars", links);
		// Six parts after splitting mean five https links: rate, Facebook, Instagram, Twitter and
		// YouTube; the mail button opens a mailto link instead.
		Assert.Equal(6, links.Split("OpenURL: https://").Length);

		TempButtons temp = Engine.Find<TempButtons>();
		temp.SwitchToWhite();
		Assert.Equal(E_Theme.Green, pp.theme);
		temp.SwitchToOrange();
		Assert.Equal(E_Theme.Orange, pp.theme);
		mm.TestWinGame();
		// TestWinGame writes fixed counters and records an HVT success; HVT's successes are at
		// index 6.
		Assert.Equal((15, 9, E_MissionType.HVT, true), (pp.missionsTotal, pp.successfulTotal[6], pp.lastMissionType, pp.lastMissionSucceeded));
		mm.TestEndlessMode();
		Engine.Frame(1f / 30f);
		// Endless mode loads the Minigame scene and flags its first attempt.
		Assert.Equal(("Minigame", true, true), (SceneManager.GetActiveScene().name, pp.endlessMode, pp.isEndlessFirstAttempt));
	}
}
