/*
 * Defines the three serializable records that PlayerPreferences writes to and reads from its save
 * files, the enums shared across the game, and a static table of identifier strings. The records
 * are plain field bags: SaveData copies fields into them and the UpdateData methods copy them
 * back, so a field added on one side needs matching lines on the other. Enum values are stored in
 * saves and used as array indices, so their order carries meaning.
 */
using UnityEngine;



public class Types
{
}

/// <summary>
/// BinaryFormatter requires the Serializable attribute and records fields by name and type.
/// Renaming, retyping or removing a field can stop existing breacher.dat files from loading.
/// </summary>
[System.Serializable]
public class PlayerData
{
	public long dataCollected;
	public int maxLives;
	public int lives;
    public int numberOfMissions;
	public long lifetimeData;
	public bool soundOn;
	public float fogColorR, fogColorG, fogColorB;
	public float themeColorR, themeColorG, themeColorB;
	public string texturesPath = "Themes/Red/";
	public E_MissionType lastMissionType;
	public int[] categoriesDownloaded;
	public int[] successfulStraight;
	public int[] successfulTotal;
	public int[] failTotal;
	public int missionsTotal;
	public int missionsSuccessful;
	public bool[] targetUnlocked;
	public bool[] rangeUnlocked;
	public bool[] fiveInRow;
	public int numOfHVTDone;
	public int[] generatedMissionTypes;
	public int[] generatedMissionDifficulties;
	/// <summary>
	/// Initializers do not run when BinaryFormatter rebuilds an object, and SaveData assigns both
	/// texturesPath and themes. These defaults therefore reach neither the saved file nor a loaded
	/// game.
	/// </summary>
	public bool[] themes = new bool[4]{ true, false, false, false };
}

/// <summary>
/// Contents of breacher2.dat; if this file is absent, LoadData treats the game as new.
/// </summary>
[System.Serializable]
public class PlayerData2
{
    public int rank;
    public int[] upgrades;
    public int numOfUpgrades;
    public bool[] store;
    public int joystickSensitivity;
    public int curLanguageID;
    public long maxDataCollected;
    public E_Theme theme;
    public bool dontShowWarning;
}

/// <summary>
/// Contents of breacher3.dat; lastTimeLogged is kept as an invariant-culture string rather than a
/// DateTime.
/// </summary>
[System.Serializable]
public class PlayerData3 {
	public float endlessModeHighScore;
	public float endlessModeHighScore2;
	public float endlessModeHighScore3;
    public string lastTimeLogged;
}

public enum E_SoundType{Spawn, Negative, Bubble, Mobile, Upload, Install, Flick, RankUp, Back, Button, MainMenuLoad};
public enum E_MissionSetup{Straight, Curved};
/// <summary>
/// None is 0 and is what ResetData assigns. HVT switches the reticle to white in GameUIHandler.
/// </summary>
public enum E_MissionType{None, SMS, Email, Profile, Social, Network, PC, HVT};
public enum E_SwipeDirection{Left, Right};
public enum E_MissionDifficulty { Easy, Normal, Hard, Tutorial };
public enum E_PipeType{Straight, Curved};
public enum E_Upgrade{None, Target, Range};
/// <summary>
/// Cast to int to index PlayerPreferences.upgrades and CampaignData.maxUpgrades. Inserting or
/// reordering members shifts which saved count each upgrade reads.
/// </summary>
public enum E_UpgradeType{
    Range, TargetType, RegenerationSpeed, GateRotationDecreaser, SpeedDecreaser,
    DataMultiplier, MoreDifficultMissions, AddShield, MoreDifficultMissionsHard,
    PremiumBundle
};
public enum E_MenuState{ Normal, Results }
/// <summary>
/// Saved in breacher2.dat by underlying value, so reordering changes which theme loads. Blue is 0,
/// while PlayerPreferences starts at Red explicitly.
/// </summary>
public enum E_Theme {Blue, Red, Orange, Green};
public enum E_GameMode { Area, Circumference };

