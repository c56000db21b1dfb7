// The rules many jobs rest on: the save round trip, CampaignData's rules, and Pipe.Generate.
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the rules other code relies on: the save and load round trip, CampaignData's pay, speed,
/// upgrade schedule and pipe counts, Pipe.Generate's mesh, and AudioHandler's sound handling.
/// </summary>
public class RulesTests {

	/// <summary>
	/// A fresh component, holding its initial fields until LoadData is called.
	/// </summary>
	static PlayerPreferences NewPrefs() => new GameObject("PlayerPreferences").AddComponent<PlayerPreferences>();

	[Fact]
	public void ResetOrSaveThenLoadOnNewInstanceGivesBackTheThreeFiles() {
		World.New();
		PlayerPreferences a = NewPrefs();
		// ResetData wipes progress and saves; what it leaves (themes, store, language, high scores) is saved as it is.
		a.dataCollected = 40; a.rank = 4; a.upgrades[5] = 3;
		a.themes[2] = true; a.store[1] = true; a.curLanguageID = 2;
		a.endlessModeHighScore = 12.5f; a.lastTimeLogged = new DateTime(2020, 1, 2, 3, 4, 5);
		// Saved under one device language and read under another.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under de-DE 12.5 is written 12,5; saving there and loading under en-US checks that
		// floats and the date survive the switch.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		a.ResetData();
		PlayerPreferences b = NewPrefs();
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		b.LoadData();
		// Restores the caller's culture so later tests are not affected.
		CultureInfo.CurrentCulture = culture;
		// Reset leaves 0 data, 3 of 3 lives and rank 1.
		Assert.Equal((0L, 3, 3, 1), (b.dataCollected, b.maxLives, b.lives, b.rank));
		// Reset leaves the first two upgrades at level 1 and the rest at 0.
		Assert.Equal(new[] { 1, 1, 0, 0, 0, 0, 0, 0, 0 }, b.upgrades);
		Assert.Equal((true, true, 2), (b.themes[2], b.store[1], b.curLanguageID));
		Assert.Equal((12.5f, new DateTime(2020, 1, 2, 3, 4, 5)), (b.endlessModeHighScore, b.lastTimeLogged));

		// One value or more from each file, through SaveData.
		b.dataCollected = 77; b.lastMissionType = E_MissionType.Email; b.successfulTotal[1] = 6; b.soundOn = false;
		b.generatedMissionTypes = new[] { 2, 3 }; b.fogColor = new Color(0.5f, 0.25f, 0.125f);
		b.rank = 5; b.upgrades[4] = 2; b.theme = E_Theme.Green; b.maxDataCollected = 90; b.dontShowWarning = true;
		b.endlessModeHighScore3 = 7.75f;
		b.SaveData();
		PlayerPreferences c = NewPrefs();
		c.LoadData();
		Assert.Equal((77L, E_MissionType.Email, 6, false), (c.dataCollected, c.lastMissionType, c.successfulTotal[1], c.soundOn));
		Assert.Equal(new[] { 2, 3 }, c.generatedMissionTypes);
		// The colour is compared one channel at a time.
		Assert.Equal((0.5f, 0.25f, 0.125f), (c.fogColor.r, c.fogColor.g, c.fogColor.b));
		Assert.Equal((5, 2, E_Theme.Green, 90L, true), (c.rank, c.upgrades[4], c.theme, c.maxDataCollected, c.dontShowWarning));
		Assert.Equal((12.5f, 7.75f), (c.endlessModeHighScore, c.endlessModeHighScore3));
	}

	static PlayerPreferences Mission(E_MissionType type, E_MissionDifficulty difficulty) {
		World.New();
		PlayerPreferences pp = NewPrefs();
		pp.lastMissionType = type;
		pp.lastMissionDifficulty = difficulty;
		return pp;
	}

