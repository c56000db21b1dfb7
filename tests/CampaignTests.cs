// The campaign entry, the story, the campaign menu and lives for an ad, through the Chat and
// Menu_Campaign builders, and the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CampaignTests {
	/// <summary>
	/// One frame at 30 frames per second, the step every Engine.Frame call here is given.
	/// </summary>
	const float Step = 1f / 30f;
	static PlayerPreferences pp => PlayerPreferences.pp;
	static string Scene => SceneManager.GetActiveScene().name;
	/// <summary>
	/// Expected strings come from the same LanguageManager the game uses, so the asserts follow the
	/// language table rather than fixed wording.
	/// </summary>
	static string Text(string key) => LanguageManager.Instance.GetText(key);

	// A new player after the first scene (a fresh save), with the given campaign progress.
	static PlayerPreferences Game(int missionsTotal = 0) {
		World.New();
		Engine.LoadScene("Splash");
		Engine.Frame(Step);
		pp.missionsTotal = missionsTotal;
		return pp;
	}

	static T Load<T>(string scene) where T : Component {
		Engine.LoadScene(scene);
		Engine.Frame(Step);
		return Engine.Find<T>();
	}

	/// <summary>
	/// This runs the onClick listeners directly; UnityEvent.Invoke in the stubs never checks
	/// Button.interactable, so a disabled button still fires here.
	/// </summary>
	static void Press(GameObject g) => g.GetComponent<Button>().onClick.Invoke();

	// The main menu's campaign button: lives and regeneration from upgrades and themes[5], lives for
	// time away in whole intervals capped at maxLives, a new save or no lives → ResetData and Chat.
	[Fact]
	public void CampaignSelectedRegainsLivesForTimeAwayThenPicksTheScene() {
		MainMenuUIHandler menu = Menu(5);
		(pp.lives, pp.themes[5], pp.upgrades[(int)E_UpgradeType.AddShield], pp.upgrades[(int)E_UpgradeType.RegenerationSpeed]) = (1, true, 1, 2);
		// 500 s away at the regeneration time of 210 s asserted below is two whole intervals, so
		// lives go from 1 to 3, within the maximum of 5.
		pp.lastTimeLogged = DateTime.Now.AddSeconds(-500);
		menu.CampaignSelected();
		Assert.Equal((5, 3, 210f), (pp.maxLives, pp.lives, pp.regenTimeLimit));
		Engine.Frame(Step);
		Assert.Equal("Menu_Campaign", Scene);

		// Each Menu call starts a fresh save, so the upgrades and themes[5] set above are gone and
		// maxLives falls back to 3.
		menu = Menu(5);
		pp.lives = 1;
		// A day away covers many intervals, but lives stop at maxLives.
		pp.lastTimeLogged = DateTime.Now.AddDays(-1);
		menu.CampaignSelected();
		Assert.Equal((3, 3), (pp.maxLives, pp.lives));

		menu = Menu(5);
		(pp.lives, pp.conversationNumber) = (0, 5);
		menu.CampaignSelected();
		Engine.Frame(Step);
		Assert.Equal(("Chat", 0, 3, 0), (Scene, pp.missionsTotal, pp.lives, pp.conversationNumber));

		// Endless mode goes straight to Minigame and marks a first attempt.
		Menu(5).InfiniteModeSelected();
		Engine.Frame(Step);
		Assert.Equal(("Minigame", true, true), (Scene, pp.endlessMode, pp.isEndlessFirstAttempt));
	}

	// A player at the main menu, the intro played out, with the given campaign progress.
	static MainMenuUIHandler Menu(int missionsTotal) {
		Game(missionsTotal);
		Engine.Find<SplashScreen>().LoadNextScene(false);
		Engine.Frame(Step);
		Engine.Run(4f);
		return Engine.Find<MainMenuUIHandler>();
	}

	/// <summary>
	/// These are the texts of the ChatBubble components under chat.parent, in hierarchy order,
	/// which is the order the asserts compare.
	/// </summary>
	static string[] Bubbles(ChatManager chat) =>
		chat.parent.GetComponentsInChildren<ChatBubble>().Select(b => b.content.text).ToArray();

	[Fact]
	public void StoryPlaysLocalizedBubblesThenFadesToCampaignMenu() {
		Game();
		ChatManager chat = Load<ChatManager>("Chat");
		// Loading Chat on a new save prepares one mission, type 1 at difficulty 0, the only pair
		// level 1 rolls, as SavedSetIsReusedAndDuplicatesRerolled shows.
		Assert.Equal(new[] { 1 }, pp.generatedMissionTypes);
		Assert.Equal(new[] { 0 }, pp.generatedMissionDifficulties);
		// At 0.6 s only the first line shows; 11 s later all eight lines of conversation 1 are up,
		// in order.
		Engine.Run(0.6f);
		Assert.Equal(new[] { Text("CHAT_CONV1_1") }, Bubbles(chat));
		Engine.Run(11f);
		string[] lines = Enumerable.Range(1, 8).Select(i => Text("CHAT_CONV1_" + i)).ToArray();
		Assert.Equal(lines, Bubbles(chat));
		ChatBubble[] bubbles = chat.parent.GetComponentsInChildren<ChatBubble>();
		// The first bubble's text is right-aligned and the second bubble sits at negative x, so
		// the two bubbles fall on opposite sides.
		Assert.Equal(TextAnchor.MiddleRight, bubbles[0].content.alignment);
		Assert.True(bubbles[1].bubbleRT.anchoredPosition.x < 0);
		// The story then fades into the campaign menu within 3 s.
		Engine.Run(3f);
		Assert.Equal("Menu_Campaign", Scene);
	}

	[Fact]
	public void EscapeOrDoubleTapSkipsTheStory() {
		Game();
		pp.conversationNumber = 10;
		Load<ChatManager>("Chat");
		// Escape alone is enough, and the menu is reached within 1.8 s.
		Engine.KeyDown(KeyCode.Escape);
		Engine.Run(1.8f);
		Assert.Equal("Menu_Campaign", Scene);

		Load<ChatManager>("Chat");
		Engine.Run(1f);
		// Two touches one frame apart count as the double tap.
		Engine.Touch(TouchPhase.Began);
		Engine.Frame(Step);
		Engine.Touch(TouchPhase.Began);
		Engine.Run(1.8f);
		Assert.Equal("Menu_Campaign", Scene);
	}

	/// <summary>
	/// This sets progress to 3 missions, gives the phone `missions` slots and unlocks the targets
	/// of the first `levels` levels.
	/// </summary>
	static PlayerPreferences Campaign(int missions, int levels = 1) {
		Game(3);
		pp.numberOfMissions = missions;
		for (int i = 0; i < levels; i++) pp.targetUnlocked[i] = true;
		return pp;
	}

	[Fact]
	public void ScanRevealsMissionsAndTappingOneLoadsItsMinigame() {
		Campaign(3, 2);
		MobileHandler mobile = Load<MobileHandler>("Menu_Campaign");
		Assert.Equal(3, mobile.missionList.Count);
		Assert.All(mobile.missionList, m => Assert.False(m.missionIcon.activeSelf));
		// The scan takes under 16 s to reveal every slot and make it clickable.
		mobile.OnScanClick();
		Engine.Run(16f);
		Assert.All(mobile.missionList, m => Assert.True(m.missionIcon.activeSelf && m.missionIcon.GetComponent<Button>().interactable));
		MissionItem item = mobile.missionList[2];
		Press(item.missionIcon);
		// Pressing a slot stores its type and difficulty as the last mission; slot 2 holds
		// generatedMissionTypes[2], so the list keeps the generated order.
		Assert.Equal((item.missionType, item.missionDif), (pp.lastMissionType, pp.lastMissionDifficulty));
		Assert.Equal(pp.generatedMissionTypes[2], (int)item.missionType);
		Engine.Run(1.1f);
		Assert.Equal("Minigame", Scene);
	}

	// The missions the phone generates afresh (no saved set) for the current progress.
	static (int[] types, int[] difs) Roll(MobileHandler mobile) {
		// Both arrays are emptied so that DeleteTargets has no saved set to reuse and rolls a new
		// one, which it stores back in pp.
		pp.generatedMissionTypes = pp.generatedMissionDifficulties = new int[0];
		mobile.DeleteTargets();
		return (pp.generatedMissionTypes, pp.generatedMissionDifficulties);
	}

	[Fact]
	public void MissionsComeFromTheTargetLevelsRowWithDifficultyByUpgrades() {
		Campaign(40);
		MobileHandler mobile = Load<MobileHandler>("Menu_Campaign");
		// Each pass unlocks one more level: all 40 types stay within 1 to level, and the newest
		// level appears among them.
		for (int level = 1; level <= 6; level++) {
			pp.targetUnlocked[level - 1] = true;
			int[] types = Roll(mobile).types;
			Assert.Equal(40, types.Length);
			Assert.Equal(level, types.Max());
			Assert.True(types.Min() >= 1);
		}
		// Without the difficulty upgrades every mission is at difficulty 0; with both upgrades at
		// 5, all of 0, 1 and 2 appear.
		Assert.All(Roll(mobile).difs, d => Assert.Equal(0, d));
		(pp.upgrades[(int)E_UpgradeType.MoreDifficultMissions], pp.upgrades[(int)E_UpgradeType.MoreDifficultMissionsHard]) = (5, 5);
		Assert.Equal(new[] { 0, 1, 2 }, Roll(mobile).difs.Distinct().OrderBy(d => d));
	}

	[Fact]
	public void HvtOnlyInTheLastSlotAfterAWin() {
		Campaign(4, 6);
		MobileHandler mobile = Load<MobileHandler>("Menu_Campaign");
		(pp.lastMissionSucceeded, pp.successfulTotal[0], pp.lastMissionType, pp.lastMissionDifficulty) = (true, 2, E_MissionType.PC, E_MissionDifficulty.Hard);
		int hvts = 0;
		for (int i = 0; i < 30; i++) {
			int[] types = Roll(mobile).types;
			// Type 7 never appears in the first three of the four slots.
			Assert.DoesNotContain(7, types.Take(3));
			if (types[3] == 7) hvts++;
		}
		// Over 30 rolls the last slot must get type 7 at least once and miss it at least once, so
		// it comes by chance, not every time.
		Assert.InRange(hvts, 1, 29);
	}

	[Fact]
	public void SavedSetIsReusedAndDuplicatesRerolled() {
		Campaign(1);
		(pp.generatedMissionTypes, pp.generatedMissionDifficulties) = (new[] { 3, 2, 2 }, new[] { 1, 0, 0 });
		MobileHandler mobile = Load<MobileHandler>("Menu_Campaign");
		// Level 1 rolls only SMS (1) at Easy: the repeated Email becomes SMS, the others stay.
		Assert.Equal(new[] { 3, 2, 1 }, pp.generatedMissionTypes);
		Assert.Equal(new[] { 1, 0, 0 }, pp.generatedMissionDifficulties);
		// missionList is built from the repaired set in slot order, so 3, 2, 1 read as Profile,
		// Email, SMS.
		Assert.Equal(new[] { E_MissionType.Profile, E_MissionType.Email, E_MissionType.SMS }, mobile.missionList.Select(m => m.missionType));
	}

	[Fact]
	public void ShieldsRefillOneByOneOverRegenTimeLimit() {
		Campaign(1);
		(pp.maxLives, pp.lives, pp.regenTimeLimit, pp.regenCurTime) = (3, 1, 60f, 0f);
		HealthHandler health = Load<HealthHandler>("Menu_Campaign");
		// There are six fill images; the asserts treat the last three as shields: index 3 the life
		// held, 4 the one refilling, 5 the one after.
		Assert.Equal(6, health.lives.Length);
		// Subtracting Time.time puts the clock at 30 s however long loading took, half of the 60 s
		// refill.
		Engine.Run(30f - Time.time);
		Assert.Equal((1, 0.5f, 0f), (pp.lives, (float)Math.Round(health.lives[4].fillAmount, 1), health.lives[5].fillAmount));
		Engine.Run(31f);
		// At 61 s the second life is in, image 4 is full and regenCurTime reads 60.
		Assert.Equal((2, 1f, 60f), (pp.lives, health.lives[4].fillAmount, pp.regenCurTime));
		Engine.Run(60f);
		// Another 60 s fills the third shield.
		Assert.Equal(3, pp.lives);
		Assert.All(health.lives.Skip(3), s => Assert.Equal(1f, s.fillAmount));
	}

	[Fact]
	public void AchievementsPanelOpensAndClosesThenBackSaves() {
		Campaign(1);
		(pp.newAchievFlag, pp.successfulTotal[6], pp.successfulTotal[0]) = (true, 9, 11);
		CampaignMenuUIHandler ui = Load<CampaignMenuUIHandler>("Menu_Campaign");
		AchievementItem[] tiles = ui.achievements.GetComponentsInChildren<AchievementItem>();
		Assert.Equal(Text("CM_ACHIEV_RANK_BIG1"), tiles[0].transform.GetChild(0).GetComponent<Text>().text);
		Assert.Equal("17%", tiles[3].transform.GetChild(2).GetComponent<Text>().text);
		Assert.Equal(3, tiles[10].transform.GetChild(3).childCount - 1);
		// The new-achievement markers show on the panel and on its button while newAchievFlag is
		// set.
		Assert.True(ui.achievements.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(ui.achievementsButtonImage.transform.GetChild(0).gameObject.activeSelf);

		// Opening crossfades within 0.6 s: the panel turns opaque, the phone is hidden and the
		// flag is cleared.
		ui.OnAchievButtonClicked();
		Engine.Run(0.6f);
		Assert.Equal((1f, 0f, false), (ui.achievements.alpha, ui.mobile.GetComponent<CanvasGroup>().alpha, pp.newAchievFlag));
		// The first Escape closes the panel and brings the phone back; the second leaves for
		// Menu_Main.
		Engine.KeyDown(KeyCode.Escape);
		Engine.Run(0.5f);
		Assert.Equal((0f, 1f), (ui.achievements.alpha, ui.mobile.GetComponent<CanvasGroup>().alpha));
		Engine.KeyDown(KeyCode.Escape);
		Engine.Frame(Step);
		Assert.Equal("Menu_Main", Scene);
		// Leaving stamps lastTimeLogged, the time the main menu's campaign button counts regained
		// lives from.
		Assert.True((DateTime.Now - pp.lastTimeLogged).TotalSeconds < 5);
	}

	[Fact]
	public void FirstPlayShowsTheFtpFlow() {
		Game();
		(pp.generatedMissionTypes, pp.generatedMissionDifficulties) = (new[] { 1 }, new[] { 0 });
		CampaignMenuUIHandler ui = Load<CampaignMenuUIHandler>("Menu_Campaign");
		// On load the FTP button shows, health is hidden, the phone is transparent and the reply
		// bubble holds FTP_1.
		Assert.Equal((true, false, 0f), (ui.FTPButton.activeSelf, ui.health.gameObject.activeSelf, ui.mobile.GetComponent<CanvasGroup>().alpha));
		Assert.Equal(Text("FTP_1"), ui.chatBubbleReplyText.text);
		Press(ui.FTPButton);
		// After the press, within 3.7 s the phone and health are back and the bubble moves on to
		// FTP_2; pressing the phone's centre image then leads to FTP_3.
		Engine.Run(3.7f);
		Assert.Equal((false, true, 1f), (ui.FTPButton.activeSelf, ui.health.gameObject.activeSelf, ui.mobile.GetComponent<CanvasGroup>().alpha));
		Assert.Equal(Text("FTP_2"), ui.chatBubbleReplyText.text);
		Press(ui.mobile.centerImage);
		Engine.Run(8f);
		Assert.Equal(Text("FTP_3"), ui.chatBubbleReplyText.text);
		Assert.True(ui.chatBubbleReply.gameObject.activeSelf);
	}

	[Fact]
	public void NinthHvtShowsTheEndScreen() {
		Campaign(1);
		(pp.successfulTotal[6], pp.lastMissionType, pp.lastMissionSucceeded) = (9, E_MissionType.HVT, true);
		CampaignMenuUIHandler ui = Load<CampaignMenuUIHandler>("Menu_Campaign");
		EndGameAnim anim = ui.endText.GetComponent<EndGameAnim>();
		Assert.Equal((1f, false, 0f), (ui.endText.alpha, ui.health.gameObject.activeSelf, ui.mobile.GetComponent<CanvasGroup>().alpha));
		Assert.Equal(Text("CM_END_1"), anim.msgs[0].text);
		// The end animation takes up to 36 s before its buttons are visible and usable.
		Engine.Run(36f);
		Assert.Equal((1f, true), (anim.buttons.alpha, anim.buttons.interactable));
		// The first button closes the end text and restores the menu; the second goes to
		// Menu_Main, clears successfulTotal[6] and sets comeFromSplashScreen.
		Press(ui.endButton1);
		Assert.Equal((0f, false, true, 1f), (ui.endText.alpha, ui.endText.blocksRaycasts, ui.health.gameObject.activeSelf, ui.mobile.GetComponent<CanvasGroup>().alpha));
		Press(ui.endButton2);
		Engine.Frame(Step);
		Assert.Equal(("Menu_Main", 0, true), (Scene, pp.successfulTotal[6], pp.comeFromSplashScreen));
	}

	[Fact]
	public void AdButtonGivesFullLivesOrTheNoAdsBubble() {
		Campaign(1);
		pp.lives = 1;
		CampaignMenuUIHandler ui = Load<CampaignMenuUIHandler>("Menu_Campaign");
		// A watched ad refills lives to maxLives, which is 3 on this save, and fills all three
		// shields.
		Press(ui.adButton);
		Assert.Equal(3, pp.lives);
		Assert.All(ui.health.lives.Skip(3), s => Assert.Equal(1f, s.fillAmount));
		// The closed video loads the next one; this time the load finds no ad.
		pp.lives = 1;
		GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Fill = false;
		// This press still plays the ad loaded earlier; the next press finds none and shows the
		// no-ads bubble.
		Press(ui.adButton);
		Assert.Equal(3, pp.lives);
		Press(ui.adButton);
		Assert.True(ui.chatBubbleReply.gameObject.activeSelf);
		Assert.Equal(Text("CHAT_NO_ADS"), ui.chatBubbleReplyText.text);
		// After 5.1 s the earlier bubble is no longer expected, and with themes[6] set the press
		// shows no bubble.
		Engine.Run(5.1f);
		pp.themes[6] = true;
		Press(ui.adButton);
		Assert.False(ui.chatBubbleReply.gameObject.activeSelf);
	}
}
