/*
 * Runs the screen shown after a mission, where the player receives an upgrade: it picks one
 * upgrade or offers two, applies the pick to PlayerPreferences.pp, saves it, and plays the reveal
 * animation. Start reads whether upgrades are choosable and calls GetUpgrade. In the fixed path,
 * or when only one upgrade is available, the upgrade is applied at once and ShowFile leads
 * straight into ShowStripe. Otherwise PopulateUpgrades or SetupBundleUpgrades fills the two slots
 * of choosableUpgrades, and the player's tap reaches ChosenUpgrade, which applies the pick and
 * starts ShowStripe. The chain ShowStripe → ShowUnlocked then clears animRunning, and only after
 * that does OnUpgradeExitClick leave the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UpgradeUIHandler : MonoBehaviour
{
    public Image bgImage;
    public Sprite[] icons = new Sprite[6];
    public GameObject fileGO;
    public GameObject fileGO2;
    public GameObject targetAddGO;
    public Image unlockedImage;
    public Text upgradePercentage;
    public Image upgradeCircleBG;
    public Image upgradeCircleFG;
    /// <summary>
    /// Level the upgrade had before this screen raised it. ShowStripe starts its fill from this
    /// value. It is set only by AddChosenUpgrade, so on the bundle path it keeps its default of 0.
    /// </summary>
    private int upgradeNumberOriginal;
    /// <summary>
    /// Denominator for the fill circle in ShowStripe. AddChosenUpgrade sets it to the upgrade's
    /// cap, and ChosenUpgrade sets it to 1 for a bundle.
    /// </summary>
    private int upgradeNumberMax;
    public Text unlockedText;
    public GameObject tapDevice;
    public GameObject chooseText;
    public GameObject button;
    public Sprite bundleIcon;
    public Sprite bundleIconSmall;
    /// <summary>
    /// True from Awake until ShowUnlocked ends. While it is true, OnUpgradeExitClick ignores taps.
    /// </summary>
    private bool animRunning;
    /// <summary>
    /// Sliced upgrade tiles loaded once in Awake. GetImage indexes them by a per-type base plus an
    /// offset.
    /// </summary>
    private Sprite[] sprites;
    /// <summary>
    /// Copied from store[0] in Start. False gives the single fixed upgrade path; true lets the
    /// player choose from two rolled upgrades.
    /// </summary>
    private bool IsChoosableUpgrades;
    /// <summary>
    /// Slot 0 belongs to fileGO and slot 1 to fileGO2. The index matches the num passed to
    /// ChosenUpgrade, which reads the stored type back from here.
    /// </summary>
    public E_UpgradeType[] choosableUpgrades;

    void Awake()
    {
        // Replaces any array set in the Inspector, so both slots always exist before SetupUpgrade
        // or SetupBundleUpgrade write to them.
        choosableUpgrades = new E_UpgradeType[2];
        animRunning = true;
        // Must run before Start, because GetUpgrade calls GetImage, which reads this array.
        sprites = Resources.LoadAll<Sprite>("Themes/Shared/UI/Upgrades/TilesetprogressUpgrades");

        // Both cards, the unlocked icon and its text start invisible. ShowFile, ShowStripe and
        // ShowUnlocked fade them in later, in that order.
        fileGO.GetComponent<CanvasGroup>().alpha = 0;
        fileGO2.GetComponent<CanvasGroup>().alpha = 0;
        targetAddGO.SetActive(false);
        unlockedImage.color = Color.clear;
        unlockedText.color = Color.clear;
        tapDevice.SetActive(false);

        PlayerPreferences.pp.newAchievFlag = true;

        // Stays hidden until ShowStripe writes the starting value and enables it.
        upgradePercentage.enabled = false;
    }


    void Start()
    {
        // Must be read before GetUpgrade, because both GetUpgrade and ShowFile branch on this
        // flag.
        IsChoosableUpgrades = PlayerPreferences.pp.store[0];
        UpdateColors();

        GetUpgrade();
    }

    void UpdateColors()
    {
        // The background sprite path is built from the current theme's texture folder plus
        // "Menu/BG".
        bgImage.sprite = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath + "Menu/BG");

        // Child index 2 of each card is assumed to hold a Text. Both cards and both circles take
        // the theme colour.
        fileGO.transform.GetChild(2).GetComponent<Text>().color = PlayerPreferences.pp.themeColor;
        fileGO2.transform.GetChild(2).GetComponent<Text>().color = PlayerPreferences.pp.themeColor;

        fileGO.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
        fileGO2.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;

        upgradeCircleBG.color = PlayerPreferences.pp.themeColor;
        upgradeCircleFG.color = PlayerPreferences.pp.themeColor;
    }

    /// <summary>
    /// Decides which upgrade or upgrades this screen shows, applies the upgrade right away when
    /// there is nothing to choose, and then starts the card animation.
    /// </summary>
    void GetUpgrade()
    {
        bool oneUpgrade = false;

        if (!IsChoosableUpgrades)
        {
            // The fixed path draws from CampaignData's sequence, indexed by how many upgrades this
            // player has already received. The counter is raised next, so the following screen
            // gets the next entry.
            E_UpgradeType update = CampaignData.GetUpgradeForNonpaying(PlayerPreferences.pp.numOfUpgrades);
            PlayerPreferences.pp.numOfUpgrades++;

            fileGO.GetComponent<UpgradeItem>().SetupUpgrade(GetImage(update, 9, false),
                GetName(update), GetVersion(update), GetDescription(update));

            // Applies the upgrade and saves it. This also sets the values ShowStripe will animate,
            // so it must run before ShowFile starts.
            AddChosenUpgrade(update);

            unlockedImage.sprite = GetImage(update, 9, true);  
            unlockedImage.SetNativeSize();
            SetDescriptionText(update);
        }
        else
        {
            // Counts the upgrades still below their cap for the last mission type, with TargetType
            // included when it is pending.
            int num = GetNumberOfUpgrades();

            if (num == 1)
            {
                Debug.Log("Only 1 Upgrade");

                // With one candidate, PopulateUpgrades always lands on it, because its single
                // weight is 100. SetupUpgrade(0, …) then stores it in choosableUpgrades[0], which
                // is read back below.
                List<KeyValuePair<E_UpgradeType, float>> upgrades = new List<KeyValuePair<E_UpgradeType, float>>();
                // Add possible upgrades
                PopulateUpgrades(upgrades);

                E_UpgradeType update = choosableUpgrades[0];

                fileGO.GetComponent<UpgradeItem>().SetupUpgrade(GetImage(update, 9, false),
                    GetName(update), GetVersion(update), GetDescription(update));

                // Applied immediately, as in the fixed path, since there is nothing to choose.
                AddChosenUpgrade(update);

                unlockedImage.sprite = GetImage(update, 9, true);
                unlockedImage.SetNativeSize();
                SetDescriptionText(update);

                oneUpgrade = true;
            }
            else
            {
                // Any count other than one comes here. The exit button is hidden below and
                // ChosenUpgrade turns it back on.
                Debug.Log("2 Upgrades");

                // 2 Upgrades

                button.SetActive(false);

                List<KeyValuePair<E_UpgradeType, float>> upgrades = new List<KeyValuePair<E_UpgradeType, float>>();

                // After exactly one successful mission, both slots offer the premium bundle
                // instead of rolled upgrades.
                if (PlayerPreferences.pp.missionsSuccessful == 1)
                {
                    SetupBundleUpgrades();
                }
                else
                {
                    // Add possible upgrades
                    PopulateUpgrades(upgrades);
                }
            }
        }

        // oneUpgrade makes ShowFile use the single-card layout even though upgrades are choosable.
        StartCoroutine(ShowFile(oneUpgrade));
    }

    /// <summary>
    /// Both slots hold PremiumBundle. ChosenUpgrade tells the two offers apart only by slot index.
    /// </summary>
    void SetupBundleUpgrades()
    {
        SetupBundleUpgrade(0, E_UpgradeType.PremiumBundle);
        SetupBundleUpgrade(1, E_UpgradeType.PremiumBundle);
    }

    /// <summary>
    /// Card text comes from the BUNDLE1 or BUNDLE2 keys, and the version string is empty. Any up
    /// other than 0 fills the second slot.
    /// </summary>
    void SetupBundleUpgrade(int up, E_UpgradeType ut)
    {
        if (up == 0)            // 1st UP
        {
            choosableUpgrades[0] = ut;

            fileGO.GetComponent<UpgradeItem>().SetupUpgrade(bundleIconSmall,
                LanguageManager.Instance.GetText("UP_BUNDLE1_NAME"), string.Empty,
                LanguageManager.Instance.GetText("UP_BUNDLE1_DESC"));
        }
        else                    // 2nd UP
        {
            choosableUpgrades[1] = ut;

            fileGO2.GetComponent<UpgradeItem>().SetupUpgrade(bundleIconSmall,
                LanguageManager.Instance.GetText("UP_BUNDLE2_NAME"), string.Empty,
                LanguageManager.Instance.GetText("UP_BUNDLE2_DESC"));
        }
    }

    /// <summary>
    /// Fills possibleUpgrades with weighted candidates and rolls up to two distinct upgrades into
    /// slots 0 and 1. When TargetType is pending it takes 50 and the ordinary upgrades share the
    /// other 50. Example: four ordinary upgrades plus TargetType gives a count of 5, reduced to 4,
    /// so each weighs 12.5 and 4 × 12.5 + 50 = 100.
    /// </summary>
    void PopulateUpgrades(List<KeyValuePair<E_UpgradeType, float>> possibleUpgrades)
    {
        E_MissionType mt = PlayerPreferences.pp.lastMissionType;

        int numPossibleUpgrades = GetNumberOfUpgrades();
        // successfulTotal is indexed by the mission type's number minus one, while targetUnlocked
        // is indexed by the number itself.
        int mtCount = PlayerPreferences.pp.successfulTotal[(int)mt - 1];
        if (mt != E_MissionType.PC)
        {
            // GetNumberOfUpgrades counted TargetType as one of the entries, so it is removed here
            // because it gets its own fixed weight.
            if (mtCount >= 5)
                if (!PlayerPreferences.pp.targetUnlocked[(int)PlayerPreferences.pp.lastMissionType])
                    numPossibleUpgrades -= 1;
        }

        // Stays 0 when no ordinary upgrade is left. TargetType is then the only entry, with weight
        // 100.
        float probabilities = 0;

        if (numPossibleUpgrades != 0)
        {
            if (mtCount >= 5 && PlayerPreferences.pp.lastMissionType != E_MissionType.PC)
            {
                if (!PlayerPreferences.pp.targetUnlocked[(int)PlayerPreferences.pp.lastMissionType])
                    probabilities = 50f / numPossibleUpgrades;
                else
                    probabilities = 100f / numPossibleUpgrades;
            }
            else
            {
                probabilities = 100f / numPossibleUpgrades;
            }
        }

        // The ordinary entries all get this same weight. Only TargetType differs.
        PopulateUpgradeList(mt, possibleUpgrades, probabilities);

        Debug.Log("Possible Upgrades: " + numPossibleUpgrades + " Spawn TT?: " + (mtCount >= 5) + " probabilities: " + probabilities);

        // Draws a roll in the range 0 to 99.99 and walks the list, adding up weights until the
        // running total passes the roll. Example: with three entries of 33.3 each, a roll of 70
        // passes on the third entry (99.9 > 70). The weights total 100, so every roll passes one.
        float val = UnityEngine.Random.Range(0f, 99.99f);
        float count = 0;
        float foundProb = 0;

        // Each loop breaks right after Remove. Advancing a List enumerator after the list has
        // changed would throw.
        foreach (KeyValuePair<E_UpgradeType, float> poss in possibleUpgrades)
        {
            count += poss.Value;
            if (count > val)
            {
                Debug.Log("Upgrade Chosen: " + poss.Key + " Prob: " + poss.Value);

                SetupUpgrade(0, poss.Key);
                foundProb = poss.Value;
                possibleUpgrades.Remove(poss);
                break;
            }
        }

        // The first pick's weight is shared equally among the remaining entries, so the second
        // roll still totals 100. Example: entries of 12.5, 12.5, 12.5, 12.5 and TargetType 50,
        // with one 12.5 picked, give a bonus of 12.5 / 4 = 3.125. That makes 3 × 15.625 + 53.125 =
        // 100.
        if (possibleUpgrades.Count > 0)
        {
            float bonusProbability = foundProb / possibleUpgrades.Count;

            Debug.Log("BonusProbability: " + bonusProbability);

            val = UnityEngine.Random.Range(0f, 99.99f);
            count = 0;

            foreach (KeyValuePair<E_UpgradeType, float> poss in possibleUpgrades)
            {
                count += poss.Value + bonusProbability;
                if (count > val)
                {
                    Debug.Log("Upgrade Chosen: " + poss.Key + " Prob: " + poss.Value);
                    // 2nd Upgrade
                    SetupUpgrade(1, poss.Key);
                    foundProb = poss.Value;
                    possibleUpgrades.Remove(poss);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds each upgrade still below its cap for mission type mt, plus TargetType when it is
    /// pending. The conditions must match GetNumberOfUpgrades one for one, because PopulateUpgrades
    /// divides by that count.
    /// </summary>
    void PopulateUpgradeList(E_MissionType mt, List<KeyValuePair<E_UpgradeType, float>> possibleUpgrades, float probabilities)
    {
        switch (mt)
        {
            // The cases fall through with goto: PC → Network → Social → Profile/Email → SMS. Each
            // mission type therefore also offers every upgrade listed below it. Example: Email
            // offers the two Email upgrades plus the four SMS ones.
            case E_MissionType.PC:
                goto case E_MissionType.Network;
            case E_MissionType.Network:
                Debug.Log("IN NETWORK");
                // When themes[5] is set, AddShield's cap is one lower. Example: with a cap of 3,
                // AddShield is offered only while its level is below 2.
                int fix = 0;
                if (PlayerPreferences.pp.themes[5])
                    fix = 1;
                // Compatibility layer with new theme
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.AddShield] < CampaignData.maxUpgrades[ (int)E_UpgradeType.AddShield]-fix)
                    possibleUpgrades.Add(new KeyValuePair<E_UpgradeType, float>(E_UpgradeType.AddShield, probabilities));
                goto case E_MissionType.Social;
            case E_MissionType.Social:
                Debug.Log("IN SOCIAL");
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.DataMultiplier] < CampaignData.maxUpgrades[ (int)E_UpgradeType.DataMultiplier])
                    possibleUpgrades.Add(new KeyValuePair<E_UpgradeType, float>(E_UpgradeType.DataMultiplier, probabilities));
                goto case E_MissionType.Profile;
            case E_MissionType.Profile:
                goto case E_MissionType.Email;
            case E_MissionType.Email:
                Debug.Log("IN EMAIL");
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.MoreDifficultMissionsHard] < CampaignData.maxUpgrades[ (int)E_UpgradeType.MoreDifficultMissionsHard])
                    possibleUpgrades.Add(new KeyValuePair<E_UpgradeType, float>(E_UpgradeType.MoreDifficultMissionsHard, probabilities));
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.RegenerationSpeed] < CampaignData.maxUpgrades[ (int)E_UpgradeType.RegenerationSpeed])
                    possibleUpgrades.Add(new KeyValuePair<E_UpgradeType, float>(E_UpgradeType.RegenerationSpeed, probabilities));
                goto case E_MissionType.SMS;
            case E_MissionType.SMS:
                Debug.Log("IN SMS");
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.Range] < CampaignData.maxUpgrades[ (int)E_UpgradeType.Range])
                    possibleUpgrades.Add(new KeyValuePair<E_UpgradeType, float>(E_UpgradeType.Range, probabilities));
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.GateRotationDecreaser] < CampaignData.maxUpgrades[ (int)E_UpgradeType.GateRotationDecreaser])
                    possibleUpgrades.Add(new KeyValuePair<E_UpgradeType, float>(E_UpgradeType.GateRotationDecreaser, probabilities));
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.SpeedDecreaser] < CampaignData.maxUpgrades[ (int)E_UpgradeType.SpeedDecreaser])
                    possibleUpgrades.Add(new KeyValuePair<E_UpgradeType, float>(E_UpgradeType.SpeedDecreaser, probabilities));
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.MoreDifficultMissions] < CampaignData.maxUpgrades[ (int)E_UpgradeType.MoreDifficultMissions])
                    possibleUpgrades.Add(new KeyValuePair<E_UpgradeType, float>(E_UpgradeType.MoreDifficultMissions, probabilities));
                break;
        }
        // Recomputed from pp rather than passed in, so the result relies on mt being
        // lastMissionType, which is what PopulateUpgrades passes.
        int mtCount = PlayerPreferences.pp.successfulTotal[(int)PlayerPreferences.pp.lastMissionType - 1];
        if (PlayerPreferences.pp.lastMissionType != E_MissionType.PC)       // If not PC
        {
            if (mtCount >= 5)           // If second contract
            {
                if (!PlayerPreferences.pp.targetUnlocked[(int)PlayerPreferences.pp.lastMissionType])    // If this target is not unlocked
                {
                    // With no other entries, TargetType takes the whole 100 so that the roll
                    // always lands on it.
                    if (possibleUpgrades.Count == 0)    // No available upgrades
                        possibleUpgrades.Add(new KeyValuePair<E_UpgradeType, float>(E_UpgradeType.TargetType, 100f));      // Only TT is left
                    else
                        possibleUpgrades.Add(new KeyValuePair<E_UpgradeType, float>(E_UpgradeType.TargetType, 50f));
                }
            }
        }
    }

    /// <summary>
    /// Returns the size of the list that PopulateUpgradeList would build, using the same
    /// fall-through order and the same cap tests, including the themes[5] lowering of AddShield's
    /// cap. The result is one higher when TargetType is pending for a mission type other than PC
    /// with at least five successes.
    /// </summary>
    int GetNumberOfUpgrades()
    {
        E_MissionType mt = PlayerPreferences.pp.lastMissionType;
        int possRes = 0;

        switch (mt)
        {
            case E_MissionType.PC:
                goto case E_MissionType.Network;
            case E_MissionType.Network:
                Debug.Log("IN NETWORK");
                int fix = 0;
                if (PlayerPreferences.pp.themes[5])
                    fix = 1;
                // Compatibility layer with new theme
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.AddShield] < CampaignData.maxUpgrades[ (int)E_UpgradeType.AddShield]-fix)
                {
                    Debug.Log("Possible Upgrade: " + E_UpgradeType.AddShield);
                    possRes++;
                }
                goto case E_MissionType.Social;
            case E_MissionType.Social:
                Debug.Log("IN SOCIAL");
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.DataMultiplier] < CampaignData.maxUpgrades[ (int)E_UpgradeType.DataMultiplier])
                {
                    Debug.Log("Possible Upgrade: " + E_UpgradeType.DataMultiplier);
                    possRes++;
                }
                goto case E_MissionType.Profile;
            case E_MissionType.Profile:
                goto case E_MissionType.Email;
            case E_MissionType.Email:
                Debug.Log("IN EMAIL");
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.MoreDifficultMissionsHard] < CampaignData.maxUpgrades[ (int)E_UpgradeType.MoreDifficultMissionsHard])
                {
                    Debug.Log("Possible Upgrade: " + E_UpgradeType.MoreDifficultMissionsHard);
                    possRes++;
                }
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.RegenerationSpeed] < CampaignData.maxUpgrades[ (int)E_UpgradeType.RegenerationSpeed])
                {
                    Debug.Log("Possible Upgrade: " + E_UpgradeType.RegenerationSpeed);
                    possRes++;
                }
                goto case E_MissionType.SMS;
            case E_MissionType.SMS:
                Debug.Log("IN SMS");
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.Range] < CampaignData.maxUpgrades[ (int)E_UpgradeType.Range])
                {
                    Debug.Log("Possible Upgrade: " + E_UpgradeType.Range);
                    possRes++;
                }
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.GateRotationDecreaser] < CampaignData.maxUpgrades[ (int)E_UpgradeType.GateRotationDecreaser])
                {
                    Debug.Log("Possible Upgrade: " + E_UpgradeType.GateRotationDecreaser);
                    possRes++;
                }
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.SpeedDecreaser] < CampaignData.maxUpgrades[ (int)E_UpgradeType.SpeedDecreaser])
                {
                    Debug.Log("Possible Upgrade: " + E_UpgradeType.SpeedDecreaser);
                    possRes++;
                }
                if (PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.MoreDifficultMissions] < CampaignData.maxUpgrades[ (int)E_UpgradeType.MoreDifficultMissions])
                {
                    Debug.Log("Possible Upgrade: " + E_UpgradeType.MoreDifficultMissions);
                    possRes++;
                }
                break;
        }
        // Same TargetType test as PopulateUpgradeList. Both places must change together.
        int mtCount = PlayerPreferences.pp.successfulTotal[(int)mt - 1];
        if (mtCount >= 5 && PlayerPreferences.pp.lastMissionType != E_MissionType.PC)       // If not PC
        {
            if (!PlayerPreferences.pp.targetUnlocked[(int)PlayerPreferences.pp.lastMissionType])    // If this target is not unlocked
            {
                Debug.Log("Possible Upgrade: " + E_UpgradeType.TargetType);
                possRes++;
            }
        }

        return possRes;
    }

    /// <summary>
    /// Records a rolled upgrade in a slot and fills that slot's card. Slot 0 uses fileGO; any other
    /// value uses fileGO2.
    /// </summary>
    void SetupUpgrade(int up, E_UpgradeType ut)
    {
        if (up == 0)            // 1st UP
        {
            choosableUpgrades[0] = ut;

            fileGO.GetComponent<UpgradeItem>().SetupUpgrade(GetImage(ut, 9, false),
                GetName(ut), GetVersion(ut), GetDescription(ut));
        }
        else // 2nd UP
        {
            choosableUpgrades[1] = ut;

            fileGO2.GetComponent<UpgradeItem>().SetupUpgrade(GetImage(ut, 9, false),
                GetName(ut), GetVersion(ut), GetDescription(ut));
        }
    }

    /// <summary>
    /// Handles the tap on card num (0 or 1). It hides the other card, locks both cards, applies the
    /// chosen upgrade, shows its icon and text, and starts ShowStripe.
    /// </summary>
    public void ChosenUpgrade(int num)
    {
        if (num == 0)
        {
            fileGO2.SetActive(false);
            // Child 4 of the chosen card is switched on.
            fileGO.transform.GetChild(4).gameObject.SetActive(true);
        }
        else
        {
            fileGO.SetActive(false);
            fileGO2.transform.GetChild(4).gameObject.SetActive(true);
        }

        chooseText.SetActive(false);
        // One pick only: the files stop being buttons.
        fileGO.GetComponent<Button>().interactable = false;
        fileGO2.GetComponent<Button>().interactable = false;

        // Read before any change, so the analytics event below reports the type that was picked.
        E_UpgradeType upgrade = choosableUpgrades[num];

        // Bundle grants are applied directly and do not go through AddChosenUpgrade, so they are
        // saved here. The bundle is one whole item: ShowStripe fills from 0 of 1 to 1 of 1.
        if (upgrade == E_UpgradeType.PremiumBundle)
        {
            // BUNDLE

            PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.Range]++;
            PlayerPreferences.pp.numberOfMissions++;

            if (num == 0)           // TOUCH DOWN
            {
                // 45 equals three RegenerationSpeed levels at the 15 per level that
                // AddChosenUpgrade subtracts. In the same way, the +3 level steps here skip the
                // per-level handling in AddChosenUpgrade.
                PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.RegenerationSpeed] += 3;
                PlayerPreferences.pp.regenTimeLimit -= 45f;
                PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.SpeedDecreaser] += 3;
            }
            else                    // PREMIUM
            {
                PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.AddShield]++;
                PlayerPreferences.pp.maxLives++;
                PlayerPreferences.pp.lives++;
                PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.GateRotationDecreaser] += 3;
            }
            PlayerPreferences.pp.SaveData();
            // The bundle reports as one whole item, so ShowStripe fills from 0/1 to 1/1 and goes
            // from 0% to 100%.
            upgradeNumberMax = 1;

            unlockedImage.sprite = bundleIcon;
        }
        else
        {
            AddChosenUpgrade(upgrade);

            unlockedImage.sprite = GetImage(upgrade, 9, true);
        }
        unlockedImage.SetNativeSize();
        // SetDescriptionText has its own PremiumBundle case, so both bundle offers show the same
        // text.
        SetDescriptionText(upgrade);

        button.SetActive(true);
        // ShowStripe reads upgradeNumberOriginal and upgradeNumberMax, so it must start after both
        // branches above have set them.
        StartCoroutine(ShowStripe());

        // Analytics

        int UpgradeForAnalytics = (int)upgrade;

        // Sends the chosen type as an integer under the event "SelectedUpgrade".
        UnityEngine.Analytics.Analytics.CustomEvent("SelectedUpgrade", new System.Collections.Generic.Dictionary<string, object>
           {
              { "ChosenUpgrade", UpgradeForAnalytics },
           });
    }

    /// <summary>
    /// Raises the level of up by one, applies its side effect on lives, missions, regeneration time
    /// or target unlock, and saves. The old level and the cap are stored first so ShowStripe can
    /// animate from the old level to the new one.
    /// </summary>
    void AddChosenUpgrade(E_UpgradeType up)
    {
        // Read before the increment below, otherwise the stripe would start one step too high.
        upgradeNumberOriginal = PlayerPreferences.pp.upgrades[ (int)up];
        upgradeNumberMax = CampaignData.maxUpgrades[ (int)up];

        Debug.Log("Original: " + upgradeNumberOriginal + " Max: " + upgradeNumberMax);

        // Nothing here checks the cap. Callers only pass upgrades that were offered below it, or
        // whatever the fixed sequence returns.
        PlayerPreferences.pp.upgrades[ (int)up]++;

        switch (up)
        {
            case E_UpgradeType.AddShield:
                PlayerPreferences.pp.maxLives++;
                PlayerPreferences.pp.lives++;
                break;
            case E_UpgradeType.DataMultiplier:
                // NOTHING
                break;
            case E_UpgradeType.GateRotationDecreaser:
                // NOTHING
                break;
            case E_UpgradeType.MoreDifficultMissions:
                // NOTHING
                break;
            case E_UpgradeType.MoreDifficultMissionsHard:
                // NOTHING
                break;
            case E_UpgradeType.Range:
                PlayerPreferences.pp.numberOfMissions++;
                break;
            case E_UpgradeType.RegenerationSpeed:
                // Each RegenerationSpeed level lowers regenTimeLimit by 15.
                PlayerPreferences.pp.regenTimeLimit -= 15f;
                break;
            case E_UpgradeType.SpeedDecreaser:
                // NOTHING
                break;
            case E_UpgradeType.TargetType:
                // Unlock next Target Type
                PlayerPreferences.pp.targetUnlocked[PlayerPreferences.pp.upgrades[ (int)E_UpgradeType.TargetType] - 1] = true;
                HidePercentageTextAndCenterImage();

                break;
            default:
                break;
        }

        // Saves after every branch, so the higher level and its side effect are stored together.
        PlayerPreferences.pp.SaveData();
    }

    /// <summary>
    /// Used only for TargetType, which shows a centred target icon with no percentage.
    /// </summary>
    void HidePercentageTextAndCenterImage()
    {
        Debug.Log("Centering IMAGE");
        upgradePercentage.gameObject.SetActive(false);
        // The GameObject is deactivated, so ShowStripe later enabling the Text component does not
        // bring it back.
        unlockedImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 21.3f);
    }

    /// <summary>
    /// Sets the text that ShowUnlocked fades in. Every caller runs it after the upgrade has been
    /// applied, so the TargetType case sees the new target level.
    /// </summary>
    void SetDescriptionText(E_UpgradeType update)
    {
        switch (update)
        {
            case E_UpgradeType.PremiumBundle:
                unlockedText.text = LanguageManager.Instance.GetText("UP_BUNDLE_DESC");
                break;
            case E_UpgradeType.AddShield:
                // Shield
                unlockedText.text = LanguageManager.Instance.GetText("UP_DESC1");
                break;
            case E_UpgradeType.DataMultiplier:
                // Multi
                unlockedText.text = LanguageManager.Instance.GetText("UP_DESC2");
                break;
            case E_UpgradeType.GateRotationDecreaser:
                // Gate
                unlockedText.text = LanguageManager.Instance.GetText("UP_DESC3");
                break;
            case E_UpgradeType.MoreDifficultMissions:
                // Diff Mission
                unlockedText.text = LanguageManager.Instance.GetText("UP_DESC4");
                break;
            case E_UpgradeType.Range:
                // Range
                unlockedText.text = LanguageManager.Instance.GetText("UP_DESC5");
                break;
            case E_UpgradeType.RegenerationSpeed:
                // Data
                unlockedText.text = LanguageManager.Instance.GetText("UP_DESC6");
                break;
            case E_UpgradeType.SpeedDecreaser:
                // Speed
                unlockedText.text = LanguageManager.Instance.GetText("UP_DESC7");
                break;
            case E_UpgradeType.MoreDifficultMissionsHard:
                unlockedText.text = LanguageManager.Instance.GetText("UP_DESC13");
                break;
            case E_UpgradeType.TargetType:
                // Only target levels 2 to 6 have text keys. Any other level leaves the text empty.
                switch (CampaignData.CountTargetLevel())
                {
                    case 2:
                        // Email
                        unlockedText.text = LanguageManager.Instance.GetText("UP_DESC8");
                        break;
                    case 3:
                        // Phone
                        unlockedText.text = LanguageManager.Instance.GetText("UP_DESC9");
                        break;
                    case 4:
                        // Social
                        unlockedText.text = LanguageManager.Instance.GetText("UP_DESC10");
                        break;
                    case 5:
                        // Network
                        unlockedText.text = LanguageManager.Instance.GetText("UP_DESC11");
                        break;
                    case 6:
                        // Computer
                        unlockedText.text = LanguageManager.Instance.GetText("UP_DESC12");
                        break;
                    default:
                        unlockedText.text = string.Empty;
                        break;
                }
                break;
            default:
                unlockedText.text = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Picks the tile for an upgrade card from sprites, at a per-type base plus offset. Every
    /// caller passes 9, so AddShield, for example, uses sprites[22]. midImage changes the result
    /// only for TargetType. Types with no case return null.
    /// </summary>
    Sprite GetImage(E_UpgradeType update, int offset, bool midImage)
    {
        switch (update)
        {
            case E_UpgradeType.AddShield:
                return sprites[ 13 + offset];
            case E_UpgradeType.DataMultiplier:
                return sprites[ 12 + offset];
            case E_UpgradeType.GateRotationDecreaser:
                return sprites[ 8 + offset];
            case E_UpgradeType.MoreDifficultMissions:
                return sprites[ 10 + offset];
            case E_UpgradeType.MoreDifficultMissionsHard:
                return sprites[ 15 + offset];
            case E_UpgradeType.Range:
                return sprites[ 9 + offset];
            case E_UpgradeType.RegenerationSpeed:
                return sprites[ 14 + offset];
            case E_UpgradeType.SpeedDecreaser:
                return sprites[ 11 + offset];
            case E_UpgradeType.TargetType:
                Debug.Log("DDD " + midImage);
                // For the unlocked view, TargetType loads a separate circle icon named by the
                // target level. Levels outside 2 to 6 give an empty name.
                if (midImage)
                {
                    int level = CampaignData.CountTargetLevel();
                    string sprName = string.Empty;

                    switch (level)
                    {
                        case 2:
                            sprName = "emailcircleM";
                            break;
                        case 3:
                            sprName = "PersonalcircleM";
                            break;
                        case 4:
                            sprName = "socialmediacircleM";
                            break;
                        case 5:
                            sprName = "NetworkcircleM";
                            break;
                        case 6:
                            sprName = "ComputercircleM";
                            break;
                        default:
                            sprName = string.Empty;
                            break;
                    }

                    Debug.Log("curLvl: " + level + "  icon: " + sprName);
                    return Resources.Load<Sprite>("Themes/Shared/Targets/" + sprName);
                }
                else
                    return sprites[7 + offset];
            default:
                return null;
        }
    }

    string GetName(E_UpgradeType update)
    {
        switch (update)
        {
            case E_UpgradeType.AddShield:
                return LanguageManager.Instance.GetText("UP_NAME1");
            case E_UpgradeType.DataMultiplier:
                // Payout Multiplier
                return LanguageManager.Instance.GetText("UP_NAME2");
            case E_UpgradeType.GateRotationDecreaser:
                // Grid Rotation Decreaser
                return LanguageManager.Instance.GetText("UP_NAME3");
            case E_UpgradeType.MoreDifficultMissions:
                // Difficult Missions
                return LanguageManager.Instance.GetText("UP_NAME4");
            case E_UpgradeType.Range:
                // Additional Contract
                return LanguageManager.Instance.GetText("UP_NAME5");
            case E_UpgradeType.RegenerationSpeed:
                return LanguageManager.Instance.GetText("UP_NAME6");
            case E_UpgradeType.SpeedDecreaser:
                return LanguageManager.Instance.GetText("UP_NAME7");
            case E_UpgradeType.TargetType:
                return LanguageManager.Instance.GetText("UP_NAME8");
            case E_UpgradeType.MoreDifficultMissionsHard:
                return LanguageManager.Instance.GetText("UP_NAME9");
            default:
                return string.Empty;
        }
    }

    string GetVersion(E_UpgradeType update)
    {
        // Shows the level the upgrade will reach. Example: level 2 gives the version text followed
        // by " 3.0". Callers build the card before AddChosenUpgrade raises the level.
        return LanguageManager.Instance.GetText("UP_VERSION") + " " + (PlayerPreferences.pp.upgrades[ (int)update] + 1) + ".0";
    }

    string GetDescription(E_UpgradeType update)
    {
        switch (update)
        {
            case E_UpgradeType.AddShield:
                return LanguageManager.Instance.GetText("UP_DESC_SHORT1");
            case E_UpgradeType.DataMultiplier:
                return LanguageManager.Instance.GetText("UP_DESC_SHORT2");
            case E_UpgradeType.GateRotationDecreaser:
                return LanguageManager.Instance.GetText("UP_DESC_SHORT3");
            case E_UpgradeType.MoreDifficultMissions:
                return LanguageManager.Instance.GetText("UP_DESC_SHORT4");
            case E_UpgradeType.Range:
                return LanguageManager.Instance.GetText("UP_DESC_SHORT5");
            case E_UpgradeType.RegenerationSpeed:
                return LanguageManager.Instance.GetText("UP_DESC_SHORT6");
            case E_UpgradeType.SpeedDecreaser:
                return LanguageManager.Instance.GetText("UP_DESC_SHORT7");
            case E_UpgradeType.TargetType:
                return LanguageManager.Instance.GetText("UP_DESC_SHORT8");
            case E_UpgradeType.MoreDifficultMissionsHard:
                return LanguageManager.Instance.GetText("UP_DESC_SHORT9");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Counts how many entries of rangeUnlocked are true.
    /// </summary>
    int CountRangeLevel()
    {
        int level = 0;
        for (int i = 0; i < PlayerPreferences.pp.rangeUnlocked.Length; i++)
        {
            if (PlayerPreferences.pp.rangeUnlocked[i])
                level += 1;
        }

        return level;
    }

    /// <summary>
    /// Slides and fades the cards in. In the single-card case fileGO moves from y 420 to 288 and
    /// ShowStripe follows. In the two-card case the cards are made tappable and fileGO2 (305 → 170)
    /// comes in before fileGO (535 → 400).
    /// </summary>
    IEnumerator ShowFile(bool oneTar = false)
    {
        if (!IsChoosableUpgrades || oneTar)
        {
            Vector2 fileOrigPos = new Vector2(0, 420f);
            Vector2 fileDesPos = new Vector2(0f, 288f);
            RectTransform fileCurPos = fileGO.GetComponent<RectTransform>();
            CanvasGroup fileCol = fileGO.GetComponent<CanvasGroup>();

            float curTime = 0f;

            while (curTime < 1f)
            {
                // Speed 1.5 makes each slide last about 0.67 seconds. Clamping to 1 makes the last
                // frame land exactly on the destination.
                curTime += Time.deltaTime * 1.5f;
                if (curTime > 1f)
                    curTime = 1f;

                // Linear blend of the two positions. At curTime 0.5 the first card sits at y 354,
                // halfway between 420 and 288.
                fileCurPos.anchoredPosition = fileDesPos * curTime + fileOrigPos * (1f - curTime);

                fileCol.alpha = curTime;

                yield return null;
            }

            StartCoroutine(ShowStripe());
        }
        else
        {
            // The cards become tappable as the slide starts, before they are fully visible.
            fileGO.GetComponent<Button>().interactable = true;
            fileGO2.GetComponent<Button>().interactable = true;

            Vector2 fileOrigPos = new Vector2(0, 305f);
            Vector2 fileDesPos = new Vector2(0f, 170f);
            RectTransform fileCurPos = fileGO2.GetComponent<RectTransform>();
            CanvasGroup fileCol = fileGO2.GetComponent<CanvasGroup>();

            float curTime = 0f;

            while (curTime < 1f)
            {
                curTime += Time.deltaTime * 1.5f;
                if (curTime > 1f)
                    curTime = 1f;

                fileCurPos.anchoredPosition = fileDesPos * curTime + fileOrigPos * (1f - curTime);

                fileCol.alpha = curTime;

                yield return null;
            }

            // This second slide starts only after fileGO2's loop has finished, so the two cards
            // arrive one after the other.
            fileOrigPos = new Vector2(0, 535f);
            fileDesPos = new Vector2(0f, 400f);
            fileCurPos = fileGO.GetComponent<RectTransform>();
            fileCol = fileGO.GetComponent<CanvasGroup>();

            curTime = 0f;

            while (curTime < 1f)
            {
                curTime += Time.deltaTime * 1.5f;
                if (curTime > 1f)
                    curTime = 1f;

                fileCurPos.anchoredPosition = fileDesPos * curTime + fileOrigPos * (1f - curTime);

                fileCol.alpha = curTime;

                yield return null;
            }

            // The prompt appears only after both cards are in place.
            chooseText.SetActive(true);
        }
    }

    /// <summary>
    /// After a 0.3 second pause and the install sound, fills the circle from the old level to the
    /// new one over about 3 seconds, updates the percentage text, and then chains into
    /// ShowUnlocked.
    /// </summary>
    IEnumerator ShowStripe()
    {
        yield return new WaitForSeconds(0.3f);

        AudioHandler.ah.PlaySound(E_SoundType.Install);

        // Show stripe animation

        float curTime = 0f;
        float scrWidth = Screen.width;

        Debug.Log(upgradeNumberOriginal + "  " + upgradeNumberMax);

        // Example: old level 1 with a cap of 4 gives a fill from 0.25 to 0.5, and the text goes
        // from 25% to 50%.
        float startFill = ((float)upgradeNumberOriginal / upgradeNumberMax);

        float endFill = ((float)(upgradeNumberOriginal + 1) / upgradeNumberMax);

        upgradePercentage.text = Mathf.Round(((float)upgradeNumberOriginal / upgradeNumberMax) * 100) + "%";

        upgradePercentage.enabled = true;

        upgradeCircleFG.fillAmount = startFill;

        unlockedImage.color = Color.white;

        while (curTime < 1f)
        {
            // Dividing by 3 stretches the fill over about three seconds.
            curTime += Time.deltaTime / 3f;

            if (curTime > 1f)
                curTime = 1f;

            var val = startFill + (endFill - startFill) * curTime;

            upgradeCircleFG.fillAmount = val;

            upgradePercentage.text = Mathf.Round((val) * 100) + "%";

            yield return null;
        }

        // Sets the exact end value after the loop.
        upgradeCircleFG.fillAmount = endFill;

        StartCoroutine(ShowUnlocked());
    }

    /// <summary>
    /// After a 0.3 second pause, fades the unlocked text in over about one second, then shows
    /// tapDevice. It is the last step of the chain, and only here does animRunning become false.
    /// </summary>
    IEnumerator ShowUnlocked()
    {
        // Lets show text

        Color iconCol = PlayerPreferences.pp.themeColor;

        yield return new WaitForSeconds(0.3f);

        float curTime = 0f;

        while (curTime < 1f)
        {
            curTime += Time.deltaTime;
            unlockedText.color = new Color(1f, 1f, 1f, curTime);

            yield return null;
        }

        unlockedText.color = new Color(1f, 1f, 1f, 1f);

        tapDevice.SetActive(true);

        // From now on OnUpgradeExitClick leaves the scene.
        animRunning = false;
    }

    /// <summary>
    /// Shows go for 0.3 seconds and then hides it again.
    /// </summary>
    IEnumerator ShowClickBorder(GameObject go)
    {
        go.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        go.SetActive(false);
    }

    // Button presses

    public void OnUpgradeExitClick()
    {
        // Taps are ignored until ShowUnlocked has finished, so the upgrade has been applied and
        // saved before the scene changes.
        if (!animRunning)
        {
            SceneManager.LoadScene("Menu_Campaign");
        }
    }
}
