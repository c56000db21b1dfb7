/*
 * Drives the phone widget. It builds the list of mission targets, animates a scan that reveals
 * them, and launches the selected mission. GenerateMissions either reuses the mission types and
 * difficulties saved in PlayerPreferences or rolls new ones. For a new roll it uses a weighted row
 * of probabE picked by the campaign target level, and it may add an HVT mission in the last slot.
 * CheckDuplicates then rerolls repeated type and difficulty pairs and saves the result. The final
 * lists are placed as MissionItem objects around the centre image. OnScanClick starts ScanArea,
 * which plays circle effects and calls Generate on the items in batches. ButtonPressed records the
 * choice and fades into the minigame scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MobileHandler : MonoBehaviour
{
    /// <summary>
    /// Filled by GenerateMissions in the order of the saved type list. ScanArea indexes it by the
    /// number of targets revealed so far.
    /// </summary>
    public List<MissionItem> missionList = new List<MissionItem>();
    public GameObject menuItem;
    public GameObject centerImage;
    public E_MissionType lastMissionDone;
    public Image fadeImg;
    public GameObject scanCircle;
    /// <summary>
    /// Set on the first scan and cleared only by DeleteTargets, so each set of targets can be
    /// scanned only once.
    /// </summary>
    private bool menuShown;
    private int numberOfPossibleStates;
    private Coroutine spawnTargets;

    /// <summary>
    /// Rows are indexed by the target level minus one, and columns by mission type. Each row sums
    /// to 100, so a roll from 0 to 99 always picks a type. The entry for type 0 is 0 in each row.
    /// </summary>
    static int[,] probabE = new int[,]
    {
        {0,100,0,0,0,0,0}, //0
        {0,65,35,0,0,0,0}, //1
        {0,30,35,35,0,0,0}, //2
        {0,9,19,27,45,0,0}, //3
        {0,5,5,17,28,45,0}, //4
        {0,4,5,10,18,20,43}, //5
        {0,100,0,0,0,0,0}   //6
    };

	private void Awake()
	{
        menuShown = false;
        // Must match the column count of probabE, because the byte offsets in BlockCopy are
        // computed from it.
        numberOfPossibleStates = 7;
	}

	void Start()
    {
        GetMissions();
    }

    /// <summary>
    /// Stops any scan in progress, destroys the current items and regenerates them. menuShown is
    /// reset, so the scanner can be used again.
    /// </summary>
    public void DeleteTargets()
    {
        menuShown = false;
        if (spawnTargets != null)
        {
            StopCoroutine(spawnTargets);
        }
        for (int i = 0; i < missionList.Count; i++)
        {
            Destroy( missionList[i].gameObject );
        }
        missionList.Clear();
        GetMissions();
    }

    public void ChangeColor()
    {
        centerImage.GetComponent<Image>().sprite = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath + "Menu/SmartphoneBlank");
    }
    /// <summary>
    /// Maps a mission type to a phone sprite name. Types not listed, including HVT, give an empty
    /// string.
    /// </summary>
    static string PickPhone(E_MissionType mt)
    {
        string sprite = string.Empty;
        switch (mt)
        {
            case E_MissionType.None:
                sprite = "SmartphoneBlank";
                break;
            case E_MissionType.Email:
                sprite = "SmartphoneEmail";
                break;
            case E_MissionType.Network:
                sprite = "SmartphoneNetwork";
                break;
            case E_MissionType.PC:
                sprite = "SmartphoneComputer";
                break;
            case E_MissionType.Profile:
                sprite = "SmartphonePrivate";
                break;
            case E_MissionType.SMS:
                sprite = "Smartphonesms";
                break;
            case E_MissionType.Social:
                sprite = "SmartphoneSocial";
                break;
            default:
                break;
        }
        return sprite;
    }

    //When Scanner is clicled
    public void OnScanClick()
    {
        if (!menuShown) //If we are not already generating missions
        {
			//Don't generate new ones if we are already generating them
            menuShown = true;
            AudioHandler.ah.PlaySound(E_SoundType.Mobile);
            spawnTargets = StartCoroutine(ScanArea());
            CampaignMenuUIHandler.uiHandle.HideBubble();
        }
    }
    /// <summary>
    /// Hides the mobile phone
    /// </summary>
    public void HideMobile()
    {
        // The CanvasGroup hides the phone and blocks its clicks without deactivating it, so
        // coroutines on this object keep running.
        transform.GetComponent<CanvasGroup>().alpha = 0f;
        transform.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
    /// <summary>
    /// Shows the mobile phone immediately
    /// </summary>
    public void ShowMobileImed()
    {
        transform.GetComponent<CanvasGroup>().alpha = 1f;
        transform.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    /// <summary>
    /// Shows the mobile phone with a fade animation
    /// </summary>
    public void ShowMobile()
    {
        StartCoroutine(ShowPhone());
    }
    /// <summary>
    /// Waits 2.5 s, then fades in over about a second. Clicks are enabled only at the end, so the
    /// phone cannot be used mid-fade. It finishes with the second tutorial line, shown through
    /// SetBubbleText, which has no first-play check.
    /// </summary>
    IEnumerator ShowPhone()
    {
        yield return new WaitForSeconds(2.5f);
        float curTime = 0f;
        while (curTime < 1f)
        {
            curTime += Time.deltaTime;
            transform.GetComponent<CanvasGroup>().alpha = curTime;
            yield return null;
        }
        transform.GetComponent<CanvasGroup>().alpha = 1f;
        transform.GetComponent<CanvasGroup>().blocksRaycasts = true;
        CampaignMenuUIHandler.uiHandle.SetBubbleText(LanguageManager.Instance.GetText("FTP_2"));
    }
    /// <summary>
    /// Each round reveals 1 or 2 targets and plays 1 to 3 circles, since the integer Random.Range
    /// excludes its maximum. The count is clamped to numberOfMissions. For example, with 5
    /// missions, 4 already counted and a roll of 2, the count becomes 5 and tarNum becomes 1. Newly
    /// counted items are generated from the highest index down. The third tutorial line appears
    /// once all targets are revealed.
    /// </summary>
    private IEnumerator ScanArea()
    {
        int targetsSpawned = 0;
        while (targetsSpawned < PlayerPreferences.pp.numberOfMissions)
        {
            int tarNum = UnityEngine.Random.Range(1, 3);
            int numOfCircles = UnityEngine.Random.Range(1, 4);
            targetsSpawned += tarNum;

            if (targetsSpawned > PlayerPreferences.pp.numberOfMissions)
            {
                tarNum = targetsSpawned - PlayerPreferences.pp.numberOfMissions;
                targetsSpawned = PlayerPreferences.pp.numberOfMissions;
            }
            for (int circleCounter = 0; circleCounter < numOfCircles; circleCounter++)
            {
                GameObject circle = Instantiate(scanCircle, Vector3.zero, Quaternion.identity);
                circle.transform.SetParent(transform);
                // Circles are drawn behind the other items, and the centre image is moved to the
                // front so it stays on top.
                circle.transform.SetAsFirstSibling();
                centerImage.transform.SetAsLastSibling();
                circle.GetComponent<RectTransform>().position = centerImage.GetComponent<RectTransform>().position;
                float size = UnityEngine.Random.Range(500f, 1050f);
                float speed = UnityEngine.Random.Range(6f, 8f);
                circle.GetComponent<ScanCircle>().StartScan(size, speed);
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 0.8f));
            }
            for (int i = 0; i < tarNum; i++)
            {
                Debug.Log("spawning: " + (targetsSpawned - i - 1) + "List Length: " + missionList.Count);
                missionList[targetsSpawned - i - 1].Generate();
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.2f, 1.8f));
        }
        CampaignMenuUIHandler.uiHandle.SetFTPBubbleText(LanguageManager.Instance.GetText("FTP_3"));
    }
    void GetMissions()
    {
        GenerateMissions();
    }
    void GenerateMissions() //Generate mission list and instantiate the item prefabs with mission data
    {
        missionList.Clear();

        int[] currentProbab = new int[numberOfPossibleStates];
        // BlockCopy counts in bytes, so a row offset is row × 7 × 4. For example, target level 3
        // copies row 2 from byte 56, giving {0,30,35,35,0,0,0}.
        Buffer.BlockCopy(probabE, (CampaignData.CountTargetLevel() - 1) * numberOfPossibleStates * 4, currentProbab, 0, numberOfPossibleStates * 4);

        int numberOfMissions = PlayerPreferences.pp.numberOfMissions;
        RectTransform center = centerImage.GetComponent<RectTransform>();

        List<int> missionTypes = new List<int>(PlayerPreferences.pp.generatedMissionTypes);
        List<int> missionDifs = new List<int>(PlayerPreferences.pp.generatedMissionDifficulties);

        bool loaded = false;
        if (missionTypes.Count > 0) //Has it saved any missions (Only after first playthrough)
        {
            loaded = true;
            numberOfMissions = missionTypes.Count;
        }

        // The generator is reseeded from the clock's ticks each time, so every call rolls a new
        // sequence.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
        for (int i = 0; i < numberOfMissions; i++)
        {
            int missionTypeRand;
            missionTypeRand = UnityEngine.Random.Range(0, 100);
            int missionDifficultyRand = UnityEngine.Random.Range(0, 100);

            int HVTRand = UnityEngine.Random.Range(0, 100);

            // The last slot can become an HVT mission only when the last mission succeeded, the
            // index 6 counter is below 9 and the index 0 counter is above 1. It is then chosen
            // when HVTRand is below the HVTProbs entry, which is indexed as 8 × last difficulty +
            // last type.
            if (i == numberOfMissions - 1 && PlayerPreferences.pp.lastMissionSucceeded && PlayerPreferences.pp.successfulTotal[6] < 9 && 
                PlayerPreferences.pp.successfulTotal[0] > 1 && HVTRand < CampaignData.HVTProbs[8*(int)PlayerPreferences.pp.lastMissionDifficulty+(int)PlayerPreferences.pp.lastMissionType])
            {
                E_MissionDifficulty dif = E_MissionDifficulty.Easy;
                E_MissionType type = E_MissionType.HVT;
                missionTypes.Add((int)type);
                missionDifs.Add((int)dif);
            }
            else
            {
                int missionTempType = 0;
                while (missionTempType < numberOfPossibleStates)
                {
                    // Cumulative weight walk. With row {0,30,35,35,0,0,0} and a roll of 50, the
                    // remainder goes 50, then 20, then -15, which picks type 2.
                    missionTypeRand -= currentProbab[missionTempType];
                    if (missionTypeRand < 0)
                    {
                        E_MissionDifficulty dif = E_MissionDifficulty.Easy;
                        E_MissionType type = (E_MissionType)missionTempType;
                        // With saved lists the rolled type is discarded and the saved type and
                        // difficulty are used, so only the item layout is rebuilt.
                        if (loaded) //check if we have loaded one (we are creating them due to the geometry change)
                        {
                            type = (E_MissionType)missionTypes[i];
                            dif = (E_MissionDifficulty)missionDifs[i];
                        }
                        else //Create them in the first time range
                        {
                            dif = E_MissionDifficulty.Easy;
                            // Each level of MoreDifficultMissionsHard and MoreDifficultMissions
                            // moves 6.6 points of the 0..99 roll to Hard and Normal. Example:
                            // levels 2 and 1 give Normal for rolls 80.2..86.7 and Hard from 86.8 up.
                            float probForNormal = (100f - PlayerPreferences.pp.upgrades[(int)E_UpgradeType.MoreDifficultMissionsHard] * 6.6f - PlayerPreferences.pp.upgrades[(int)E_UpgradeType.MoreDifficultMissions] * 6.6f);
                            float probForHard = (100f - PlayerPreferences.pp.upgrades[(int)E_UpgradeType.MoreDifficultMissionsHard] * 6.6f);
                            if (probForNormal <= missionDifficultyRand && missionDifficultyRand < probForHard)
                                dif = E_MissionDifficulty.Normal;
                            else if (missionDifficultyRand >= probForHard)
                                dif = E_MissionDifficulty.Hard;
                            missionTypes.Add(missionTempType);
                            missionDifs.Add((int)dif);
                        }
                        break;
                    }
                    missionTempType++;
                }
            }
        }
        // Only a fresh roll is written back. Saved lists stay as loaded until CheckDuplicates
        // rewrites them.
        if (!loaded)
        {
            PlayerPreferences.pp.generatedMissionTypes = missionTypes.ToArray();
            PlayerPreferences.pp.generatedMissionDifficulties = missionDifs.ToArray(); //Save for next play
        }

        CheckDuplicates();
        // Reread from PlayerPreferences, because CheckDuplicates may have changed entries and
        // saved them there.
        missionTypes = new List<int>(PlayerPreferences.pp.generatedMissionTypes);
        missionDifs = new List<int>(PlayerPreferences.pp.generatedMissionDifficulties);

        for (int i = 0; i < missionTypes.Count; i++)
        {
            GameObject instance = Instantiate(menuItem, Vector3.zero, Quaternion.identity);
            instance.transform.SetParent(transform);
            instance.GetComponent<RectTransform>().position = center.position;
            // 360 / numberOfMissions is integer division: 7 missions give 51, not 51.43. The
            // random offset is then within ±(angle/3 − 5), for example ±19 degrees for 5 missions
            // (angle 72).
            float angle = 360 / numberOfMissions;
            float randomRot = UnityEngine.Random.Range(-angle / 3 + 5, angle/3 - 5);
            // On the very first play the offset is an integer from 130 to 359 instead.
            if (PlayerPreferences.pp.missionsTotal == 0) randomRot = UnityEngine.Random.Range(130, 360);
            instance.transform.Rotate(new Vector3(0, 0, angle * i + randomRot));
            MissionItem mi = instance.GetComponent<MissionItem>();
            mi.SetupItem(angle * i + randomRot, (E_MissionType)missionTypes[i], (E_MissionDifficulty)missionDifs[i], this, UnityEngine.Random.Range(0f, 0.4f));
            missionList.Add(mi);
        }
        // Keeps the centre image drawn above the newly added items.
        centerImage.transform.SetAsLastSibling();
    }
    int NumOfLevelsUnlocked()
    {
        bool[] targets = PlayerPreferences.pp.targetUnlocked;
        int levelsUnlocked = 0;
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i]) levelsUnlocked++;
        }
        return levelsUnlocked;
    }
    /// <summary>
    /// Compares each entry with every earlier one. When both type and difficulty match, the later
    /// entry gets a new type and difficulty, rolled the same way as in GenerateMissions, and the
    /// remaining comparisons use the new values. The lists are always written back and saved, even
    /// when nothing changed.
    /// </summary>
    void CheckDuplicates()
    {
        var types = new List<int>(PlayerPreferences.pp.generatedMissionTypes);
        var dif = new List<int>(PlayerPreferences.pp.generatedMissionDifficulties);

        int[] currentProbab = new int[numberOfPossibleStates];
        Buffer.BlockCopy(probabE, (CampaignData.CountTargetLevel() - 1) * numberOfPossibleStates * 4, currentProbab, 0, numberOfPossibleStates * 4);

        for (int i = 1; i < types.Count; i++)
        {
            for (int j = 0; j < i; j++)
            {
                if (types[i] == types[j] && dif[i] == dif[j])
                {
                    int missionTypeRand = UnityEngine.Random.Range(0, 100);
                    int missionDifficultyRand = UnityEngine.Random.Range(0, 100);
                    int missionTempType = 0;
                    while (missionTempType < numberOfPossibleStates)
                    {
                        missionTypeRand -= currentProbab[missionTempType];
                        if (missionTypeRand < 0)
                        {
                            types[i] = missionTempType;
                            dif[i] = (int)E_MissionDifficulty.Easy;

                            float probForNormal = (100f - PlayerPreferences.pp.upgrades[(int)E_UpgradeType.MoreDifficultMissionsHard] * 6.6f - PlayerPreferences.pp.upgrades[(int)E_UpgradeType.MoreDifficultMissions] * 6.6f);
                            float probForHard = (100f - PlayerPreferences.pp.upgrades[(int)E_UpgradeType.MoreDifficultMissionsHard] * 6.6f);
                            if (probForNormal <= missionDifficultyRand && missionDifficultyRand < probForHard)
                                dif[i] = (int)E_MissionDifficulty.Normal;
                            else if (missionDifficultyRand >= probForHard)
                                dif[i] = (int)E_MissionDifficulty.Hard;
                            break;
                        }
                        missionTempType++;
                    }
                }
            }
        }

        PlayerPreferences.pp.generatedMissionTypes = types.ToArray();
        PlayerPreferences.pp.generatedMissionDifficulties = dif.ToArray();
        PlayerPreferences.pp.SaveData();
    }
    /// <summary>
    /// Mission button is pressed, parameters are initialized, animation setup, scene switched
    /// </summary>
    /// <param name="go">gameObject of the pressed item</param>
    public void ButtonPressed(GameObject go)
    {
        StartCoroutine(AnimateTarget(go));
        AudioHandler.ah.PlaySound(E_SoundType.Spawn);

        MissionItem mi = go.GetComponent<MissionItem>();
        PlayerPreferences.pp.lastMissionType = mi.missionType;
        PlayerPreferences.pp.lastMissionDifficulty = mi.missionDif;
        PlayerPreferences.pp.gameMode = E_GameMode.Area;
        StartCoroutine(SwitchScene());
    }
    /// <summary>
    /// Scales the item's second child from 1 to about 1.67 over roughly one second.
    /// </summary>
    private IEnumerator AnimateTarget(GameObject go)
    {
        RectTransform rt = go.transform.GetChild(1).GetComponent<RectTransform>();
        float curTime = 0f;
        while (curTime < 1f)
        {
            curTime += Time.deltaTime;
            rt.localScale = new Vector2(1f + curTime * 2f/3f, 1f + curTime * 2f / 3f);
            yield return null;
        }
    }
    /// <summary>
    /// Fades the screne into the Minigame scene
    /// </summary>
    /// <returns></returns>
    private IEnumerator SwitchScene()
    {
        float curTime = 0f;
        while (curTime < 1f)
        {
            curTime += Time.deltaTime;
            fadeImg.color = new Color(0, 0, 0, curTime);
            yield return null;
        }
        fadeImg.color = new Color(0, 0, 0, 1);
        SceneManager.LoadScene("Minigame");
    }
}
