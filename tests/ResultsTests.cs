// The results (Menu_Results) and the upgrades (Menu_Upgrade) through their builders, and the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the results and upgrade scenes: Played sets the state a finished mission leaves, Results
/// or Upgrade loads the scene, and button clicks with timed runs step through it.
/// </summary>
public class ResultsTests {
	static PlayerPreferences pp => PlayerPreferences.pp;
	static string T(string key) => LanguageManager.Instance.GetText(key);
	static string Scene => SceneManager.GetActiveScene().name;
	/// <summary>
	/// Text of child i of the component's transform.
	/// </summary>
	static string Child(Component c, int i) => c.transform.GetChild(i).GetComponent<Text>().text;

	// A new player past the splash (the kept objects, signed in), a mission of the given type just played.
	static void Played(E_MissionType type, bool won) {
		World.New();
		Engine.LoadScene("Splash");
		// One splash frame creates the objects that persist across scenes before the mission
		// fields are written.
		Engine.Frame(0.1f);
		pp.lastMissionType = type;
		pp.lastMissionDifficulty = E_MissionDifficulty.Hard;
		pp.lastMissionSucceeded = won;
		pp.missionsTotal = 3;
		pp.missionsSuccessful = won ? 2 : 1;
		// Regeneration timer values given to every test: a 240 s limit with 1.1 s elapsed.
		pp.regenTimeLimit = 240f;
		pp.regenCurTime = 1.1f;
	}

	static CampaignResultsUIHandler Results() {
		Engine.LoadScene("Menu_Results");
		Engine.Run(0.1f);
		// cr is the handler's static instance, set when the scene starts.
		return CampaignResultsUIHandler.cr;
	}

	static UpgradeUIHandler Upgrade() {
		Engine.LoadScene("Menu_Upgrade");
		Engine.Frame(0.1f);
		return Engine.Find<UpgradeUIHandler>();
	}

	/// <summary>
	/// In this environment Social.ShowAchievementsUI prints achievement progress to the console, so
	/// the output is captured and returned.
	/// </summary>
	static string Achievements() {
		StringWriter w = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(w);
		Social.ShowAchievementsUI();
		Console.SetOut(old);
		return w.ToString();
	}

	[Fact]
	public void SuccessCountsUpRanksUpRepliesAndLoadsUpgrade() {
		Played(E_MissionType.SMS, true);
		pp.upgrades[(int)E_UpgradeType.DataMultiplier] = 3;     // rootkit 3 of 10; SMS Hard pays (int)(3 * 1.3) = 3
		pp.dataCollected = 7;
		pp.categoriesDiff = new[] { 27, 2, 0, 0, 0, 0 };
		pp.categoriesDownloaded = new[] { 40, 3, 0, 0, 0, 0 };
		pp.successfulTotal[0] = 2;
		pp.upgradeType = E_Upgrade.Range;
		CampaignResultsUIHandler cr = Results();
		// Before counting starts: pay 3 on display, score 7 − 3 = 4 (the total before this
		// mission), SMS count 40 − 27 = 13, rootkit 3 of 10 as 30%.
		Assert.Equal(("3", "4", "13", "30%"), (cr.dataAmmount.text, cr.score.scoreText.text, cr.resItems.smsText.text, Child(cr.rootKitUI.transform, 0)));
		Assert.Equal(T("RESULT_MSG_SMS_SUCCESS"), Child(cr.chatBubble1, 0));

		// The first click starts counting: over 5 s the pay drains into the score (3 to 0, 4 to 7)
		// and category counts reach the downloaded totals.
		cr.button.onClick.Invoke();
		Engine.Run(5f);
		Assert.Equal(("0", "7", "40", "3"), (cr.dataAmmount.text, cr.score.scoreText.text, cr.resItems.smsText.text, cr.resItems.docText.text));
		Assert.Equal(2, pp.rank);
		Assert.Equal(T("CR_SUCCESSFUL3"), cr.staticText.text);
		Assert.Equal(T("CM_ACHIEV_RANK_BIG2"), Child(cr.rankup, 5));
		Assert.True(cr.rankup.transform.GetChild(4).gameObject.activeSelf);
		// Reaching rank 2 reports its achievement at 100%.
		Assert.Contains("ACHIEVEMENT_ID_RANK_2: 100%", Achievements());

		// The second click opens the second bubble, whose text follows the upgradeType set above.
		cr.button.onClick.Invoke();
		Assert.True(cr.chatBubble2.gameObject.activeSelf);
		Assert.Equal(T("CR_UPGRADE2"), Child(cr.chatBubble2, 0));
		cr.button.onClick.Invoke();
		Engine.Frame(0.1f);
		Assert.Equal("Menu_Upgrade", Scene);
	}

