/*
 * Holds the campaign's fixed tuning tables and turns the saved player state in
 * PlayerPreferences.pp into values for a mission. Most methods read pp.lastMissionType and
 * pp.lastMissionDifficulty, so their results describe the mission last chosen and they must be
 * called after those fields are set. The score tables are indexed by the mission-type value
 * itself. The per-type rows, the unlock thresholds and the successfulTotal counters are indexed by
 * the type value minus one. IsUpgrade decides after a mission whether an upgrade is awarded, and
 * the speed, data, pipe and rotation getters scale their bases by difficulty, type and bought
 * upgrade levels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class CampaignData
{
    /// <summary>
    /// GetData indexes these three score tables by the mission-type value itself, not minus one,
    /// and scales the entry by the DataMultiplier level.
    /// </summary>
    static int[] missionScoreE = { 0, 1, 5, 20, 40, 95, 230, 10 };
    static int[] missionScoreN = { 0, 2, 7, 26, 58, 131, 283, 10 };
    static int[] missionScoreH = { 0, 3, 10, 35, 77, 177, 313, 10 };

    /// <summary>
    /// Each table holds one row of six counts per mission type, with the row being the type value
    /// minus one. GetDataCollected copies one whole row, and the seventh row holds a single 1 in
    /// its sixth column.
    /// </summary>
    static int[,] dataCollectedE =
        {
         { 20, 0, 0, 0, 0, 0},
         { 35, 5, 1, 0, 0, 0},
         { 15, 17, 4, 1, 0, 0},
         { 0, 5, 16, 6, 3, 0},
         { 0, 0, 5, 17, 18, 0},
         { 0, 0, 0, 12, 31, 0},
         { 0, 0, 0,  0,  0, 1} // HVT Line
        };

    static int[,] dataCollectedN =
        {
         { 23, 1, 0, 0, 0, 0},
         { 41, 9, 3, 0, 0, 0},
         { 19, 22, 7, 1, 1, 0},
         { 0, 5, 19, 11, 9, 0},
         { 0, 0, 6, 24, 25, 0},
         { 0, 0, 0, 17, 37, 0},
         { 0, 0, 0,  0,  0, 1} // HVT Line
        };

    static int[,] dataCollectedH =
       {
         { 27, 2, 0, 0, 0, 0},
         { 47, 12, 4, 3, 1, 0},
         { 24, 26, 12, 1, 2, 0},
         { 0, 5, 21, 14, 18, 0},
         { 0, 0, 7, 35, 29, 0},
         { 0, 0, 0, 19, 42, 0},
         { 0, 0, 0,  0,  0, 1} // HVT Line
       };

    public static string[] missionStrings =
    {
        "INFILTRATING",
        "PROBING DEVICE FOR VULNERABILITIES",
        "VULNERABILITY LOCATED",
        "INSTALLING BACKDOOR",
        "DECRYPTING PASSWORD",
        "ACCESS GRANTED"
    };

    /// <summary>
    /// ChatManager uses entry conversationNumber as the number of messages to play, so that
    /// conversation in ChatDB needs at least this many messages.
    /// </summary>
    public static int[] conversationLengths = { 8, 13, 9, 18, 15, 9, 10, 14, 11, 18, 14 };

    /// <summary>
    /// The thresholds are ascending, and GetRankBasedOnData compares only entries 0 through 9.
    /// </summary>
    public static long[] rankMilestones = { 0, 5, 20, 50 ,250, 500, 1000, 2000, 5000, 10000, 100000 };

    /// <summary>
    /// Holds the highest level for each upgrade, indexed by the E_UpgradeType value. The store path
    /// of IsUpgrade counts a type as still obtainable while its level is below this cap.
    /// </summary>
    public static int[] maxUpgrades = { 6, 6, 10, 8, 8, 10, 5, 2, 5 };

    /// <summary>
    /// Walks the milestones from highest to lowest and returns the localized rank for the first one
    /// the score reaches. For example, 750 misses 1000 (index 6) but meets 500 (index 5), giving
    /// RANK6. Any score of 10000 or more gives RANK10, and a negative score matches nothing and
    /// returns an empty string.
    /// </summary>
    public static string GetRankBasedOnData(long score)
    {
        if (score >= rankMilestones[9])
        {
            return LanguageManager.Instance.GetText("CM_ACHIEV_RANK10");
        }
        else if (score >= rankMilestones[8])
        {
            return LanguageManager.Instance.GetText("CM_ACHIEV_RANK9");
        }
        else if (score >= rankMilestones[7])
        {
            return LanguageManager.Instance.GetText("CM_ACHIEV_RANK8");
        }
        else if (score >= rankMilestones[6])
        {
            return LanguageManager.Instance.GetText("CM_ACHIEV_RANK7");
        }
        else if (score >= rankMilestones[5])
        {
            return LanguageManager.Instance.GetText("CM_ACHIEV_RANK6");
        }
        else if (score >= rankMilestones[4])
        {
            return LanguageManager.Instance.GetText("CM_ACHIEV_RANK5");
        }
        else if (score >= rankMilestones[3])
        {
            return LanguageManager.Instance.GetText("CM_ACHIEV_RANK4");
        }
        else if (score >= rankMilestones[2])
        {
            return LanguageManager.Instance.GetText("CM_ACHIEV_RANK3");
        }
        else if (score >= rankMilestones[1])
        {
            return LanguageManager.Instance.GetText("CM_ACHIEV_RANK2");
        }
        else if (score >= rankMilestones[0])
        {
            return LanguageManager.Instance.GetText("CM_ACHIEV_RANK1");
        }
        else
            return string.Empty;
    }

    /// <summary>
    /// Lists the success counts that can earn an upgrade, with one identical row per mission type.
    /// Rows are copied out with Buffer.BlockCopy, whose offsets are in bytes, so row r starts at 4
    /// * 5 * r.
    /// </summary>
    public static int[,] upgrades =
    {
        {1,3,6,9,10},
        {1,3,6,9,10},
        {1,3,6,9,10},
        {1,3,6,9,10},
        {1,3,6,9,10},
        {1,3,6,9,10}
    };

    /// <summary>
    /// Sets the order in which upgrades are handed out when store[0] is false.
    /// GetUpgradeForNonpaying returns entry pos, and IsUpgrade stops awarding on that path once
    /// numOfUpgrades reaches this array's length.
    /// </summary>
    public static E_UpgradeType[] freeUpgrades =
    {
        E_UpgradeType.Range,
        E_UpgradeType.MoreDifficultMissions,
        E_UpgradeType.TargetType,
        E_UpgradeType.MoreDifficultMissionsHard,
        E_UpgradeType.GateRotationDecreaser,
        E_UpgradeType.RegenerationSpeed,
        E_UpgradeType.Range,
        E_UpgradeType.TargetType,
        E_UpgradeType.MoreDifficultMissions,
        E_UpgradeType.DataMultiplier,
        E_UpgradeType.SpeedDecreaser,
        E_UpgradeType.TargetType,
        E_UpgradeType.MoreDifficultMissions,
        E_UpgradeType.SpeedDecreaser,
        E_UpgradeType.Range,
        E_UpgradeType.TargetType,
        E_UpgradeType.MoreDifficultMissionsHard,
        E_UpgradeType.Range,
        E_UpgradeType.TargetType,
        E_UpgradeType.RegenerationSpeed,
        E_UpgradeType.DataMultiplier,
        E_UpgradeType.AddShield,
        E_UpgradeType.MoreDifficultMissionsHard,
        E_UpgradeType.GateRotationDecreaser,
        E_UpgradeType.SpeedDecreaser,
        E_UpgradeType.DataMultiplier,
        E_UpgradeType.GateRotationDecreaser,
        E_UpgradeType.MoreDifficultMissions,
        E_UpgradeType.RegenerationSpeed,
        E_UpgradeType.GateRotationDecreaser,
        E_UpgradeType.SpeedDecreaser,
        E_UpgradeType.MoreDifficultMissionsHard,
        E_UpgradeType.RegenerationSpeed,
        E_UpgradeType.Range,
        E_UpgradeType.GateRotationDecreaser,
        E_UpgradeType.DataMultiplier,
        E_UpgradeType.MoreDifficultMissionsHard,
        E_UpgradeType.MoreDifficultMissions,
        E_UpgradeType.SpeedDecreaser,
        E_UpgradeType.DataMultiplier,
        E_UpgradeType.RegenerationSpeed,
        E_UpgradeType.GateRotationDecreaser,
        E_UpgradeType.SpeedDecreaser,
        E_UpgradeType.DataMultiplier,
        E_UpgradeType.RegenerationSpeed,
        E_UpgradeType.GateRotationDecreaser,
        E_UpgradeType.RegenerationSpeed,
        E_UpgradeType.DataMultiplier,
        E_UpgradeType.GateRotationDecreaser,
        E_UpgradeType.RegenerationSpeed,
        E_UpgradeType.SpeedDecreaser,
        E_UpgradeType.DataMultiplier,
        E_UpgradeType.SpeedDecreaser,
        E_UpgradeType.RegenerationSpeed,
        E_UpgradeType.DataMultiplier,
        E_UpgradeType.RegenerationSpeed,
        E_UpgradeType.DataMultiplier
    };

    public static int[] HVTProbs = {
        0,0,16,20,30,40,50,
        0,0, 10,20,30,40,50,60,
        0,  0, 20,30,40,50,60,70,
        0
    };

    /// <summary>
    /// Returns whether the mission just finished earns an upgrade; HVT missions never do.
    /// </summary>
    public static bool IsUpgrade()
    {
        if (PlayerPreferences.pp.lastMissionType == E_MissionType.HVT)
        {
            return false;
        }
        // store[0] chooses the path: with it false, only the count of upgrades already given
        // limits awards; with it true, at least one upgrade type must still be obtainable.
        bool freeCamp = PlayerPreferences.pp.store[0];
        if (!freeCamp)
        {
            if (PlayerPreferences.pp.numOfUpgrades >= CampaignData.freeUpgrades.Length
                || PlayerPreferences.pp.lastMissionType == E_MissionType.HVT)
            {
                return false;
            }
            // The row is the type value minus one, so a type value of 1 gives offset 0 and copyUp
            // becomes {1,3,6,9,10}.
            int modifier = (int)PlayerPreferences.pp.lastMissionType - 1;
            int[] copyUp = new int[CampaignData.upgrades.GetLength(1)];
            System.Buffer.BlockCopy(CampaignData.upgrades, sizeof(int) * CampaignData.upgrades.GetLength(1) * (modifier),
                copyUp, 0, sizeof(int) * CampaignData.upgrades.GetLength(1));
            int num = PlayerPreferences.pp.successfulTotal[modifier];
            // The schedule depends on the success count in this mode. Up to 9, the table row
            // decides. From 10 to 19, only 12, 15 and 18 qualify. From 20 on, counts whose
            // remainder mod 9 is 0 or 5 qualify, such as 23, 27, 32 and 36.
            if (num > 19)
            {
                return (num % 9 == 0) || (num % 9 == 5);
            }
            else if (num > 9)
            {
                return (num == 12 || num == 15 || num == 18);
            }
            else 
            {
                // Only the first Length - 1 entries are compared (1, 3, 6 and 9); a count of 10
                // never gets here because it takes the branch above.
                for (int i = 0; i < copyUp.Length - 1; i++)
                {
                    if (copyUp[i] == PlayerPreferences.pp.successfulTotal[modifier])
                    {
                        return true;
                    }
                }
            }
        }
        else // Store
        {
            E_MissionType type = PlayerPreferences.pp.lastMissionType;
            List<KeyValuePair<E_UpgradeType, float>> list = new List<KeyValuePair<E_UpgradeType, float>>();
            int possibleUpgrades = 0;
            // The cases chain with goto, so each type also runs every check after its own. PC and
            // Network test AddShield, Social adds DataMultiplier, Email adds
            // MoreDifficultMissionsHard and RegenerationSpeed, and SMS ends the chain with four
            // checks. Profile has no check of its own.
            switch (type)
            {
                case E_MissionType.PC:
                case E_MissionType.Network:
                    Debug.Log("IN NETWORK");

                    // Owning theme 5 lowers the AddShield cap by one, so a cap of 2 would become
                    // 1.
                    int amountToDeduct = 0;
                    if (PlayerPreferences.pp.themes[5])
                        amountToDeduct = 1;
                    if (PlayerPreferences.pp.upgrades[(int)E_UpgradeType.AddShield] < maxUpgrades[(int)E_UpgradeType.AddShield] - amountToDeduct)
                    {
                        Debug.Log("Possible Upgrade: " + E_UpgradeType.AddShield + " Current: " + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.AddShield]
                            + "  Max: " + (maxUpgrades[(int)E_UpgradeType.AddShield] - amountToDeduct));
                        possibleUpgrades++;
                    }
                    goto case E_MissionType.Social;

                case E_MissionType.Social:
                    Debug.Log("IN SOCIAL");
                    if (PlayerPreferences.pp.upgrades[(int)E_UpgradeType.DataMultiplier] < maxUpgrades[(int)E_UpgradeType.DataMultiplier])
                    {
                        Debug.Log("Possible Upgrade: " + E_UpgradeType.DataMultiplier);
                        possibleUpgrades++;
                    }
                    goto case E_MissionType.Profile;

                case E_MissionType.Profile:
                    Debug.Log("IN PROFILE");
                    goto case E_MissionType.Email;

                case E_MissionType.Email:
                    Debug.Log("IN EMAIL");
                    if (PlayerPreferences.pp.upgrades[(int)E_UpgradeType.MoreDifficultMissionsHard] < maxUpgrades[(int)E_UpgradeType.MoreDifficultMissionsHard])
                    {
                        Debug.Log("Possible Upgrade: " + E_UpgradeType.MoreDifficultMissionsHard);
                        possibleUpgrades++;
                    }
                    if (PlayerPreferences.pp.upgrades[(int)E_UpgradeType.RegenerationSpeed] < maxUpgrades[(int)E_UpgradeType.RegenerationSpeed])
                    {
                        Debug.Log("Possible Upgrade: " + E_UpgradeType.RegenerationSpeed);
                        possibleUpgrades++;
                    }
                    goto case E_MissionType.SMS;
                case E_MissionType.SMS:
                    Debug.Log("IN SMS");
                    if (PlayerPreferences.pp.upgrades[(int)E_UpgradeType.Range] < maxUpgrades[(int)E_UpgradeType.Range])
                    {
                        Debug.Log("Possible Upgrade: " + E_UpgradeType.Range);
                        possibleUpgrades++;
                    }
                    if (PlayerPreferences.pp.upgrades[(int)E_UpgradeType.GateRotationDecreaser] < maxUpgrades[(int)E_UpgradeType.GateRotationDecreaser])
                    {
                        Debug.Log("Possible Upgrade: " + E_UpgradeType.GateRotationDecreaser);
                        possibleUpgrades++;
                    }
                    if (PlayerPreferences.pp.upgrades[(int)E_UpgradeType.SpeedDecreaser] < maxUpgrades[(int)E_UpgradeType.SpeedDecreaser])
                    {
                        Debug.Log("Possible Upgrade: " + E_UpgradeType.SpeedDecreaser);
                        possibleUpgrades++;
                    }
                    if (PlayerPreferences.pp.upgrades[(int)E_UpgradeType.MoreDifficultMissions] < maxUpgrades[(int)E_UpgradeType.MoreDifficultMissions])
                    {
                        Debug.Log("Possible Upgrade: " + E_UpgradeType.MoreDifficultMissions);
                        possibleUpgrades++;
                    }
                    break;
            }

            // successfulTotal is indexed by the type value minus one, whereas targetUnlocked below
            // is indexed by the type value itself.
            int succ = PlayerPreferences.pp.successfulTotal[(int)PlayerPreferences.pp.lastMissionType - 1];
            // Add Target Type if possible and completed 5 in that mode
            if (type != E_MissionType.PC && succ >= 5 && !PlayerPreferences.pp.targetUnlocked[(int)PlayerPreferences.pp.lastMissionType])
            {
                Debug.Log("Possible Upgrade: " + E_UpgradeType.TargetType);
                possibleUpgrades++;
            }

            // Only when at least one upgrade is still obtainable does the same success-count
            // schedule as the other path decide; otherwise the result is false.
            if (possibleUpgrades > 0)
            {
                int modifier = (int)PlayerPreferences.pp.lastMissionType - 1;
                int[] copyUp = new int[CampaignData.upgrades.GetLength(1)];
                System.Buffer.BlockCopy(CampaignData.upgrades, sizeof(int) * CampaignData.upgrades.GetLength(1) * (modifier),
                    copyUp, 0, sizeof(int) * CampaignData.upgrades.GetLength(1));
                int num = PlayerPreferences.pp.successfulTotal[modifier];
                if (num > 19)
                {
                    return (num % 9 == 0) || (num % 9 == 5);
                }
                else if (num > 9)
                {
                    return (num == 12 || num == 15 || num == 18);
                }
                else
                {

                    for (int i = 0; i < copyUp.Length - 1; i++)
                    {
                        if (copyUp[i] == PlayerPreferences.pp.successfulTotal[modifier])
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Any pos outside 0 to freeUpgrades.Length - 1 throws IndexOutOfRangeException.
    /// </summary>
    public static E_UpgradeType GetUpgradeForNonpaying(int pos)
    {
        return CampaignData.freeUpgrades[pos];
    }

    /// <summary>
    /// Returns a new copy of the row for mt (row = value - 1), so callers can change it without
    /// altering the shared table.
    /// </summary>
    public static int[] GetUpgradesForType(E_MissionType mt)
    {
        int[] copyUp = new int[CampaignData.upgrades.GetLength(1)];
        System.Buffer.BlockCopy(CampaignData.upgrades, sizeof(int) * CampaignData.upgrades.GetLength(1) * ((int)mt - 1),
            copyUp, 0, sizeof(int) * CampaignData.upgrades.GetLength(1));
        return copyUp;
    }

    /// <summary>
    /// Takes the entry for the given type from the table of the last difficulty and raises it by
    /// 10% per DataMultiplier level, truncating the result. For example, Normal, type value 3 and
    /// level 2 give 26 * 1.2 = 31.2, returned as 31. Tutorial pays 1, and any unlisted difficulty
    /// pays 0.
    /// </summary>
    public static int GetData(E_MissionType missionType)
    {
        switch (PlayerPreferences.pp.lastMissionDifficulty)
        {
            case E_MissionDifficulty.Easy:
                return (int)(missionScoreE[(int)missionType] * (1 + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.DataMultiplier] * 0.1f));
            case E_MissionDifficulty.Normal:
                return (int)(missionScoreN[(int)missionType] * (1 + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.DataMultiplier] * 0.1f));
            case E_MissionDifficulty.Hard:
                return (int)(missionScoreH[(int)missionType] * (1 + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.DataMultiplier] * 0.1f));
            case E_MissionDifficulty.Tutorial:
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Copies the six-count row for missionType 1 to 7 into a new array; for example, Easy with
    /// missionType 2 gives {35,5,1,0,0,0}. Any difficulty other than Easy, Normal or Hard gets
    /// Easy's first row whatever the type. A missionType below 1 makes a negative byte offset,
    /// which BlockCopy rejects with an exception.
    /// </summary>
    public static int[] GetDataCollected(int missionType)
    {
        int[] tempDC = new int[6];
        switch (PlayerPreferences.pp.lastMissionDifficulty)
        {
            case E_MissionDifficulty.Easy:
                System.Buffer.BlockCopy(dataCollectedE, sizeof(int) * 6 * (missionType - 1), tempDC, 0, sizeof(int) * 6);
                break;
            case E_MissionDifficulty.Normal:
                System.Buffer.BlockCopy(dataCollectedN, sizeof(int) * 6 * (missionType - 1), tempDC, 0, sizeof(int) * 6);
                break;
            case E_MissionDifficulty.Hard:
                System.Buffer.BlockCopy(dataCollectedH, sizeof(int) * 6 * (missionType - 1), tempDC, 0, sizeof(int) * 6);
                break;
            default:
                System.Buffer.BlockCopy(dataCollectedE, 0, tempDC, 0, sizeof(int) * 6);
                break;
        }
        return tempDC;
    }

    /// <summary>
    /// GetUnlockTar and GetUnlockRange read these per-type thresholds at the last mission's type
    /// value minus one.
    /// </summary>
    public static int[] toUnlockTar = { 5, 5, 5, 5, 5, 10000, 10000 };
    public static int[] toUnlockRange = { 5, 10000, 5, 10000, 5, 10000, 10000 };

    public static int GetUnlockTar()
    {
        return toUnlockTar[(int)PlayerPreferences.pp.lastMissionType - 1];
    }

    public static int GetUnlockRange()
    {
        return toUnlockRange[(int)PlayerPreferences.pp.lastMissionType - 1];
    }

    public static float[] checkpointsE = { 0.16f, 0.44f, 0.55f, 0.70f, 0.98f, 80000 };
    public static float[] checkpointsN = { 0.11f, 0.314f, 0.41f, 0.55f, 0.98f, 80000 };
    public static float[] checkpointsH = { 0.01f, 0.275f, 0.38f, 0.50f, 0.98f, 80000 };

    /// <summary>
    /// Builds a new array for the last mission type on each call; PC and HVT get the same values,
    /// and any unlisted type gets an empty array.
    /// </summary>
    public static int[] GetPipes()
    {
        switch (PlayerPreferences.pp.lastMissionType)
        {
            case E_MissionType.SMS:
                return new int[] { 10, 20, 30, 40, 50, 60 };
            case E_MissionType.Email:
                return new int[] { 0, 6, 12, 18, 24, 30, 36, 42, 48, 54, 60, 66, 72 };
            case E_MissionType.Profile:
                return new int[] { 13, 14, 15, 16, 17, 18, 19, 45, 46, 47, 48, 49, 50, 51, 64, 65, 66, 67 };
            case E_MissionType.Social:
                return new int[] { 0, 2, 4, 6, 8, 34, 36, 38, 40, 54, 56, 58, 60, 62 };
            case E_MissionType.Network:
                return new int[] { 0, 4, 8, 12, 16, 20, 24, 28, 32, 36, 40, 44, 48, 52, 56, 60, 64, 68, 72, 76 };
            case E_MissionType.PC:
                return new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22,
                50,51,52,53,54,55,56,57,58,59,60,61,62 };
            case E_MissionType.HVT:
                return new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22,
                50,51,52,53,54,55,56,57,58,59,60,61,62 };

        }

        return new int[0];
    }

    public static float BaseSpeed = 3.4f;

    /// <summary>
    /// Every mission type falls to the default case, so this returns true.
    /// </summary>
    public static bool HasSwitch()
    {
        switch (PlayerPreferences.pp.lastMissionType)
        {
            default:
                return true;
        }
    }

    /// <summary>
    /// Adds a difficulty bonus and a type offset to BaseSpeed, then removes 0.15 per SpeedDecreaser
    /// level. For example, Hard Social at level 2 gives 3.4 + 1.2 + 0.3 - 0.3 = 4.6.
    /// </summary>
    public static float GetSpeed()
    {
        float resSpeed = BaseSpeed;
        switch (PlayerPreferences.pp.lastMissionDifficulty)
        {
            case E_MissionDifficulty.Easy:
                break;
            case E_MissionDifficulty.Normal:
                resSpeed += 0.5f;
                break;
            case E_MissionDifficulty.Hard:
                resSpeed += 1.2f;
                break;
            case E_MissionDifficulty.Tutorial:
                break;
        }

        switch (PlayerPreferences.pp.lastMissionType)
        {
            case E_MissionType.SMS:
                resSpeed -= 0.5f;
                break;
            case E_MissionType.Email:
                resSpeed += 0.2f;
                break;
            case E_MissionType.Profile:
                resSpeed += 0.2f;
                break;
            case E_MissionType.Social:
                resSpeed += 0.3f;
                break;
            case E_MissionType.Network:
                resSpeed += 0.3f;
                break;
            case E_MissionType.PC:
                resSpeed += 0.3f;
                break;
            case E_MissionType.HVT:
                // HVT speed also grows by 0.05 per count in successfulTotal[6], so four add 0.5 +
                // 0.2 = 0.7.
                resSpeed += 0.5f + (PlayerPreferences.pp.successfulTotal[6] * 0.1f) / 2;
                break;
        }

        Debug.Log("resSpeed: " + resSpeed + " - " + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.SpeedDecreaser] * 0.2f);
        resSpeed -= PlayerPreferences.pp.upgrades[(int)E_UpgradeType.SpeedDecreaser] * 0.15f;
        return resSpeed;
    }

    /// <summary>
    /// SMS and Email get the straight setup, and every other type gets the curved one.
    /// </summary>
    public static E_MissionSetup GetMissionSetup()
    {
        switch (PlayerPreferences.pp.lastMissionType)
        {
            case E_MissionType.SMS:
            case E_MissionType.Email:
                return E_MissionSetup.Straight;
            default:
                return E_MissionSetup.Curved;
        }
    }

    public static int CountTargetLevel()
    {
        int count = 0;
        for (int i = 0; i < PlayerPreferences.pp.targetUnlocked.Length; i++)
        {
            if (PlayerPreferences.pp.targetUnlocked[i])
                count++;
        }
        return count;
    }

    public static int GetMissionPipeCount()
    {
        // An SMS mission with dataCollected still 0 gets 15 pipes whatever the difficulty.
        if (PlayerPreferences.pp.lastMissionType == E_MissionType.SMS && PlayerPreferences.pp.dataCollected == 0)
        {
            return 15;
        }
        // Otherwise Easy gives 20, Normal 25 and Hard 30, while Tutorial and any unlisted value
        // give 25.
        switch (PlayerPreferences.pp.lastMissionDifficulty)
        {
            case E_MissionDifficulty.Easy:
                return 20;
            case E_MissionDifficulty.Normal:
                return 25;
            case E_MissionDifficulty.Hard:
                return 30;
            case E_MissionDifficulty.Tutorial:
                return 25;
        }
        return 25;
    }

    /// <summary>
    /// Maps the saved setting to a multiplier: 2 gives 0.8, 3 gives 1.2, and 0, 1 or any other
    /// value give 1.
    /// </summary>
    public static float GetSensitivity()
    {
        switch (PlayerPreferences.pp.joystickSensitivity)
        {
            case 0:
            case 1:
                return 1;
            case 2:
                return 0.8f;
            case 3:
                return 1.2f;
        }
        return 1;
    }
    public static float obstacleRotSpeed = 1f;

    /// <summary>
    /// Lowers the base rate by 8% per GateRotationDecreaser level, so level 5 gives 1 - 0.4 = 0.6.
    /// </summary>
    public static float ObstacleRotSpeed()
    {
        return obstacleRotSpeed - 0.08f*PlayerPreferences.pp.upgrades[(int)E_UpgradeType.GateRotationDecreaser] * obstacleRotSpeed;
    }
}
