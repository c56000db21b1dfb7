// The runs of the Minigame scene (campaign and endless) through its builder.
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RunTests {
	/// <summary>
	/// Length of every Engine.Frame these tests take: 30 frames per game second, so the 30 * 120
	/// frame cap in the campaign run is two minutes of play.
	/// </summary>
	const float Step = 1f / 30f;

	// The first scene's kept objects (a new save), then the mission the campaign menu would store.
	static PlayerPreferences Game(E_MissionType type, E_MissionDifficulty dif) {
		World.New();
		Engine.LoadScene("Splash");
		Engine.Frame(Step);
		PlayerPreferences pp = PlayerPreferences.pp;
		pp.lastMissionType = type;
		pp.lastMissionDifficulty = dif;
		pp.gameMode = E_GameMode.Area;
		return pp;
	}

	/// <summary>
	/// Each call loads Minigame again while PlayerPreferences.pp lives on, so stats add up across
	/// runs: MissionDoneKeepsStatsAndData counts four missions after four calls.
	/// </summary>
	static Player Run() {
		Engine.LoadScene("Minigame");
		Engine.Frame(Step);
		return Engine.Find<Player>();
	}

	/// <summary>
	/// Collisions are faked: a test sends OnTriggerEnter with the Collider of the first active
	/// object under this tag, and LINQ's First throws if no such object is active.
	/// </summary>
	static Collider First(string tag) =>
		Engine.Objects.Where(g => g.activeInHierarchy && g.tag == tag).Select(g => g.GetComponent<Collider>()).First();

	/// <summary>
	/// A key the language lacks comes back unchanged, so these asserts compare against whatever the
	/// loaded language holds.
	/// </summary>
	static string L(string key) => LanguageManager.Instance.GetText(key);

	[Fact]
	public void CampaignRunReachesTheFinishLine() {
		PlayerPreferences pp = Game(E_MissionType.Network, E_MissionDifficulty.Normal);
		// Both start at 10, so after the win dataCollected must be exactly 10 plus
		// GetData(Network).
		pp.dataCollected = pp.maxDataCollected = 10;
		Player player = Run();
		Assert.Equal(CampaignData.GetSpeed(), player.velocity);
		Transform p = player.transform;
		Engine.Run(4f);

		// Joystick in area mode moves the player; a switch turns to circumference mode, where it turns the parent.
		player.js.OnDrag(new PointerEventData { position = new Vector2(100f, 100f) });
		Engine.Run(0.5f);
		Assert.True(p.localPosition.z < -0.5f);
		player.gameObject.SendMessage("OnTriggerEnter", First("Switch"));
		Engine.Run(0.5f);
		Assert.Equal(-1.56f, p.localPosition.y, 3);
		float turned = p.parent.rotation.eulerAngles.x;
		Engine.Run(0.2f);
		Assert.NotEqual(turned, p.parent.rotation.eulerAngles.x);
		player.js.OnPointerUp(new PointerEventData());

		ItemManager im = ItemManager.im;
		Text granted = null;
		// Runs up to 3600 frames and stops once the finish line's first Text is visible;
		// finishLine stays null until it is placed, hence the ?. on it. On every frame each pipe
		// must be curved exactly when its id is in CampaignData.GetPipes().
		for (int f = 0; f < 30 * 120 && (granted == null || granted.color.a == 0f); f++) {
			Engine.Frame(Step);
			granted = im.finishLine?.GetComponentsInChildren<Text>()[0];
			foreach (Pipe pipe in Engine.Objects.Select(g => g.GetComponent<Pipe>()).Where(x => x != null))
				Assert.Equal(CampaignData.GetPipes().Contains(pipe.id), pipe.pipeType == E_PipeType.Curved);
		}
		Assert.Equal((L("MG_6"), 1f), (granted.text, granted.color.a));
		DistanceMeter dm = Engine.Find<DistanceMeter>();
		// Child 1 of the distance meter is its fill, close to full at the finish.
		Assert.True(dm.transform.GetChild(1).localScale.x > 0.97f);
		Assert.Equal(L("MG_5"), dm.transform.GetChild(2).GetComponent<Text>().text);
		// For Network on Normal the finish line sits on pipe 25.
		Assert.Equal(25, im.finishLine.transform.parent.GetComponent<Pipe>().id);
		Engine.Run(0.5f);
		Assert.Equal(pp.themeColor, im.finishLine.GetComponent<FinishLineAnim>().segments.GetComponent<Renderer>().material.color);

		player.gameObject.SendMessage("OnTriggerEnter", First("FinishLine"));
		int data = CampaignData.GetData(E_MissionType.Network);
		Assert.True(pp.lastMissionSucceeded);
		// Slot 4 of successfulTotal is Network's, as slot 0 is SMS and slot 6 HVT in the other
		// tests.
		Assert.Equal((1, 1, 1), (pp.missionsTotal, pp.missionsSuccessful, pp.successfulTotal[4]));
		Assert.Equal(10 + data, pp.dataCollected);
		Assert.True(pp.categoriesDownloaded.Sum() >= CampaignData.GetDataCollected(5).Sum());
		Assert.Equal(E_Upgrade.Range, pp.upgradeType);
		long best = 0;
		// The campaign board the main menu's leaderboard reads.
		PlayGamesPlatform.Instance.LoadScores("LEADERBOARD_ID", LeaderboardStart.TopScores, 10, LeaderboardCollection.Public,
			LeaderboardTimeSpan.Weekly, d => best = d.Scores.Select(x => x.value).Append(best).Max());
		Assert.Equal(10 + data, best);
		Assert.True(File.Exists(Application.persistentDataPath + "/breacher.dat"));
		Engine.Run(2.5f);
		Assert.Equal("Menu_Results", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ObstacleFailsTheMission() {
		PlayerPreferences pp = Game(E_MissionType.SMS, E_MissionDifficulty.Easy);
		// A streak of three beforehand gives the failure something to reset to 0.
		pp.successfulStraight[0] = 3;
		int lives = pp.lives = pp.maxLives;
		Player player = Run();
		// Arrow keys steer where the old joystick is used.
		player.newJoystick = false;
		Engine.Hold("up", true);
		Engine.Run(1f);
		Engine.Hold("up", false);
		// Holding up for a second ends at height 1.6, the player's steering radius.
		Assert.Equal(1.6f, player.transform.localPosition.y, 3);

		player.gameObject.SendMessage("OnTriggerEnter", First("Obstacle"));
		Assert.Equal((lives - 1, 1, 0, 1), (pp.lives, pp.failTotal[0], pp.successfulStraight[0], pp.missionsTotal));
		Assert.False(pp.lastMissionSucceeded);
		Assert.Empty(pp.generatedMissionTypes);
		Assert.True(File.Exists(Application.persistentDataPath + "/breacher.dat"));
		Engine.Run(1.2f);
		Assert.Equal("Menu_Results", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void EndlessRunSavesTheDistanceAndOffersASecondAttempt() {
		PlayerPreferences pp = Game(E_MissionType.None, E_MissionDifficulty.Easy);
		pp.endlessMode = pp.isEndlessFirstAttempt = true;
		Player player = Run();
		float start = player.velocity;
		Engine.Run(10f);
		Assert.True(player.velocity > start);
		GameUIHandler ui = Engine.Find<GameUIHandler>();
		// Endless runs hide the distance meter; progress is read from distanceTraveled instead.
		Assert.False(ui.dm.gameObject.activeSelf);
		Text distance = ui.distanceTraveled;
		Assert.True(float.Parse(distance.text) > 30f);

		player.gameObject.SendMessage("OnTriggerEnter", First("Obstacle"));
		// The high score is kept with two decimals ("n2"), the same text the distance label shows.
		Assert.Equal(distance.text, pp.endlessModeHighScore.ToString("n2"));
		// Endless progress goes to breacher3.dat, apart from the campaign's breacher.dat.
		Assert.True(File.Exists(Application.persistentDataPath + "/breacher3.dat"));
		Assert.Equal(0f, player.velocity);
		Assert.True(player.EndlessModeDeathPanel.activeSelf);

		// Watching the ad loads a second attempt; its obstacle fades to the main menu.
		Engine.Objects.First(g => g.name == "WatchAd").GetComponent<Button>().onClick.Invoke();
		Engine.Frame(Step);
		Assert.False(pp.isEndlessFirstAttempt);
		Player second = Engine.Find<Player>();
		// A different Player shows the scene was loaded again for the retry.
		Assert.NotSame(player, second);
		Engine.Run(1f);
		second.gameObject.SendMessage("OnTriggerEnter", First("Obstacle"));
		// The high score still equals the first run's distance after the short second attempt.
		Assert.Equal(distance.text, pp.endlessModeHighScore.ToString("n2"));
		Assert.False(second.EndlessModeDeathPanel.activeSelf);
		Engine.Run(1.2f);
		Assert.Equal("Menu_Main", SceneManager.GetActiveScene().name);
	}

	// What ItemManager puts on a fresh straight pipe generated with this id: the first item's prefab.
	static string At(int id) {
		ItemManager.im.remainingDistance = 1f;
		// pipePrefab[1] is used as the straight pipe; each call builds a new pipe, so content from
		// an earlier call cannot carry over.
		Pipe pipe = Object.Instantiate(Engine.Find<PipeSystem>().pipePrefab[1]);
		pipe.Generate(id);
		// "-" marks a pipe that got no content; Unity appends "(Clone)" to instantiated names, so
		// it is stripped to compare prefab names.
		return pipe.transform.childCount == 0 ? "-" : pipe.transform.GetChild(0).name.Replace("(Clone)", "");
	}

	[Fact]
	public void ContentFollowsThePipeId() {
		PlayerPreferences pp = Game(E_MissionType.Email, E_MissionDifficulty.Hard);
		Run();
		// Free pipes, switches at 5 and 12 (each flips the gate set), the finish at the count, nothing past it.
		Assert.Equal(new[] { "-", "-", "Gate2", "Switch", "GateC2", "Switch", "Gate2", "FinishLine", "-" },
			new[] { 0, 1, 2, 5, 6, 12, 13, 30, 31 }.Select(At));
		// Endless: a switch every 20 pipes, harder gates every 40.
		pp.endlessMode = true;
		Assert.Equal(new[] { "-", "Gate1", "Switch", "GateC1", "Switch", "Gate2", "Gate5", "Gate6" },
			new[] { 1, 2, 19, 38, 39, 40, 198, 250 }.Select(At));
	}

	[Fact]
	public void GateIndexFollowsMissionTypeDifficultyAndHvtCount() {
		PlayerPreferences pp = Game(E_MissionType.SMS, E_MissionDifficulty.Tutorial);
		Run();
		// On Tutorial an SMS mission gets Gate0; on Hard the gate number is the mission type's
		// enum value.
		Assert.Equal("Gate0", At(2));
		pp.lastMissionDifficulty = E_MissionDifficulty.Hard;
		for (E_MissionType t = E_MissionType.SMS; t <= E_MissionType.PC; t++) {
			pp.lastMissionType = t;
			Assert.Equal("Gate" + (int)t, At(2));
		}
		pp.lastMissionType = E_MissionType.HVT;
		// For HVT the gate follows the count of successful HVT missions: 0 gives Gate1, 3 gives
		// Gate4, 9 gives Gate6.
		foreach ((int done, int gate) in new[] { (0, 1), (3, 4), (9, 6) }) {
			pp.successfulTotal[6] = done;
			Assert.Equal("Gate" + gate, At(2));
		}
		pp.gameMode = E_GameMode.Circumference;
		// Circumference mode picks the C variant of the same gate.
		Assert.Equal("GateC6", At(2));
	}

	[Fact]
	public void MissionDoneKeepsStatsAndData() {
		// HVT: its data and category, the next conversation, never an upgrade.
		PlayerPreferences pp = Game(E_MissionType.HVT, E_MissionDifficulty.Easy);
		// Two earlier HVT wins and one SMS win; with them this HVT win is expected to unlock
		// conversation 4.
		pp.successfulTotal[6] = 2;
		pp.successfulTotal[0] = 1;
		Run().TempWinImediately();
		Assert.Equal((10L, 4, true, E_Upgrade.None), (pp.dataCollected, pp.conversationNumber, pp.runConversation, pp.upgradeType));
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 1 }, pp.categoriesDiff);

		// Fifth SMS success in a row: five in a row; the second SMS success in total plays conversation 1.
		pp.lastMissionType = E_MissionType.SMS;
		pp.successfulStraight[0] = 4;
		Run().TempWinImediately();
		// Four in a row plus this win makes five, which sets fiveInRow for SMS.
		Assert.True(pp.fiveInRow[0]);
		Assert.Equal((1, true, 2), (pp.conversationNumber, pp.runConversation, pp.successfulTotal[0]));
		pp.lastMissionType = E_MissionType.Email;
		Run().TempWinImediately();
		Assert.False(pp.runConversation);

		// A failure first gives back the lives regenerated since regenCurTime, then takes one.
		pp.maxLives = 3;
		pp.lives = 1;
		pp.regenTimeLimit = 240f;
		Player player = Run();
		// Worked: regenCurTime 500 s back with a 240 s period gives two lives back (1 + 2 = 3, the
		// maximum), then the obstacle takes one, leaving 2.
		pp.regenCurTime = Time.time - 500f;
		player.gameObject.SendMessage("OnTriggerEnter", First("Obstacle"));
		Assert.Equal(2, pp.lives);
		// This is the fourth mission run in the test, and failures are counted too.
		Assert.Equal(4, pp.missionsTotal);
	}
}
