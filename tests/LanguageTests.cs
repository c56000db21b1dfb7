// The game's data in Resources/ (language files, placeholder art) serves every lookup in src/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests {

	/// <summary>
	/// Walks up from the test binary's directory until a directory holding Game.sln is found and
	/// returns that directory; the src and data lookups below are built on it.
	/// </summary>
	static string Root() {
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.sln")))
			dir = Path.GetDirectoryName(dir);
		return dir;
	}

	/// <summary>
	/// Runs the pattern over the full text of every .cs file under src, subfolders included, and
	/// yields each match in turn; callers read capture group 1.
	/// </summary>
	static IEnumerable<Match> InSource(string pattern) =>
		Directory.GetFiles(Path.Combine(Root(), "src"), "*.cs", SearchOption.AllDirectories)
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), pattern));

	// Every key the scripts ask for: the literal GetText keys, and those built from indices.
	static List<string> AskedKeys() {
		// Only literal calls of the form GetText("KEY") with a word-character key are caught; keys
		// passed through variables or built at run time are invisible to the regex, so the loops
		// below add those families by hand.
		var keys = InSource(@"GetText\s*\(\s*""(\w+)""\s*\)").Select(m => m.Groups[1].Value).ToList();
		// Conversation n, counted from 0, with length L adds CHAT_CONV{n+1}_1 through
		// CHAT_CONV{n+1}_L; a first conversation of length 3 gives CHAT_CONV1_1, CHAT_CONV1_2 and
		// CHAT_CONV1_3.
		for (int n = 0; n < CampaignData.conversationLengths.Length; n++)
			for (int m = 1; m <= CampaignData.conversationLengths[n]; m++)
				keys.Add("CHAT_CONV" + (n + 1) + "_" + m);
		for (int i = 1; i <= 6; i++)
			keys.Add("MG_" + i);
		for (int r = 1; r <= 11; r++)
			keys.Add("CM_ACHIEV_RANK_BIG" + r);
		// The enum name goes into the key through ToString, so E_MissionType.SMS yields
		// RESULT_MSG_SMS_SUCCESS and RESULT_MSG_SMS_FAIL; None has no result texts and is skipped.
		foreach (E_MissionType t in Enum.GetValues<E_MissionType>().Where(t => t != E_MissionType.None)) {
			keys.Add("RESULT_MSG_" + t + "_SUCCESS");
			keys.Add("RESULT_MSG_" + t + "_FAIL");
		}
		// A literal key can also be one of the composed ones, so duplicates are dropped before
		// checking.
		return keys.Distinct().ToList();
	}

	[Fact]
	public void EveryAskedKeyResolvesInEachLanguage() {
		World.New();
		List<string> keys = AskedKeys();
		// Keeps the test from passing with nothing checked if the source regex stops matching.
		Assert.True(keys.Count > 200);
		var checkpoint = new HashSet<string>();
		for (int id = 0; id < 5; id++) {
			LanguageManager.Instance.SetLanguage(id);
			// A lookup that returns the key unchanged is taken as a missing entry.
			Assert.DoesNotContain(keys, k => LanguageManager.Instance.GetText(k) == k);
			// MG_1 is read in each of the five languages; five distinct strings show each id
			// switches to its own table.
			checkpoint.Add(LanguageManager.Instance.GetText("MG_1"));
		}
		// Each language in its own words.
		Assert.Equal(5, checkpoint.Count);
	}

	[Fact]
	public void EveryLabelInTheScenesResolves() {
		World.New();
		var keys = new HashSet<string>();
		foreach (string scene in new[] { "Splash", "Menu_Main", "Chat", "Menu_Campaign", "Minigame", "Menu_Results", "Menu_Upgrade" }) {
			Engine.LoadScene(scene);
			// The union keeps each key once, however many scenes show it.
			keys.UnionWith(Engine.Objects.Select(g => g.GetComponent<LocalizationUIText>()).Where(l => l != null).Select(l => l.key));
		}
		Assert.NotEmpty(keys);
		for (int id = 0; id < 5; id++) {
			LanguageManager.Instance.SetLanguage(id);
			Assert.DoesNotContain(keys, k => LanguageManager.Instance.GetText(k) == k);
		}
	}

	// The splash's listed labels follow the chosen language.
	[Fact]
	public void ChangingLanguageRelocalizesListedTexts() {
		World.New();
		Engine.LoadScene("Splash");
		// One frame lets the splash's start code fill the label before it is read.
		Engine.Frame(0.01f);
		Text label = Engine.Objects.First(g => g.name == "CONTINUE").GetComponent<Text>();
		Assert.Equal("Continue", label.text);

		LanguageManager.Instance.SetLanguage(3);
		// SetLanguage alone leaves texts already on screen untouched; only ChangeLanguageOnTexts
		// rewrites the listed labels, here into language id 3.
		Assert.Equal("Continue", label.text);
		Engine.Find<SplashScreen>().langChanger.ChangeLanguageOnTexts();
		Assert.Equal("Continuer", label.text);
	}

	[Fact]
	public void EverySpritePathLoads() {
		World.New();
		// Only literal paths inside Resources.Load<Sprite>("...") are captured; paths composed at
		// run time are added below.
		var paths = InSource(@"Resources\.Load<Sprite>\(""([^""]+)""\)").Select(m => m.Groups[1].Value).ToList();
		foreach (E_Theme theme in Enum.GetValues<E_Theme>())
			foreach (string s in new[] { "BG", "textbox", "textboxreply", "SmartphoneBlank" })
				paths.Add("Themes/" + theme + "/Menu/" + s);
		// GetImage is private and static, so reflection is used to get the exact file names the
		// game composes for every type (None excluded) and difficulty pair.
		MethodInfo image = typeof(MissionItem).GetMethod("GetImage", BindingFlags.NonPublic | BindingFlags.Static);
		foreach (E_MissionType t in Enum.GetValues<E_MissionType>().Where(t => t != E_MissionType.None))
			foreach (E_MissionDifficulty d in Enum.GetValues<E_MissionDifficulty>())
				paths.Add("Themes/Shared/Targets/" + image.Invoke(null, new object[] { t, d }));
		// UpgradeUIHandler's target-type icons, in its own case.
		paths.AddRange(InSource(@"sprName = ""(\w+)""").Select(m => "Themes/Shared/Targets/" + m.Groups[1].Value));
		// Resources.Load returns null for a path with no sprite, so any null fails the test.
		Assert.DoesNotContain(paths, p => Resources.Load<Sprite>(p) == null);

		// Sheets: one rank icon per rank (1..11), upgrade tiles up to index 24.
		Assert.Equal(11, Resources.LoadAll<Sprite>("Themes/Shared/UI/ranks").Length);
		// 25 sprites, since the upgrade tiles are indexed 0 through 24.
		Assert.Equal(25, Resources.LoadAll<Sprite>("Themes/Shared/UI/Upgrades/TilesetprogressUpgrades").Length);
	}
}