/// <summary>
/// Identifier strings for leaderboards, achievements and the banner and rewarded ad units, kept as
/// constants so every caller uses the same spelling.
/// </summary>
public static class BreacherResources{
	public const string leaderboard_campaign = "LEADERBOARD_CAMPAIGN_ID";
	public const string achievement_rank_hacker = "ACHIEVEMENT_RANK_HACKER_ID";
	public const string achievement_hard_sms = "ACHIEVEMENT_HARD_SMS_ID";
	public const string achievement_rank_phreaker = "ACHIEVEMENT_RANK_PHREAKER_ID";
	public const string achievement_hard_private_profile = "ACHIEVEMENT_HARD_PRIVATE_PROFILE_ID";
	public const string achievement_normal_sms = "ACHIEVEMENT_NORMAL_SMS_ID";
	public const string achievement_5_social_media_profiles = "ACHIEVEMENT_5_SOCIAL_MEDIA_PROFILES_ID";
	public const string achievement_rank_credible_threat = "ACHIEVEMENT_RANK_CREDIBLE_THREAT_ID";
	public const string achievement_rank_hacktivist = "ACHIEVEMENT_RANK_HACKTIVIST_ID";
	public const string achievement_10_sms = "ACHIEVEMENT_10_SMS_ID";
	public const string achievement_normal_private_profile = "ACHIEVEMENT_NORMAL_PRIVATE_PROFILE_ID";
	public const string achievement_rank_codez_d00dz = "ACHIEVEMENT_RANK_CODEZ_D00DZ_ID";
	public const string achievement_normal_social_media_profile = "ACHIEVEMENT_NORMAL_SOCIAL_MEDIA_PROFILE_ID";
	public const string achievement_5_private_profiles = "ACHIEVEMENT_5_PRIVATE_PROFILES_ID";
	public const string achievement_5_ceo_pcs = "ACHIEVEMENT_5_CEO_PCS_ID";
	public const string achievement_rank_breacher = "ACHIEVEMENT_RANK_BREACHER_ID";
	public const string achievement_rank_cyberinfiltrator = "ACHIEVEMENT_RANK_CYBERINFILTRATOR_ID";
	public const string achievement_normal_ceo_pc = "ACHIEVEMENT_NORMAL_CEO_PC_ID";
	public const string achievement_10_social_media_profiles = "ACHIEVEMENT_10_SOCIAL_MEDIA_PROFILES_ID";
	public const string achievement_10_emails = "ACHIEVEMENT_10_EMAILS_ID";
	public const string achievement_10_corporate_networks = "ACHIEVEMENT_10_CORPORATE_NETWORKS_ID";
	public const string achievement_5_corporate_networks = "ACHIEVEMENT_5_CORPORATE_NETWORKS_ID";
	public const string achievement_hard_corporate_network = "ACHIEVEMENT_HARD_CORPORATE_NETWORK_ID";
	public const string achievement_rank_l33t = "ACHIEVEMENT_RANK_L33T_ID";
	public const string achievement_hard_social_media_profile = "ACHIEVEMENT_HARD_SOCIAL_MEDIA_PROFILE_ID";
	public const string achievement_5_emails = "ACHIEVEMENT_5_EMAILS_ID";
	public const string achievement_story_completed = "ACHIEVEMENT_STORY_COMPLETED_ID";
	public const string achievement_10_private_profiles = "ACHIEVEMENT_10_PRIVATE_PROFILES_ID";
	public const string achievement_normal_corporate_network = "ACHIEVEMENT_NORMAL_CORPORATE_NETWORK_ID";
	public const string achievement_normal_email = "ACHIEVEMENT_NORMAL_EMAIL_ID";
	public const string achievement_rank_rookie = "ACHIEVEMENT_RANK_ROOKIE_ID";
	public const string achievement_10_ceo_pc = "ACHIEVEMENT_10_CEO_PC_ID";
	public const string achievement_hard_ceo_pc = "ACHIEVEMENT_HARD_CEO_PC_ID";
	public const string leaderboard_templb = "LEADERBOARD_TEMPLB_ID";
	public const string achievement_5_sms = "ACHIEVEMENT_5_SMS_ID";
	public const string achievement_hard_email = "ACHIEVEMENT_HARD_EMAIL_ID";

	public const string bannerID = "BANNER_AD_UNIT_ID";
	public const string rewardedID = "REWARDED_AD_UNIT_ID";

}
