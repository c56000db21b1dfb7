/*
 * Fills one achievement or progress panel from the saved player state when it starts. The
 * inspector ID picks a setup routine. Each routine reads PlayerPreferences.pp and CampaignData,
 * then writes text, sprites, theme colours and fill amounts into child objects found by fixed
 * sibling index, so the panel's child order must match what that routine expects. Upgrade panels
 * get a percentage ring, the rank panel a bar between two rank names, and mission panels a bar
 * with numbered milestone dots cloned from a prefab. Everything runs once from Start, so later
 * changes to the saved state are not redrawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour {

    /// <summary>
    /// Selects the setup routine in SetAchievementItem; it is set per panel in the inspector.
    /// </summary>
    public int ID;

    /// <summary>
    /// Prefab cloned for each milestone dot in SetupBar2; it must have an Image and a Text as its
    /// first child.
    /// </summary>
    public GameObject dot;
    public GameObject dotSmall;
    public Sprite blackDot;

    /// <summary>
    /// Replacement backgrounds for the mission bar: bg3 for 10 to 18 successful missions, bg2 from
    /// 19 on.
    /// </summary>
    public Sprite bg2;
    public Sprite bg3;

    void Start()
    {   
        SetAchievementItem();
    }

    void SetAchievementItem()
    {
        // IDs with no case leave the panel exactly as authored. Case 17 sits among the upgrade
        // cases, but the order of cases in a switch has no effect.
        switch (ID) {
            
            case 0:

                SetCurRank();

                break;
            case 1:

                SetRank();

                break;
            case 2:

                SetupUpgrade(E_UpgradeType.TargetType);

                break;
            case 3:

                SetupUpgrade(E_UpgradeType.Range);

                break;
            case 4:

                SetupUpgrade(E_UpgradeType.SpeedDecreaser);

                break;
            case 5:

                SetupUpgrade(E_UpgradeType.GateRotationDecreaser);

                break;
            case 6:

                SetupUpgrade(E_UpgradeType.RegenerationSpeed);

                break;
            case 7:

                SetupUpgrade(E_UpgradeType.DataMultiplier);

                break;
            case 8:

                SetupUpgrade(E_UpgradeType.MoreDifficultMissions);

                break;
            case 9:

                SetupUpgrade(E_UpgradeType.AddShield);

                break;
            case 17:

                SetupUpgrade(E_UpgradeType.MoreDifficultMissionsHard);

                break;
            case 10:

                SetupNextUpgrade(E_MissionType.SMS);

                break;
            case 11:

                SetupNextUpgrade(E_MissionType.Email);

                break;
            case 12:

                SetupNextUpgrade(E_MissionType.Profile);

                break;
            case 13:

                SetupNextUpgrade(E_MissionType.Social);

                break;
            case 14:

                SetupNextUpgrade(E_MissionType.Network);

                break;
            case 15:

                SetupNextUpgrade(E_MissionType.PC);
                
                break;
            case 16:

                NumOfHVT();

                break;
        }
    }

    void SetCurRank()
    {
        // Rank is treated as 1-based: the icon index is rank - 1, so rank 1 shows the first sprite
        // in the ranks folder and rank 0 would index -1 and throw.
        int curRank = PlayerPreferences.pp.rank;

        transform.GetChild(0).GetComponent<Text>().text = PlayerPreferences.pp.GetRank2(curRank);
        Sprite[] rankIcons = Resources.LoadAll<Sprite>("Themes/Shared/UI/ranks");
        transform.GetChild(1).GetComponent<Image>().sprite = rankIcons[PlayerPreferences.pp.rank - 1];
        transform.GetChild(1).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
    }

    void SetRank()
    {
        // Ten ranks in all. Below the top rank the bar runs from the current rank's milestone to
        // the next one; at the top it shows the previous and current names with a full bar.
        int maxRank = 10;
        int curRank = PlayerPreferences.pp.rank;

        if (curRank < maxRank)
        {
            transform.GetChild(1).GetChild(1).GetComponent<Text>().text = PlayerPreferences.pp.GetRank(curRank);
            transform.GetChild(1).GetChild(2).GetComponent<Text>().text = PlayerPreferences.pp.GetRank(curRank + 1);
            // Progress inside the current rank band, as (data - lower milestone) / (upper -
            // lower). For example, milestones 100 and 300 with 200 data give 0.5; SetBarFill
            // clamps anything outside 0 to 1.
            SetBarFill(transform.GetChild(1).GetComponent<RectTransform>(), (float)(PlayerPreferences.pp.dataCollected - CampaignData.rankMilestones[curRank - 1]) / (CampaignData.rankMilestones[curRank] - CampaignData.rankMilestones[curRank - 1]));
        }
        else
        {
            transform.GetChild(1).GetChild(1).GetComponent<Text>().text = PlayerPreferences.pp.GetRank(curRank - 1);
            transform.GetChild(1).GetChild(2).GetComponent<Text>().text = PlayerPreferences.pp.GetRank(curRank);
            SetBarFill(transform.GetChild(1).GetComponent<RectTransform>(), 1f);
        }

        transform.GetChild(1).GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
        transform.GetChild(1).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
    }

    void SetupUpgrade (E_UpgradeType ut)
    {
        // Both arrays are indexed by the enum value, so they must stay in the same order as
        // E_UpgradeType.
        int maxUpg = CampaignData.maxUpgrades[(int)ut];
        int curUpg = PlayerPreferences.pp.upgrades[(int)ut];

        // Owning theme 5 counts as one extra shield level, so the ring and percentage show one
        // level more than was bought.
        if(ut == E_UpgradeType.AddShield && PlayerPreferences.pp.themes[5])
        {
            curUpg += 1;
        }

        transform.GetChild(4).GetComponent<Text>().color = PlayerPreferences.pp.themeColor;
        transform.GetChild(3).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
        transform.GetChild(3).GetChild(1).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;

        // Child 3 is the ring background and its child 1 the filled arc. The arc's fillAmount is
        // the plain cur / max ratio.
        transform.GetChild(3).GetChild(1).GetComponent<Image>().fillAmount = SetCircleFill(curUpg, maxUpg);
        // The same ratio rounded to a whole percent, for example 2 of 5 levels gives 40%.
        transform.GetChild(2).GetComponent<Text>().text = Mathf.Round((float)curUpg / maxUpg * 100f) + "%";
    }

    void SetupNextUpgrade (E_MissionType mt)
    {
        // successfulTotal is indexed by the mission enum value minus one, so the first mission
        // type maps to slot 0.
        int missionsPlayed = PlayerPreferences.pp.successfulTotal[(int)mt - 1];
        transform.GetChild(1).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;

        GameObject nextUpgItem = transform.GetChild(3).gameObject;
        nextUpgItem.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
        nextUpgItem.transform.GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
        

        // With no missions played the bar stays empty. Otherwise it fills in nine steps of 50/400:
        // for example, 12 missions give ((12 - 1) % 9) * 50 / 400 = 0.25, and 10 missions give 0,
        // which starts a new cycle.
        if (missionsPlayed == 0)
        {
            SetBarFill2(nextUpgItem.transform.GetComponent<RectTransform>(), 0, 0);
        }
        else
        {
            SetBarFill2(nextUpgItem.transform.GetComponent<RectTransform>(), (float)((missionsPlayed - 1) % 9) * 50 / 400, 0);
        }

        // Below 10 missions the background sprite is left as authored.
        if (missionsPlayed >= 10 && missionsPlayed < 19)
        {
            nextUpgItem.GetComponent<Image>().sprite = bg3;
        }
        else if (missionsPlayed >= 19)
        {
            nextUpgItem.GetComponent<Image>().sprite = bg2;
        }

        SetupBar2(nextUpgItem.GetComponent<RectTransform>(), missionsPlayed);
    }

    /// <summary>
    /// Clones milestone dots onto the bar, 50 units per mission step. It uses three layouts: under
    /// 10 missions, four dots taken from CampaignData; 10 to 18, fixed dots 12, 15 and 18; from 19
    /// on, two dots whose labels are computed. Reached dots take the theme colour and the rest are
    /// fully transparent.
    /// </summary>
    void SetupBar2(RectTransform rt, int missionsPlayed)
    {
        GameObject dotCopy;

        //Primeri za enostavnost:
        //missionsPlayed = stevilo iger odigranih v kampanji

        if (missionsPlayed < 10) //npr 0
        {
            

            //pobarva misije, ki so uspesno odigrane (npr. 1. in 2.)

            int[] minDiffMissions = new int[5];
            // BlockCopy counts in bytes, so this skips the first 20 bytes of CampaignData.upgrades
            // and copies the next 20 bytes, which is five ints, into the buffer.
            int frontArrElements = 1 * 20;
            System.Buffer.BlockCopy(CampaignData.upgrades, frontArrElements, minDiffMissions, 0, 4 * 5);
           
            // Only the first four of the five copied values become dots.
            for (int i = 0; i < minDiffMissions.Length - 1; i++)
            {
                int dot = minDiffMissions[i];

                dotCopy = Instantiate(this.dot);
                dotCopy.transform.parent = rt;

                // Mission n sits at x = 25 + (n - 1) * 50, so mission 1 is at 25 and mission 4 at
                // 175.
                dotCopy.GetComponent<RectTransform>().anchoredPosition = new Vector2(25 + ((dot - 1) * 50), 0);
                dotCopy.transform.GetChild(0).GetComponent<Text>().text = dot + string.Empty;
                // Setting transform.parent keeps the world transform, so local scale is reset
                // afterwards to keep the prefab's size under a scaled parent.
                dotCopy.GetComponent<RectTransform>().localScale = new Vector2(1, 1);

                if (missionsPlayed >= dot)
                {
                    dotCopy.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
                }
                else
                {
                    dotCopy.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
            }
        }
        else if (missionsPlayed < 19) //npr 11
        {
            // Same spacing as the bar, counted from mission 10: 12 at 125, 15 at 275, 18 at 425.
            dotCopy = Instantiate(dot);
            dotCopy.transform.parent = rt;
            dotCopy.GetComponent<RectTransform>().anchoredPosition = new Vector2(125, 0);
            dotCopy.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            dotCopy.transform.GetChild(0).GetComponent<Text>().text = 12 + string.Empty;
            if (missionsPlayed >= 12)
            {
                dotCopy.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
            }
            else
            {
                dotCopy.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
            }

            dotCopy = Instantiate(dot);
            dotCopy.transform.parent = rt;
            dotCopy.GetComponent<RectTransform>().anchoredPosition = new Vector2(275, 0);
            dotCopy.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            dotCopy.transform.GetChild(0).GetComponent<Text>().text = 15 + string.Empty;
            if (missionsPlayed >= 15)
            {
                dotCopy.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
            }
            else
            {
                dotCopy.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
            }

            dotCopy = Instantiate(dot);
            dotCopy.transform.parent = rt;
            dotCopy.GetComponent<RectTransform>().anchoredPosition = new Vector2(425, 0);
            dotCopy.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            dotCopy.transform.GetChild(0).GetComponent<Text>().text = 18 + string.Empty;
            if (missionsPlayed >= 18)
            {
                dotCopy.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
            }
            else
            {
                dotCopy.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
            }
        }
        else
        {
            int firstSuite = missionsPlayed / 10 * 10;
            // Trace for 27 missions: nDangerMisions = 26 / 9 = 2, dotNum = 23 % 10 = 3, minus = 7,
            // suiteMoves = 62 / 90 = 0. The labels are 23 and 27.
            int nDangerMisions = (missionsPlayed - 1) / 9;
            int dotNum = (25 - nDangerMisions) % 10;
            int minus = dotNum + 4;


            int suiteMoves = ((missionsPlayed + 35) / 90);

            dotCopy = Instantiate(dot);
            dotCopy.transform.parent = rt;
            dotCopy.GetComponent<RectTransform>().anchoredPosition = new Vector2(225, 0);
            dotCopy.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            dotCopy.transform.GetChild(0).GetComponent<Text>().text = ((nDangerMisions - suiteMoves) * 10 + dotNum) + string.Empty;

            // The first dot is coloured when (missionsPlayed + 4) % 9 is under 5. At 27 that is 31
            // % 9 = 4, so it is lit; at 19 it is 5, so it is not.
            if ((missionsPlayed + 4) % 9 < 5)
            {
                dotCopy.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
            }
            else
            {
                dotCopy.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
            }


            //Second
            dotCopy = Instantiate(dot);
            dotCopy.transform.parent = rt;
            dotCopy.GetComponent<RectTransform>().anchoredPosition = new Vector2(225 + 200, 0);
            dotCopy.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            dotCopy.transform.GetChild(0).GetComponent<Text>().text = ((nDangerMisions - suiteMoves) * 10 + minus) + string.Empty;
            dotCopy.GetComponent<Image>().color = new Color32(78, 78, 78, 255);

            // The second dot lights only on multiples of nine, so at 27 it is lit.
            if (missionsPlayed % 9 == 0)
            {
                dotCopy.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
            }
            else
            {
                dotCopy.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
            }
        }
    }

    void NumOfHVT()
    {
        transform.GetChild(3).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
        transform.GetChild(3).GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;

        // The fill counts successful missions in slot 6 against nine; at nine or more the parent's
        // first child is shown in the theme colour.
        transform.GetChild(3).GetChild(0).GetComponent<Image>().fillAmount = PlayerPreferences.pp.successfulTotal[6] / 9f;

        if(PlayerPreferences.pp.successfulTotal[6] >= 9)
        {
            transform.parent.GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;

            transform.parent.GetChild(0).gameObject.SetActive(true);
        }
    }

    float SetCircleFill(int cur, int max)
    {
        // No zero guard: with max 0 the float division gives infinity or NaN instead of throwing.
        return (float)cur / max;
    }

    void SetBarFill(RectTransform meter, float frac)
    {

        float totalVal;
        // The fraction is clamped to 0 to 1, so overshoot or negative progress shows as a full or
        // empty bar.
        if (frac > 1)
        {
            frac = 1;
        }
        else if (frac < 0)
        {
            frac = 0;
        }

        // The full length is the meter's own width; the overlay (child 0) is resized to that width
        // times the fraction.
        totalVal = meter.sizeDelta.x;
        
        RectTransform overlay;
        overlay = meter.transform.GetChild(0).GetComponent<RectTransform>();
        overlay.sizeDelta = new Vector2(totalVal * frac, overlay.sizeDelta.y);
    }

    void SetBarFill2(RectTransform meter, float frac, float sub)
    {
        if (frac > 1)
        {
            frac = 1;
        }
        else if (frac < 0)
        {
            frac = 0;
        }

        RectTransform overlay = meter.transform.GetChild(0).GetComponent<RectTransform>();
        
        // Unlike SetBarFill, the full length is the overlay's current width, so the result scales
        // whatever width the overlay already had.
        float totalVal = overlay.sizeDelta.x;
        float val = totalVal * frac - sub;

        // Subtracting sub can go below zero, so the width is floored at 0.
        if (val >= 0)
        {
            overlay.sizeDelta = new Vector2(totalVal * frac - sub, overlay.sizeDelta.y);
        }
        else
        {
            overlay.sizeDelta = new Vector2(0, overlay.sizeDelta.y);
        }
    }
}