	[Fact]
	public void RankRisesOneStepPerMission() {
		Played(E_MissionType.Social, true);
		pp.dataCollected = 77;      // Social Hard pays 77: from 0 past the milestones 5, 20 and 50
		pp.categoriesDiff = new[] { 0, 5, 21, 14, 18, 0 };
		pp.categoriesDownloaded = new[] { 0, 5, 21, 14, 18, 0 };
		Results().button.onClick.Invoke();
		Engine.Run(5f);
		// Though 77 passes three milestones, the rank rises one step, from 1 to 2, and that is
		// what gets saved.
		Assert.Equal(2, pp.rank);
		pp.LoadData();
		Assert.Equal(2, pp.rank);
	}

	[Fact]
	public void FailureBlinksALifeAwayThenRepliesOrGivesTheFirstBack() {
		// Runs twice: once with 3 missions played and once with 1, a failed first mission.
		foreach (int total in new[] { 3, 1 }) {
			Played(E_MissionType.Email, false);
			pp.missionsTotal = total;
			pp.lives = 2;       // MissionFailed took one of three and saved
			pp.SaveData();
			CampaignResultsUIHandler cr = Results();
			Assert.Equal(T("CR_UNSUCCESSFUL"), cr.staticText.text);
			Assert.Equal(T("RESULT_MSG_Email_FAIL"), Child(cr.chatBubble1, 0));
			Engine.Run(2f);
			Image[] shields = cr.health.lives;
			// After 2 s shields 3 and 4 are still full while shield 5 has nearly drained: the lost
			// life fades off the display while pp.lives stays 2.
			Assert.Equal((1f, 1f), (shields[3].fillAmount, shields[4].fillAmount));
			Assert.True(shields[5].fillAmount < 0.1f);
			Assert.Equal(2, pp.lives);

			cr.button.onClick.Invoke();
			// A failed first mission gets its own reply and gives the life back, so the saved
			// lives return to 3.
			Assert.Equal(T(total == 1 ? "CR_FTP_LOST" : "CR_LOST"), Child(cr.chatBubble2, 0));
			pp.LoadData();
			Assert.Equal(total == 1 ? 3 : 2, pp.lives);
			cr.button.onClick.Invoke();
			Engine.Frame(0.1f);
			// After a failure the next click goes to the campaign map, not the upgrade scene.
			Assert.Equal("Menu_Campaign", Scene);
		}
	}

	[Fact]
	public void NoLivesShowsGameOverAndGameOverResets() {
		Played(E_MissionType.SMS, false);
		pp.lives = 0;
		pp.dataCollected = 60;
		CampaignResultsUIHandler cr = Results();
		// Child 3 starts hidden.
		Assert.False(cr.transform.GetChild(3).gameObject.activeSelf);
		Engine.Run(5f);
		GameOverAnim over = cr.gameOver.GetComponent<GameOverAnim>();
		// After 5 s the game-over sequence has brought its third line fully opaque.
		Assert.True(over.text3.color.a >= 1f);
		Assert.Equal(T("RS_GAMEOVER3"), over.text3.text);
		cr.gameOver.GetComponent<Button>().onClick.Invoke();
		Engine.Frame(0.1f);
		Assert.Equal("Menu_Main", Scene);
		pp.LoadData();
		// Tapping game over saves a reset: missions and data at 0, lives back to 3.
		Assert.Equal((0, 0L, 3), (pp.missionsTotal, pp.dataCollected, pp.lives));
	}