	[Fact]
	public void DataAndSpeedFollowDifficultyTypeAndUpgrades() {
		PlayerPreferences pp = Mission(E_MissionType.Profile, E_MissionDifficulty.Normal);
		// Profile at Normal pays 26 with the multiplier at its lowest level.
		Assert.Equal(26, CampaignData.GetData(E_MissionType.Profile));
		pp.upgrades[(int)E_UpgradeType.DataMultiplier] = 3;
		// ×1.3, the fraction dropped.
		Assert.Equal(33, CampaignData.GetData(E_MissionType.Profile));
		pp.lastMissionDifficulty = E_MissionDifficulty.Hard;
		// PC at Hard with multiplier level 3 pays 406; at Tutorial it pays 1.
		Assert.Equal(406, CampaignData.GetData(E_MissionType.PC));
		pp.lastMissionDifficulty = E_MissionDifficulty.Tutorial;
		Assert.Equal(1, CampaignData.GetData(E_MissionType.PC));

		pp = Mission(E_MissionType.Social, E_MissionDifficulty.Normal);
		pp.upgrades[(int)E_UpgradeType.SpeedDecreaser] = 2;
		// Social at Normal with SpeedDecreaser level 2 gives speed 3.9, compared to 4 decimals.
		Assert.Equal(3.9f, CampaignData.GetSpeed(), 4);
		pp = Mission(E_MissionType.SMS, E_MissionDifficulty.Hard);
		Assert.Equal(4.1f, CampaignData.GetSpeed(), 4);
		pp = Mission(E_MissionType.HVT, E_MissionDifficulty.Easy);
		// Index 6 holds HVT successes; with 4 of them, HVT at Easy runs at 4.1.
		pp.successfulTotal[6] = 4;
		Assert.Equal(4.1f, CampaignData.GetSpeed(), 4);
	}

	[Fact]
	public void UpgradeComesOnTheSuccessScheduleWhileTheListOrCapsAllow() {
		// Free list (no store[0]): 1, 3, 6, 9, then 12, 15, 18, then counts ≡ 0 or 5 mod 9.
		PlayerPreferences pp = Mission(E_MissionType.SMS, E_MissionDifficulty.Easy);
		// 23 ≡ 5 and 18 and 27 ≡ 0 (mod 9), so they are on the schedule along with the early
		// counts.
		foreach (int n in new[] { 1, 3, 6, 9, 12, 18, 23, 27 }) {
			pp.successfulTotal[0] = n;
			Assert.True(CampaignData.IsUpgrade(), "count " + n);
		}
		// 10, 13 and 19 ≡ 1 and 24 ≡ 6 (mod 9) are off the schedule, as are 0, 2 and 4.
		foreach (int n in new[] { 0, 2, 4, 10, 13, 19, 24 }) {
			pp.successfulTotal[0] = n;
			Assert.False(CampaignData.IsUpgrade(), "count " + n);
		}
		pp.successfulTotal[0] = 3;
		// With the free list used up, even a scheduled count gives no upgrade.
		pp.numOfUpgrades = CampaignData.freeUpgrades.Length;
		Assert.False(CampaignData.IsUpgrade());
		pp.numOfUpgrades = 0;
		pp.lastMissionType = E_MissionType.HVT;
		pp.successfulTotal[6] = 3;
		// An HVT mission at count 3 gives no upgrade.
		Assert.False(CampaignData.IsUpgrade());

		// Off the free list (store[0]): the same schedule while an upgrade open to the type is below its cap.
		pp.lastMissionType = E_MissionType.SMS;
		pp.store[0] = true;
		Assert.True(CampaignData.IsUpgrade());
		foreach (E_UpgradeType u in new[] { E_UpgradeType.Range, E_UpgradeType.GateRotationDecreaser,
				E_UpgradeType.SpeedDecreaser, E_UpgradeType.MoreDifficultMissions })
			pp.upgrades[(int)u] = CampaignData.maxUpgrades[(int)u];
		// With these four capped nothing is left open to SMS, so the scheduled count gives no
		// upgrade.
		Assert.False(CampaignData.IsUpgrade());
		// Email also opens regeneration and hard missions.
		pp.lastMissionType = E_MissionType.Email;
		pp.successfulTotal[1] = 3;
		Assert.True(CampaignData.IsUpgrade());
	}

