// Menu_Main: MainMenuUIHandler over its panels (settings, how to play, leaderboard, store, credits, exit,
// reset), the intro (logo, button labels, achievement icon, rank), Settings, StoreManager with the test
// buttons, FlickerHandler and the LanguageChanger listing every localized label.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MenuMainScene {
	/// <summary>
	/// Resources.Load gives null when no sprite is found at the path, so a missing art file leaves
	/// the field empty rather than failing.
	/// </summary>
	static Sprite Art(string path) => Resources.Load<Sprite>("Themes/Shared/UI/" + path);

	// A row UpdateColors reads: its child 0 and child 1 are Images.
	static void Row(string name, Transform panel, string key) {
		// Besides the two Images, the row gets its localized label as child 2.
		Transform row = Build.Go(name, panel).transform;
		Build.Image("Left", row);
		Build.Image("Right", row);
		Build.Text(key, row, key);
	}

	public static void Create() {
		// The handler's object is the root of the menu. The order in which children are added
		// below fixes the indices the code reads, as the child comments mark.
		MainMenuUIHandler mm = Build.Add<MainMenuUIHandler>("MainMenu");
		Transform root = mm.transform;
		Build.Image("Background", root);                                       // child 0: the themed BG
		mm.clickBlock = Build.Image("ClickBlock", root).gameObject;            // child 1

		IntroAnim intro = Build.Add<IntroAnim>("Intro", root);                 // child 2: the intro
		intro.gameObject.AddComponent<CanvasGroup>();
		intro.mmuih = mm;
		intro.breacherLogo = Build.Image("Logo", intro.transform);
		// This FlickerItem is also the first entry of the FlickerHandler's list further down.
		FlickerItem logoFlick = intro.breacherLogo.gameObject.AddComponent<FlickerItem>();
		// LoadAll returns every sprite at that path, or an empty array when there are none, so the
		// flicker list may be empty.
		logoFlick.flickers = new List<Sprite>(Resources.LoadAll<Sprite>("Themes/Shared/UI/LogoFlicker"));
		CanvasGroup buttons = mm.buttonsCG = Build.Group("Buttons", intro.transform);
		var labels = new List<Text>();
		// intro.buttons keeps only the seven labels, in this order. The Achievements object sits
		// between them as buttons child 2, so MM_SETTINGS is buttons child 3 but intro.buttons[2].
		foreach (string key in new[] { "MM_CAMPAIGN", "MM_ENDLESS" }) labels.Add(Build.Text(key, buttons.transform, key));
		intro.achiev = Build.Image("AchievIcon", Build.Go("Achievements", buttons.transform).transform);   // buttons child 2 → 0
		foreach (string key in new[] { "MM_SETTINGS", "MM_HOW_TO_PLAY", "MM_LEADERBOARD", "MM_STORE", "MM_CREDITS" })
			labels.Add(Build.Text(key, buttons.transform, key));
		intro.buttons = labels.ToArray();
		// One Text serves both the intro's rank and the menu's rankText.
		intro.rank = mm.rankText = Build.Text("Rank", intro.transform);
		mm.versionText = Build.Text("Version", intro.transform);
		mm.backButton = Build.Image("BackButton", root);

		CanvasGroup settingsCG = mm.settingsMenu = Build.Group("SettingsPanel", root);
		// Settings sits on the panel's own object, next to its CanvasGroup.
		Settings settings = mm.settings = settingsCG.gameObject.AddComponent<Settings>();
		Transform s = settingsCG.transform;
		Build.Text("MM_SETTINGS", s, "MM_SETTINGS");
		// The same Images are both the settings toggles and the menu's soundImg and tipImg.
		settings.musicButton = mm.soundImg = Build.Image("Sound", s);
		settings.tipButton = mm.tipImg = Build.Image("Tip", s);
		settings.languageText = Build.Text("Language", s);
		Row("LanguageArrows", s, "MM_SET_LANGUAGE");                           // settings children 4–6
		Row("ThemeArrows", s, "MM_SET_THEME");
		Row("SensitivityArrows", s, "MM_SET_SENSITIVITY");
		// Theme and Sensitivity come after the three rows, as settings children 7 and 8. Adding a
		// child before the rows shifts the 4–6 indices.
		settings.themeText = Build.Text("Theme", s);
		settings.sensitivityText = Build.Text("Sensitivity", s);
		settings.restorePurch = Build.Text("MM_SET_RESTORE", s, "MM_SET_RESTORE").gameObject;
		Build.Text("MM_SET_RESET", s, "MM_SET_RESET");
		// These four sprites are the on and off faces for the Sound and Tip images.
		settings.soundOn = Art("soundon");
		settings.soundOff = Art("soundoff");
		settings.tipOn = Art("tipon");
		settings.tipOff = Art("tipoff");

		CanvasGroup reset = mm.resetMenu = Build.Group("ResetPanel", root);
		Build.Text("MM_RESET_TITLE", reset.transform, "MM_RESET_TITLE");
		Build.Text("MM_NO", reset.transform, "MM_NO");
		Build.Text("MM_YES", Build.Go("Yes", reset.transform).transform, "MM_YES");   // reset child 2 → 0
		Build.Image("Warning", reset.transform);                                     // reset child 3

		CanvasGroup exit = mm.exitMenu = Build.Group("ExitPanel", root);
		Build.Text("MM_EXIT_TITLE", exit.transform, "MM_EXIT_TITLE");
		Build.Text("MM_NO", exit.transform, "MM_NO");
		Build.Text("MM_YES", Build.Go("Yes", exit.transform).transform, "MM_YES");    // exit child 2 → 0
		// Help and Rate are exit children 3 and 4, kept as GameObjects rather than Texts.
		mm.exitHelp = Build.Text("MM_EXIT_HELP", exit.transform, "MM_EXIT_HELP").gameObject;
		mm.exitRate = Build.Text("MM_EXIT_RATE", exit.transform, "MM_EXIT_RATE").gameObject;

		mm.howToPlayCG = Build.Group("HowToPlayPanel", root);
		Build.Text("MM_HOW_TO_PLAY_TEXT", mm.howToPlayCG.transform, "MM_HOW_TO_PLAY_TEXT");
		mm.CreditsCG = Build.Group("CreditsPanel", root);
		Build.Text("MM_CREDITS_TEXT", mm.CreditsCG.transform, "MM_CREDITS_TEXT");

		CanvasGroup lb = mm.LeaderboardCG = Build.Group("LeaderboardPanel", root);
		Build.Text("MM_LEADERBOARD", lb.transform, "MM_LEADERBOARD");
		mm.lbCrown = Build.Image("Crown", lb.transform);
		// The current player's row has the same four-Text shape as the prefab and is leaderboard
		// child 2.
		mm.curPlayerLeaderboard = Item("CurrentPlayer", lb.transform);
		Build.Go("Rows", Build.Go("Scroll", lb.transform).transform);                // leaderboard child 3 → 0
		// The prefab is built with no parent, so it is outside the menu root and its Texts carry
		// no keys.
		mm.leaderboardItem = Engine.Prefab(Item("LeaderboardItem", null).gameObject);

		CanvasGroup storeCG = mm.StoreCG = Build.Group("StorePanel", root);
		StoreManager store = storeCG.gameObject.AddComponent<StoreManager>();
		// The store keeps a link back to the menu handler.
		store.muih = mm;
		foreach (string key in new[] { "MM_STORE_BLUE", "MM_STORE_ORANGE", "MM_STORE_GREEN", "MM_STORE_PREMIUM" })
			Build.Text(key, storeCG.transform, key);
		store.orangeThemePrice = Build.Text("OrangePrice", storeCG.transform);
		store.greenThemePrice = Build.Text("GreenPrice", storeCG.transform);
		store.premiumPrice = Build.Text("PremiumPrice", storeCG.transform);
		// The TempButtons test panel is a child of the store panel.
		store.testPanel = Build.Add<TempButtons>("TestPanel", storeCG.transform).gameObject;

		FlickerHandler flicker = Build.Add<FlickerHandler>("FlickerHandler");
		// maxFlickItems is set to 3.
		flicker.maxFlickItems = 3;
		flicker.flickers = new List<FlickerAnimation> { logoFlick };
		// The list ends up with the logo first and then one FlikerItemText per intro label, in
		// intro.buttons order: 8 entries in all.
		foreach (Text t in intro.buttons) flicker.flickers.Add(t.gameObject.AddComponent<FlikerItemText>());

		mm.langChanger = Build.Add<LanguageChanger>("LanguageChanger");
		// Runs last so that it gathers the 28 keyed labels built above. Only labels under the
		// MainMenu root count, so objects built outside it, such as this changer and the
		// FlickerHandler, add none.
		mm.langChanger.texts = new List<LocalizationUIText>(root.GetComponentsInChildren<LocalizationUIText>());
	}

	// A LeaderboardItem row: rank, name, rank title, score.
	static LeaderboardItem Item(string name, Transform parent) {
		LeaderboardItem item = Build.Add<LeaderboardItem>(name, parent);
		// The four Texts become children 0–3 in this order.
		foreach (string part in new[] { "Rank", "Name", "Title", "Score" }) Build.Text(part, item.transform);
		return item;
	}
}