	[Fact]
	public void FreeOrderGivesTheNextUpgradeAndExitsToCampaign() {
		Played(E_MissionType.SMS, true);
		// With no store[0], the upgrade given is CampaignData.freeUpgrades indexed by
		// numOfUpgrades, which starts at 0.
		UpgradeUIHandler up = Upgrade();
		Assert.Equal(T("UP_NAME5"), Child(up.fileGO.transform, 1));    // freeUpgrades[0]: Range
		up.OnUpgradeExitClick();
		Engine.Frame(0.1f);
		Assert.Equal("Menu_Upgrade", Scene);       // not before the animation ends
		Engine.Run(6f);
		Assert.True(up.tapDevice.activeSelf);
		Assert.Equal("33%", up.upgradePercentage.text);     // level 1 to 2 of 6
		up.tapDevice.GetComponent<Button>().onClick.Invoke();
		Engine.Frame(0.1f);
		Assert.Equal("Menu_Campaign", Scene);
		pp.LoadData();
		// numOfUpgrades advances to 1, Range reaches level 2, and with it numberOfMissions rises
		// to 2.
		Assert.Equal((1, 2, 2), (pp.numOfUpgrades, pp.upgrades[(int)E_UpgradeType.Range], pp.numberOfMissions));
	}

	[Fact]
	public void EachUpgradeHasItsEffect() {
		foreach (E_UpgradeType u in Enum.GetValues<E_UpgradeType>()) {
			if (u == E_UpgradeType.PremiumBundle) continue;
			Played(E_MissionType.SMS, true);
			// Placing numOfUpgrades at this upgrade's index in the free list makes loading Upgrade
			// apply exactly this upgrade.
			pp.numOfUpgrades = Array.IndexOf(CampaignData.freeUpgrades, u);
			int level = pp.upgrades[(int)u];
			Upgrade();
			Assert.Equal(level + 1, pp.upgrades[(int)u]);
			// AddShield raises max and current lives from 3 to 4, Range raises missions from 1 to
			// 2, RegenerationSpeed cuts the limit from 240 to 225, and TargetType unlocks target
			// 1; other upgrades leave these values as set.
			Assert.Equal(u == E_UpgradeType.AddShield ? (4, 4) : (3, 3), (pp.maxLives, pp.lives));
			Assert.Equal(u == E_UpgradeType.Range ? 2 : 1, pp.numberOfMissions);
			Assert.Equal(u == E_UpgradeType.RegenerationSpeed ? 225f : 240f, pp.regenTimeLimit);
			Assert.Equal(u == E_UpgradeType.TargetType, pp.targetUnlocked[1]);
		}
	}

	[Fact]
	public void StoreOwnerChoosesBetweenTwoAndTheChoiceIsSaved() {
		Played(E_MissionType.SMS, true);
		pp.store[0] = true;
		// A store owner with 3 SMS successes is on the upgrade schedule and gets a choice of two.
		pp.successfulTotal[0] = 3;
		UpgradeUIHandler up = Upgrade();
		Engine.Run(2f);
		Assert.True(up.chooseText.activeSelf);
		// Choice mode: the choose prompt is shown and the continue button hidden until a file is
		// picked.
		Assert.False(up.button.activeSelf);
		E_UpgradeType a = up.choosableUpgrades[0], b = up.choosableUpgrades[1];
		Assert.NotEqual(a, b);
		// The four upgrades an SMS mission can offer; the second candidate must be one of them.
		Assert.Contains(b, new[] { E_UpgradeType.Range, E_UpgradeType.GateRotationDecreaser, E_UpgradeType.SpeedDecreaser, E_UpgradeType.MoreDifficultMissions });
		int level = pp.upgrades[(int)b];
		up.fileGO2.GetComponent<Button>().onClick.Invoke();
		// Picking the second file hides the first, locks the pick, shows its child-4 mark and
		// saves the level at once.
		Assert.False(up.fileGO.activeSelf);
		Assert.False(up.fileGO2.GetComponent<Button>().interactable);
		Assert.True(up.fileGO2.transform.GetChild(4).gameObject.activeSelf);
		pp.LoadData();
		Assert.Equal(level + 1, pp.upgrades[(int)b]);
		Engine.Run(5f);
		Assert.True(up.tapDevice.activeSelf);
	}

