// The start through the first scene's builder (SplashScreen, PlayerPreferences, LanguageChanger).
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests {
	// The splash in a fresh world on the given save folder, run past the logo animation.
	static SplashScreen Start(string save) {
		Engine.Reset();
		Application.persistentDataPath = save;
		Engine.LoadScene("Splash");
		SplashScreen splash = Engine.Find<SplashScreen>();
		Engine.Run(4f);
		return splash;
	}

	/// <summary>
	/// The title is the Text on the warning panel's first child, so it shows the language the
	/// splash applied.
	/// </summary>
	static string Title(SplashScreen splash) => splash.warningPanel.transform.GetChild(0).GetComponent<Text>().text;

	[Fact]
	public void NewPlayerGetsDefaultsThenWarningOrSavedChoice() {
		World.New();
		string save = Application.persistentDataPath;
		SplashScreen splash = Start(save);
		PlayerPreferences pp = PlayerPreferences.pp;
		// Starting on an empty save folder must leave all three save files on disk.
		foreach (string f in new[] { "breacher.dat", "breacher2.dat", "breacher3.dat" })
			Assert.True(File.Exists(Path.Combine(save, f)));
		Assert.Equal((3, 3, 1, 1, 1, 0), (pp.maxLives, pp.lives, pp.rank, pp.upgrades[(int)E_UpgradeType.Range], pp.upgrades[(int)E_UpgradeType.TargetType], pp.curLanguageID));
		Assert.True(pp.targetUnlocked[0]);
		// A gap under a minute shows that this start set lastTimeLogged.
		Assert.True((System.DateTime.Now - pp.lastTimeLogged).TotalMinutes < 1);
		Assert.Equal("WARNING", Title(splash));
		Assert.Equal(1f, splash.warningPanel.alpha);
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);

		// These are saved before the second Start on the same folder, so that run loads language 1
		// and the flag.
		pp.curLanguageID = 1;
		pp.dontShowWarning = true;
		pp.SaveData();
		splash = Start(save);
		Assert.Equal("WARNUNG", Title(splash));
		// With the saved flag, the warning stays hidden and the splash moves on to Menu_Main.
		Assert.Equal(0f, splash.warningPanel.alpha);
		Assert.Equal("Menu_Main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LoadNextSceneTrueSavesDontShowWarning() {
		World.New();
		Start(Application.persistentDataPath).LoadNextScene(true);
		// One simulated frame lets the requested scene load before its name is checked.
		Engine.Frame(1f / 30f);
		Assert.Equal("Menu_Main", SceneManager.GetActiveScene().name);
		// Clearing the flag in memory first means only LoadData reading the saved file can set it
		// back to true.
		PlayerPreferences.pp.dontShowWarning = false;
		PlayerPreferences.pp.LoadData();
		Assert.True(PlayerPreferences.pp.dontShowWarning);
	}
}
