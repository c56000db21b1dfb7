/*
 * Holds the player's progress and settings in one long-lived object that other scripts reach
 * through the static pp field. SaveData splits this state across three binary files in the
 * persistent data folder, and LoadData reads back whichever files exist. When the second file is
 * missing, LoadData treats the game as new and calls ResetData, which wipes progress and saves all
 * three files at once. ChangeTheme keeps the theme enum, texture folder and colors matched, and
 * GetRank and GetRank2 turn a rank number into localized text.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SceneManagement;

using System;


public class PlayerPreferences : MonoBehaviour {
	/// <summary>
	/// Set in the first Awake; until then it is null, and GameUIHandler and SplashScreen read
	/// through it.
	/// </summary>
	public static PlayerPreferences pp;

	public long dataCollected;
	public int maxLives;
	public int lives;
	public long lifetimeData;
	public bool endlessMode;
    public E_GameMode gameMode;
	//level
	public bool lastMissionSucceeded;
	public E_MissionType lastMissionType;
	public E_MissionDifficulty lastMissionDifficulty;
	public E_Upgrade upgradeType;
	public int conversationNumber;
	public bool runConversation;
    public float regenCurTime, regenTimeLimit;
    public int missionsTotal;
    public int missionsSuccessful;
	public int numOfHVTDone;
	/// <summary>
	/// Saved and restored with breacher.dat. ResetData sets both to empty arrays rather than null.
	/// </summary>
	public int[] generatedMissionTypes;
	public int[] generatedMissionDifficulties;

	public int numberOfMissions = 1;
	public bool soundOn = true;
    public int numOfUpgrades;
    public int joystickSensitivity;
    public int curLanguageID;
    public long maxDataCollected;
    public E_Theme theme = E_Theme.Red;
	public Color fogColor = new Color (200f / 255f, 23f / 255f, 84f / 255f, 1f);
	public Color themeColor = new Color (1f, 42f / 255f, 62f / 255f, 1f);
	public string texturesPath = "Themes/Red/";
	/// <summary>
	/// The six-entry arrays line up with the first six indices of the seven-entry ones. ResetData's
	/// loop covers indices 0 to 5 and clears index 6 of three of them separately.
	/// </summary>
	public int[] categoriesDownloaded = new int[6]{0, 0, 0, 0, 0, 0};
	public int[] categoriesDiff = new int[6] { 0, 0, 0, 0, 0, 0};
	public int[] successfulStraight = new int[7]{0, 0, 0, 0, 0, 0, 0};
	public int[] successfulTotal = new int[7]{0, 0, 0, 0, 0, 0, 0};
	public int[] failTotal = new int[7]{0, 0, 0, 0, 0, 0, 0};
	/// <summary>
	/// Only the first target starts unlocked, so GetTars returns 1 on a fresh instance.
	/// </summary>
	public bool[] targetUnlocked = new bool[6] { true, false, false, false, false, false };
	public bool[] rangeUnlocked = new bool[6]{ false, false, false, false, false, false};
	public bool[] fiveInRow = new bool[7]{ false, false, false, false, false, false, false};
	public bool[] themes = new bool[] {true, false, false, false, false, false, false, false};
	public bool dontShowWarning;
	public float endlessModeHighScore, endlessModeHighScore2, endlessModeHighScore3;
    /// <summary>
    /// Written to breacher3.dat as an invariant-culture string, which keeps whole seconds only.
    /// </summary>
    public System.DateTime lastTimeLogged;

	public bool newAchievFlag;
	public int rank = 1;
    /// <summary>
    /// Indexed by (int)E_UpgradeType. ResetData zeroes it, then sets Range and TargetType to 1.
    /// </summary>
    public int[] upgrades = new int[9];
    public bool[] store = new bool[10];

    public bool comeFromSplashScreen;
    public bool isEndlessFirstAttempt;

	/// <summary>
	/// Maps ranks 1 to 11 onto the localized CM_ACHIEV_RANK texts; any other number, including 0,
	/// yields an empty string. For example, GetRank(3) returns the text for CM_ACHIEV_RANK3.
	/// </summary>
	public string GetRank(int rankToGet){
		switch (rankToGet) {
		case 1:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK1");
		case 2:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK2");
		case 3:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK3");
		case 4:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK4");
		case 5:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK5");
		case 6:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK6");
		case 7:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK7");
		case 8:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK8");
		case 9:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK9");
		case 10:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK10");
		case 11:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK11");
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Same mapping over the CM_ACHIEV_RANK_BIG keys, with the same empty result outside 1 to 11.
	/// </summary>
	public string GetRank2(int rankToGet){
		switch (rankToGet) {
		case 1:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG1");
		case 2:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG2");
		case 3:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG3");
		case 4:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG4");
		case 5:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG5");
		case 6:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG6");
		case 7:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG7");
		case 8:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG8");
		case 9:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG9");
		case 10:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG10");
		case 11:
			return LanguageManager.Instance.GetText ("CM_ACHIEV_RANK_BIG11");
		default:
			return string.Empty;
		}
	}

    /// <summary>
    /// Keeps the first instance alive across scene loads and destroys any later one. A scene that
    /// carries its own copy therefore does not replace the data already loaded.
    /// </summary>
    private void Awake()
	{
        if (pp == null)
		{
			DontDestroyOnLoad(gameObject);
			pp = this;
		}
		else if (pp != this)
		{
			Destroy(gameObject);
		}
        // Destroy takes effect only after this frame's code, so a duplicate still clears its own
        // flag here, while pp's flag is cleared only when the first instance wakes.
        newAchievFlag = false;
	}

	/// <summary>
	/// Counts the true entries; with the default array this is 1.
	/// </summary>
	public int GetTars(){
		int cont = 0;
		for (int i = 0; i < targetUnlocked.Length; i++) {
			if (targetUnlocked [i])
				cont++;
		}
		return cont;
	}

	/// <summary>
	/// Counts the true entries; every entry starts false, so this is 0 by default.
	/// </summary>
	public int GetRange(){
		int cont = 0;
		for (int i = 0; i < rangeUnlocked.Length; i++) {
			if (rangeUnlocked [i])
				cont++;
		}
		return cont;
	}

	/// <summary>
	/// Sets the enum, texture folder and both colors as one group. A value with no case leaves all
	/// four unchanged.
	/// </summary>
	public void ChangeTheme(E_Theme desTheme){
		switch (desTheme) {
		case E_Theme.Red:
			theme = E_Theme.Red;
			texturesPath = "Themes/Red/";
			themeColor = new Color (1f, 42f / 255f, 62f / 255f, 1f); 
			fogColor = new Color (200f / 255f, 23f / 255f, 84f / 255f, 1f);
			break;
		case E_Theme.Blue:
			theme = E_Theme.Blue;
			texturesPath = "Themes/Blue/";
            themeColor = new Color (51f / 255f, 212f / 255f, 230f / 255f, 1f); 
            fogColor = new Color (71f / 255f, 149f / 255f, 255f / 255f, 1f);
			break;
		case E_Theme.Orange:
			theme = E_Theme.Orange;
			texturesPath = "Themes/Orange/";
            themeColor = new Color (1f, 124f / 255f, 52f / 255f, 1f); 
            fogColor = new Color (0.262f, 75f / 255f, 0.26f, 1f);
			break;
		case E_Theme.Green:
			theme = E_Theme.Green;
			texturesPath = "Themes/Green/";
			themeColor = new Color (0f, 243f / 255f, 0f, 1f); 
			fogColor = new Color (0f, 0.2f, 0f, 1f);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Writes three files with File.Create, which replaces any earlier copy. breacher.dat gets
	/// progress, colors and mission counts, breacher2.dat gets rank, upgrades, store and settings,
	/// and breacher3.dat gets high scores and the login time. Fields not copied here, such as
	/// endlessMode, gameMode, lastMissionSucceeded and the regen timers, are not kept between
	/// sessions.
	/// </summary>
	public void SaveData(){
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath + "/breacher.dat");
		PlayerData data = new PlayerData ();
		data.dataCollected = dataCollected;
        data.lives = lives;
		data.maxLives = maxLives;
        data.soundOn = soundOn;
        data.fogColorR = fogColor.r; data.fogColorG = fogColor.g; data.fogColorB = fogColor.b;
		data.themeColorR = themeColor.r; data.themeColorG = themeColor.g; data.themeColorB = themeColor.b;
        data.texturesPath = texturesPath;
		// Arrays are stored by reference and serialized right away, so later edits to these fields
		// reach disk only on the next SaveData.
		data.categoriesDownloaded = categoriesDownloaded;
		data.successfulStraight = successfulStraight;
		data.successfulTotal = successfulTotal;
		data.failTotal = failTotal;
		data.missionsTotal = missionsTotal;
        data.numberOfMissions = numberOfMissions;
		data.targetUnlocked = targetUnlocked;
		data.rangeUnlocked = rangeUnlocked;
		data.fiveInRow = fiveInRow;
		data.generatedMissionTypes = generatedMissionTypes;
		data.generatedMissionDifficulties = generatedMissionDifficulties;
		data.missionsSuccessful = missionsSuccessful;
		data.numOfHVTDone = numOfHVTDone;
		data.themes = themes;
		data.lifetimeData = lifetimeData;
		data.lastMissionType = lastMissionType;
		bf.Serialize (file, data);
		file.Close ();

		BinaryFormatter bf2 = new BinaryFormatter ();
		FileStream file2 = File.Create (Application.persistentDataPath + "/breacher2.dat");
		PlayerData2 data2 = new PlayerData2 ();
        data2.rank = rank;
        data2.upgrades = upgrades;
        data2.numOfUpgrades = numOfUpgrades;
        data2.store = store;
        data2.joystickSensitivity = joystickSensitivity;
        data2.curLanguageID = curLanguageID;
        data2.theme = theme;
        data2.maxDataCollected = maxDataCollected;
        data2.dontShowWarning = dontShowWarning;
		
        bf2.Serialize (file2, data2);
		file2.Close ();

		BinaryFormatter bf3 = new BinaryFormatter ();
		FileStream file3 = File.Create (Application.persistentDataPath + "/breacher3.dat");
		PlayerData3 data3 = new PlayerData3 ();
		data3.endlessModeHighScore = endlessModeHighScore;
		data3.endlessModeHighScore2 = endlessModeHighScore2;
		data3.endlessModeHighScore3 = endlessModeHighScore3;
        // Stored as text under the invariant culture so UpdateData3 parses it the same way
        // whatever the device locale.
        data3.lastTimeLogged = lastTimeLogged.ToString(System.Globalization.CultureInfo.InvariantCulture);
       	
		
		bf.Serialize (file3, data3);
		file3.Close ();
	}

	/// <summary>
	/// Restores each file that exists, in order. A missing breacher2.dat means a new game:
	/// lastTimeLogged becomes now, and ResetData clears progress, including anything just read from
	/// breacher.dat, then saves all three files. Because that save writes breacher3.dat, the next
	/// check finds the file and reloads lastTimeLogged from it, trimmed to whole seconds.
	/// </summary>
	public void LoadData(){
		if(File.Exists(Application.persistentDataPath + "/breacher.dat")){
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (Application.persistentDataPath + "/breacher.dat", FileMode.Open);
			// Deserialize throws on a corrupt file, and the cast throws if the file holds another
			// type; neither case is caught here.
			PlayerData data = (PlayerData)bf.Deserialize (file);
			file.Close ();
			UpdateData (data);
		}
		if (File.Exists (Application.persistentDataPath + "/breacher2.dat")) {
			BinaryFormatter bf2 = new BinaryFormatter ();
			FileStream file2 = File.Open (Application.persistentDataPath + "/breacher2.dat", FileMode.Open);
			PlayerData2 data2 = (PlayerData2)bf2.Deserialize (file2);
			file2.Close ();
			UpdateData2 (data2);
		} else {
			lastTimeLogged = System.DateTime.Now;
			ResetData ();
		}

		if(File.Exists(Application.persistentDataPath + "/breacher3.dat")){
			BinaryFormatter bf3 = new BinaryFormatter ();
			FileStream file3 = File.Open (Application.persistentDataPath + "/breacher3.dat", FileMode.Open);
			PlayerData3 data3 = (PlayerData3)bf3.Deserialize (file3);
			file3.Close ();
			UpdateData3 (data3);

		} else {
			// Without breacher3.dat, the endless high scores keep their current values, which are
			// zero on a fresh instance.
			lastTimeLogged = System.DateTime.Now;
		}
			
	}

	/// <summary>
	/// Parses with the invariant culture to match the string SaveData wrote.
	/// </summary>
	private void UpdateData3(PlayerData3 data){
		endlessModeHighScore = data.endlessModeHighScore;
		endlessModeHighScore2 = data.endlessModeHighScore2;
		endlessModeHighScore3 = data.endlessModeHighScore3;
        lastTimeLogged = Convert.ToDateTime(data.lastTimeLogged, System.Globalization.CultureInfo.InvariantCulture);
        Debug.Log("Last time logged: " + lastTimeLogged);
    }

	/// <summary>
	/// Restores the theme only as the enum value. The texture path and colors that go with it come
	/// from breacher.dat through UpdateData, so no ChangeTheme call is needed after loading.
	/// </summary>
	private void UpdateData2(PlayerData2 data){
        rank = data.rank;
        upgrades = data.upgrades;
        numOfUpgrades = data.numOfUpgrades;
        store = data.store;
        joystickSensitivity = data.joystickSensitivity;
        curLanguageID = data.curLanguageID;
        theme = data.theme;
        maxDataCollected = data.maxDataCollected;
        dontShowWarning = data.dontShowWarning;
    }

	/// <summary>
	/// Rebuilds both colors from their stored channels with alpha fixed at 1. Arrays are taken as
	/// stored, so their lengths follow the saved file rather than the field defaults.
	/// </summary>
	private void UpdateData(PlayerData data){
		dataCollected = data.dataCollected;
		maxLives = data.maxLives;
        lives = data.lives;
        soundOn = data.soundOn;
        fogColor = new Color (data.fogColorR, data.fogColorG, data.fogColorB, 1f);
        themeColor = new Color (data.themeColorR, data.themeColorG, data.themeColorB, 1f);
        texturesPath = data.texturesPath;
		lastMissionType = data.lastMissionType;
		categoriesDownloaded = data.categoriesDownloaded;
		successfulStraight = data.successfulStraight;
		successfulTotal = data.successfulTotal;
		failTotal = data.failTotal;
		missionsTotal = data.missionsTotal;
        numberOfMissions = data.numberOfMissions;
		targetUnlocked = data.targetUnlocked;
		rangeUnlocked = data.rangeUnlocked;
		fiveInRow = data.fiveInRow;
		generatedMissionTypes = data.generatedMissionTypes;
		generatedMissionDifficulties = data.generatedMissionDifficulties;
		missionsSuccessful = data.missionsSuccessful;
		numOfHVTDone = data.numOfHVTDone;
		themes = data.themes;
		lifetimeData = data.lifetimeData;
	}

	/// <summary>
	/// Returns campaign progress to a new-game state and saves it. Things it does not touch survive
	/// the reset: themes, store, soundOn, joystickSensitivity, curLanguageID, theme, lifetimeData,
	/// maxDataCollected, dontShowWarning and the endless high scores.
	/// </summary>
	public void ResetData(){
		numOfHVTDone = 0;
		dataCollected = 0;
        numberOfMissions = 1;
		maxLives = 3;
		// When themes[5] is true, maxLives is 4 instead of 3, and lives starts full at that value.
		if (themes [5])
			maxLives = 4;
		lives = maxLives;
		lastMissionType = E_MissionType.None;
        missionsTotal = 0;
        missionsSuccessful = 0;
        // Runs over the six category indices; index 6 of the seven-entry arrays is handled below.
        for (int i = 0; i < categoriesDownloaded.Length; i++) {
			categoriesDownloaded [i] = 0;
			successfulStraight [i] = 0;
            successfulTotal [i] = 0;
			failTotal [i] = 0;
			targetUnlocked [i] = false;
			rangeUnlocked[i] = false;
			fiveInRow[i] = false;
		}
		for (int i = 0; i < upgrades.Length; i++)
			upgrades [i] = 0;
		// Range and TargetType start at 1, while every other upgrade stays at 0.
		upgrades [(int)E_UpgradeType.Range] = 1;
		upgrades [(int)E_UpgradeType.TargetType] = 1;
        numOfUpgrades = 0;
		successfulStraight [6] = 0;
		successfulTotal [6] = 0;
		failTotal [6] = 0;
		// The loop cleared every target, so the first one is unlocked again here.
		targetUnlocked [0] = true;
		generatedMissionTypes = new int[0];
		generatedMissionDifficulties = new int[0];
		rank = 1;
		SaveData ();
	}
}