	[Fact]
	public void AfterTheFirstSuccessTheChoiceIsBetweenTheBundles() {
		Played(E_MissionType.SMS, true);
		pp.store[0] = true;
		// A store owner's first success offers the two bundles instead of single upgrades.
		pp.missionsSuccessful = 1;
		UpgradeUIHandler up = Upgrade();
		Assert.Equal((T("UP_BUNDLE1_NAME"), T("UP_BUNDLE2_NAME")), (Child(up.fileGO.transform, 1), Child(up.fileGO2.transform, 1)));
		Engine.Run(2f);
		up.fileGO2.GetComponent<Button>().onClick.Invoke();
		pp.LoadData();
		// Bundle 2 raises lives to 4, Range to 2, gate rotation to 3 and missions to 2.
		Assert.Equal((4, 4, 2, 3, 2), (pp.maxLives, pp.lives, pp.upgrades[(int)E_UpgradeType.Range], pp.upgrades[(int)E_UpgradeType.GateRotationDecreaser], pp.numberOfMissions));
		// The extra shield does not count as an AddShield level, which stays at 1.
		Assert.Equal(1, pp.upgrades[(int)E_UpgradeType.AddShield]);
		Engine.Run(4f);
		Assert.Equal(("100%", 1f), (up.upgradePercentage.text, up.upgradeCircleFG.fillAmount));
	}

	// What a store owner is offered after a mission of this type, with these upgrades at their caps.
	static E_UpgradeType[] Offered(E_MissionType type, int successes, bool theme5, params E_UpgradeType[] capped) {
		Played(type, true);
		pp.store[0] = true;
		pp.themes[5] = theme5;
		pp.successfulTotal[(int)type - 1] = successes;
		foreach (E_UpgradeType u in capped) pp.upgrades[(int)u] = CampaignData.maxUpgrades[(int)u] - (theme5 && u == E_UpgradeType.AddShield ? 1 : 0);
		UpgradeUIHandler up = Upgrade();
		return up.choosableUpgrades.Take(up.button.activeSelf ? 1 : 2).OrderBy(x => x).ToArray();
	}

	[Fact]
	public void CandidatesFollowMissionTypeAndCaps() {
		E_UpgradeType[] basic = { E_UpgradeType.Range, E_UpgradeType.GateRotationDecreaser, E_UpgradeType.SpeedDecreaser,
			E_UpgradeType.MoreDifficultMissions, E_UpgradeType.MoreDifficultMissionsHard, E_UpgradeType.RegenerationSpeed };
		// Network adds the shield and the multiplier to what the lower types offer; capped ones drop out.
		Assert.Equal(new[] { E_UpgradeType.DataMultiplier, E_UpgradeType.AddShield }, Offered(E_MissionType.Network, 3, false, basic));
		// themes[5] lowers the shield's cap by one: one candidate left, given without a choice.
		Assert.Equal(new[] { E_UpgradeType.DataMultiplier }, Offered(E_MissionType.Network, 3, true, basic.Append(E_UpgradeType.AddShield).ToArray()));
		// A lone candidate is applied without a choice, so DataMultiplier already stands at 1.
		Assert.Equal(1, pp.upgrades[(int)E_UpgradeType.DataMultiplier]);
		// Five successes of a type whose next target is locked add TargetType.
		Assert.Equal(new[] { E_UpgradeType.TargetType }, Offered(E_MissionType.SMS, 5, false, basic));
		// The weights add up to 100, so both rolls always fill a file (Network: eight candidates).
		for (int i = 0; i < 30; i++) {
			// Only the setup is wanted here; the names shown in the two files are read directly.
			Offered(E_MissionType.Network, 3, false);
			UpgradeUIHandler up = Engine.Find<UpgradeUIHandler>();
			string a = Child(up.fileGO.transform, 1), b = Child(up.fileGO2.transform, 1);
			// Each roll must fill its file, and the two must differ.
			Assert.True(a != "" && b != "" && a != b);
		}
	}
}