	[Fact]
	public void MissionPipeCountByDifficultyWithAShortFirstSmsRun() {
		PlayerPreferences pp = Mission(E_MissionType.SMS, E_MissionDifficulty.Hard);
		// SMS at Hard with no data collected yet is the first run: 15 pipes instead of Hard's 30.
		Assert.Equal(15, CampaignData.GetMissionPipeCount());
		pp.dataCollected = 1;
		// Once any data has been collected, SMS gets Hard's full 30.
		Assert.Equal(30, CampaignData.GetMissionPipeCount());
		pp.lastMissionType = E_MissionType.PC;
		pp.dataCollected = 0;
		foreach (var (d, count) in new[] { (E_MissionDifficulty.Easy, 20), (E_MissionDifficulty.Normal, 25),
				(E_MissionDifficulty.Hard, 30), (E_MissionDifficulty.Tutorial, 25) }) {
			pp.lastMissionDifficulty = d;
			// Easy 20, Normal 25, Hard 30, and Tutorial the same 25 as Normal.
			Assert.Equal(count, CampaignData.GetMissionPipeCount());
		}
	}

	/// <summary>
	/// Records the pipe it is given, so the test can check what Generate handed on.
	/// </summary>
	class Probe : PipeItemGenerator {
		public Pipe pipe;
		public override void GenerateItems(Pipe pipe) { this.pipe = pipe; }
	}

	[Fact]
	public void GenerateMeshesThePipeAndHandsItToItemManager() {
		PlayerPreferences pp = Mission(E_MissionType.SMS, E_MissionDifficulty.Easy);
		pp.endlessMode = true;
		ItemManager im = new GameObject("ItemManager").AddComponent<ItemManager>();
		Probe probe = new GameObject("switches").AddComponent<Probe>();
		// The probe is the only switch generator, so any switch request must reach it.
		im.switchGenerators = new PipeItemGenerator[] { probe };
		GameObject go = new GameObject("PipeStraight");
		go.AddComponent<MeshFilter>();
		Pipe pipe = go.AddComponent<PipeStraight>();

		// Endless pipe 19 gets a switch.
		pipe.Generate(19);
		Assert.Equal(19, pipe.id);
		Assert.Same(pipe, probe.pipe);
		// Generating an endless pipe leaves the game mode at Circumference.
		Assert.Equal(E_GameMode.Circumference, pp.gameMode);
		Mesh mesh = go.GetComponent<MeshFilter>().mesh;
		// 8 quads around, 5 rings along, 4 vertices and 2 triangles a quad.
		Assert.Equal(8 * 5 * 4, mesh.vertices.Length);
		Assert.Equal(mesh.vertices.Length, mesh.uv.Length);
		Assert.Equal(8 * 5 * 6, mesh.triangles.Length);
		Assert.Equal(0f, mesh.vertices[0].x);
		// The pipe runs along x: the first vertex sits at x 0 and the last at pipeLength.
		Assert.Equal(pipe.pipeLength, mesh.vertices[mesh.vertices.Length - 1].x, 4);
		foreach (Vector3 v in mesh.vertices)
			Assert.Equal(pipe.pipeRadius, Mathf.Sqrt(v.y * v.y + v.z * v.z), 4);
	}

	// The story's bubbles sound on the effects source, a fade takes the music to 0, and the next
	// scene's start puts the volume back and applies the saved sound setting.
	[Fact]
	public void SoundPlaysEachEventFadesAndFollowsTheSetting() {
		World.New();
		Engine.LoadScene("Splash");
		Engine.Frame(1f / 30f);
		// The splash frame created the handler, which lives on through the next scenes.
		AudioHandler ah = AudioHandler.ah;
		Engine.LoadScene("Chat");
		Engine.Run(0.6f);
		// 0.6 s into Chat is enough for the first bubble's sound to play on the effects source.
		Assert.Same(ah.sounds[(int)E_SoundType.Bubble], ah.effects.lastPlayed);
		ah.FadeSoundOut();
		// The fade brings the music to 0 within 1.1 s.
		Engine.Run(1.1f);
		Assert.Equal(0f, ah.music.volume);
		PlayerPreferences.pp.soundOn = false;
		Engine.LoadScene("Menu_Campaign");
		Engine.Frame(1f / 30f);
		// The next scene's start puts the volume back to 1 and, with soundOn false, mutes both
		// music and effects.
		Assert.Equal((1f, true, true), (ah.music.volume, ah.music.mute, ah.effects.mute));
	}
}
