/*
 * Runs the campaign menu screen and coordinates its health, score and phone widgets, the chat
 * bubble, the achievements panel and the end-of-campaign layout. Awake publishes the instance in
 * the static uiHandle field and hides the bubble, tutorial button and achievements panel. Start
 * then picks one of three layouts: the end-game screen, the first-play tutorial, or the normal
 * menu. The bubble and achievements logic each use a flag (bubbleShown, achievAnimRunning) that
 * blocks overlapping animations or timers. Other scripts, such as MobileHandler, call back through
 * uiHandle to change the bubble text or hide it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class CampaignMenuUIHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach this handler only once this object has woken.
    /// </summary>
    public static CampaignMenuUIHandler uiHandle;

    public Image bgImage;
    public Image achievementsButtonImage;
    public Image backButton;
    public MobileHandler mobile;
    public HealthHandler health;
    public ScoreHandler score;

    public Image chatBubbleReply;
    public Text chatBubbleReplyText;

    public GameObject FTPButton;

    public CanvasGroup achievements;
    public RectTransform achievButton;
    public GameObject adButton;

    public CanvasGroup endText;
    public GameObject endButton1;
    public GameObject endButton2;

    /// <summary>
    /// Reset to zero when the end-game layout opens.
    /// </summary>
    private int numofClicks;
    /// <summary>
    /// True while ShowAchiev or HideAchiev is animating. While it is set, toggle and back requests
    /// are ignored.
    /// </summary>
    private bool achievAnimRunning;
    /// <summary>
    /// True from ShowBubble until its timer ends or HideBubbleImed runs. While it is set, further
    /// ShowBubble calls do nothing.
    /// </summary>
    private bool bubbleShown;

    /// <summary>
    /// Holds the running showMsgForSec coroutine so HideBubbleImed can stop it early.
    /// </summary>
    Coroutine bubbleTimer;

	private void Awake()
	{
        bubbleShown = false;
        uiHandle = this;
        achievAnimRunning = false;

        // Hidden here before any Start runs, so a widget's Start that calls SetBubbleText can show
        // it again.
        chatBubbleReply.gameObject.SetActive(false);
        FTPButton.SetActive(false);

        HideAchievementsPanel();
        
	}

    void Start()
    {
        // Shows a banner ad and preloads a rewarded video each time the menu opens.
        AdHandler.ah.ShowBannerAd();
        AdHandler.ah.LoadRewardedVid();
        
        AudioHandler.ah.UpdateSounds();
        // These logs only report the saved upgrade and theme values and change no state.
        Debug.Log("NoAds: " + PlayerPreferences.pp.themes[6]);
        Debug.Log("+Shield: " + PlayerPreferences.pp.themes[5]+ " MaxLives: " + PlayerPreferences.pp.maxLives + " " + PlayerPreferences.pp.lives);
        Debug.Log("AddShieldUpgrade: " + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.AddShield]);
        Debug.Log("RegenTime: " + PlayerPreferences.pp.regenTimeLimit + " UpgradeNumber: " + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.RegenerationSpeed]);
        Debug.Log("ScanRange: " + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.Range]);
        Debug.Log("Targets: " + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.TargetType]);
        Debug.Log("NormalMissions: " + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.MoreDifficultMissions] + " HardMissions " + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.MoreDifficultMissionsHard]);
        
        
        // The end-game controls start hidden and ignore clicks. Only the branch below turns them
        // on.
        endButton1.SetActive(false);
        endButton2.SetActive(false);
        endText.alpha = 0;
        endText.blocksRaycasts = false;
        // Shows the end-game layout when the counter at index 6 equals 9 and the last mission was
        // a successful HVT mission. Otherwise the first-play check runs.
        if (PlayerPreferences.pp.successfulTotal[6] == 9 && PlayerPreferences.pp.lastMissionType == E_MissionType.HVT && PlayerPreferences.pp.lastMissionSucceeded)
        {
            achievementsButtonImage.gameObject.SetActive(false);
            health.HideHealth();
            mobile.HideMobile();
            FTPButton.SetActive(true);
            numofClicks = 0;

            endText.alpha = 1;
            endText.interactable = true;
            endText.blocksRaycasts = true;

            endButton1.SetActive(true);
            endButton2.SetActive(true);

            // The animation component is enabled before RunEndAnim is called on it.
            endText.GetComponent<EndGameAnim>().enabled = true;
            endText.GetComponent<EndGameAnim>().RunEndAnim();
        } 
        else
        {
            FirstTimePlayed();
        }
        // Runs after either layout so that theme sprites and colours always match the saved theme.
        UpdateColors();

        // After the first successful mission, when a new achievement is flagged, a hint appears
        // for 10 seconds.
        if (PlayerPreferences.pp.missionsSuccessful == 1 && PlayerPreferences.pp.lastMissionSucceeded && PlayerPreferences.pp.newAchievFlag)
            ShowBubble(LanguageManager.Instance.GetText("FTP_ACHIEV"), 10f);
        EnableAchievDot(PlayerPreferences.pp.newAchievFlag);
    }
    /// <summary>
    /// Makes the panel invisible and click-through. It stays active, so its alpha can later be
    /// animated back up.
    /// </summary>
    private void HideAchievementsPanel()
    {
        achievements.alpha = 0;
        achievements.blocksRaycasts = false;
    }
    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            BackButtonHandler();
    }
    /// <summary>
    /// Plays the back sound even when the request is ignored. An open panel (alpha exactly 1) is
    /// closed first. Otherwise the login time and data are saved and the main menu loads.
    /// </summary>
    public void BackButtonHandler()
    {
        AudioHandler.ah.PlaySound(E_SoundType.Back);
        if (achievAnimRunning) return;
        if (achievements.alpha == 1)
            OnAchievButtonClicked();
        else
        {
            PlayerPreferences.pp.lastTimeLogged = System.DateTime.Now;
            PlayerPreferences.pp.SaveData();
            SceneManager.LoadScene("Menu_Main");
        }
    }
    /// <summary>
    /// Applies only when no mission has ever been played: it hides score, achievements, health and
    /// phone and shows the tutorial button with the first tutorial line.
    /// </summary>
    public void FirstTimePlayed()
    {
        if (PlayerPreferences.pp.missionsTotal == 0)
        {
            adButton.SetActive(false);
            score.HideScore();
            achievementsButtonImage.gameObject.SetActive(false);
            health.HideHealth();
            mobile.HideMobile();
            FTPButton.SetActive(true);
            SetFTPBubbleText(LanguageManager.Instance.GetText("FTP_1"));
        }
    }
    public void UpdateColors()
    {
        // Sprites are loaded from the current theme's texture folder, so switching the theme path
        // changes these images.
        bgImage.sprite = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath + "Menu/BG");
        health.SetHealth(PlayerPreferences.pp.lives);
        score.ChangeColor();
        mobile.ChangeColor();
        achievementsButtonImage.color = PlayerPreferences.pp.themeColor;
        achievementsButtonImage.transform.GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
        chatBubbleReply.sprite = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath + "Menu/textboxreply");
        backButton.color = PlayerPreferences.pp.themeColor;
    }
    /// <summary>
    /// Loads the main menu without saving, unlike BackButtonHandler.
    /// </summary>
    public void OnBackButtonClicked()
    {
        SceneManager.LoadScene("Menu_Main");
    }
    /// <summary>
    /// Tutorial text is shown only while missionsTotal is zero. Later calls are ignored.
    /// </summary>
    public void SetFTPBubbleText(string bubbleText)
    {
        if (PlayerPreferences.pp.missionsTotal != 0) return;
        SetBubbleText(bubbleText);
    }
    /// <summary>
    /// An empty string keeps the previous text but still resizes and shows the bubble. The height
    /// is the larger of 120 and the text's preferred height plus 40. For example, a preferred
    /// height of 100 gives 140, and 60 gives 120. The width is kept.
    /// </summary>
    public void SetBubbleText(string bubbleText)
    {
        if (!bubbleText.Equals(string.Empty))
            chatBubbleReply.transform.GetChild(0).GetComponent<Text>().text = bubbleText;
        float textSize = chatBubbleReply.transform.GetChild(0).GetComponent<Text>().preferredHeight;
        Vector2 size = chatBubbleReply.GetComponent<RectTransform>().sizeDelta;
        float defSize = 120;
        if (textSize + 40f > defSize) defSize = textSize + 40f;
        chatBubbleReply.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, defSize);
        chatBubbleReply.gameObject.SetActive(true);
    }
    /// <summary>
    /// Only deactivates the bubble. bubbleShown and any running timer are left as they are, so
    /// ShowBubble stays blocked until the timer ends.
    /// </summary>
    public void HideBubble()
    {
        chatBubbleReply.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the text for the given number of seconds, unless a timed bubble is already up.
    /// </summary>
    public void ShowBubble(string text, float time)
    {
        if(!bubbleShown)
        {
            chatBubbleReply.gameObject.SetActive(true);
            bubbleShown = true;
            SetBubbleText(text);
            bubbleTimer = StartCoroutine(showMsgForSec(time));
        }
    }
    /// <summary>
    /// When the time ends, the bubble is hidden and ShowBubble is allowed again.
    /// </summary>
    IEnumerator showMsgForSec(float sec)
    {
        yield return new WaitForSeconds(sec);
        chatBubbleReply.gameObject.SetActive(false);
        bubbleShown = false;
    }
    /// <summary>
    /// On first play, this reveals health and starts the delayed phone fade (ShowMobile), whose end
    /// shows the next tutorial line. Otherwise it only hides the button.
    /// </summary>
    public void FTPButtonClicked()
    {
        if(PlayerPreferences.pp.missionsTotal == 0)
        {
            FTPButton.SetActive(false);
            health.FirstTimePlayedShow();
            mobile.ShowMobile();
            HideBubble();
        }
        else
        {
            FTPButton.SetActive(false);
        }
    }
    /// <summary>
    /// Unlike HideBubble, this also clears bubbleShown and stops the pending timer.
    /// </summary>
    void HideBubbleImed()
    {
        chatBubbleReply.gameObject.SetActive(false);
        bubbleShown = false;
        if (bubbleTimer == null) return;
        StopCoroutine(bubbleTimer);
    }

    /// <summary>
    /// A fully visible panel (alpha 1) is hidden. Otherwise the panel is shown, the phone hides,
    /// the new-achievement flag and dot clear, and any bubble closes. The coroutines are started by
    /// their string names.
    /// </summary>
    public void OnAchievButtonClicked()
    {
        if (achievAnimRunning) return;
        if (achievements.alpha == 1)
        {
            achievAnimRunning = true;
            StartCoroutine("HideAchiev");
        }
        else
        {
            achievAnimRunning = true;
            mobile.HideMobile();
            StartCoroutine("ShowAchiev");
            PlayerPreferences.pp.newAchievFlag = false;
            EnableAchievDot(PlayerPreferences.pp.newAchievFlag);
            HideBubbleImed();
        }
    }

    /// <summary>
    /// The achievements button's first child is the new-achievement dot.
    /// </summary>
    private void EnableAchievDot(bool choice)
    {
        if (choice)
        {
            achievementsButtonImage.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            achievementsButtonImage.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Slides the panel up 100 units from below its resting position while fading it in and
    /// spinning the button to -144 degrees, over about half a second (deltaTime × 2). At curTime
    /// 0.5 the panel is 50 units below rest. After the loop the position and rotation are snapped,
    /// because curTime can pass 1 on the last frame.
    /// </summary>
    IEnumerator ShowAchiev()
    {
        RectTransform achievTrans = achievements.GetComponent<RectTransform>();

        Vector3 finalPos = achievTrans.anchoredPosition;
        Vector3 origPos = finalPos + Vector3.down * 100;

        achievTrans.anchoredPosition = origPos;
        achievements.blocksRaycasts = true;

        float curTime = 0;

        while (curTime < 1f)
        {
            curTime += Time.deltaTime * 2;
            achievTrans.anchoredPosition = origPos * (1f - curTime) + finalPos * curTime;
            achievButton.localRotation = Quaternion.Euler(new Vector3(0, 0, -curTime * 144));
            achievements.alpha = curTime;
            yield return null;
        }
        achievTrans.anchoredPosition = finalPos;
        achievButton.localRotation = Quaternion.Euler(Vector3.zero);
        achievAnimRunning = false;
    }
    /// <summary>
    /// Slides the panel down 100 units while fading it out and turning the button to +72 degrees,
    /// over about a third of a second. Clicks are blocked from the first frame. Afterwards the
    /// position returns to rest, so the next ShowAchiev starts from the right spot, and the phone
    /// reappears at once.
    /// </summary>
    IEnumerator HideAchiev()
    {
        RectTransform achievTrans = achievements.GetComponent<RectTransform>();

        Vector3 origPos = achievTrans.anchoredPosition;
        Vector3 finalPos = origPos + Vector3.down * 100;

        achievements.blocksRaycasts = false;
        float curTime = 0;

        while (curTime < 1f)
        {
            curTime += Time.deltaTime * 3;
            achievTrans.anchoredPosition = origPos * (1f - curTime) + finalPos * curTime;
            achievButton.localRotation = Quaternion.Euler(new Vector3(0, 0, curTime * 72));
            achievements.alpha = 1 - curTime;
            yield return null;
        }
        achievements.alpha = 0;
        achievTrans.anchoredPosition = origPos;
        achievButton.localRotation = Quaternion.Euler(Vector3.zero);
        mobile.ShowMobileImed();
        achievAnimRunning = false;
    }

    /// <summary>
    /// Delegates to the health widget. GainHealthImed instead sets health directly to maxLives.
    /// </summary>
    public void GainHealth()
    {
        health.GetAllHealth();
    }
    public void GainHealthImed()
    {
        health.SetHealth(PlayerPreferences.pp.maxLives);
    }

    /// <summary>
    /// Undoes the end-game layout from Start and returns to the normal menu without resetting
    /// progress.
    /// </summary>
    public void ContinueBreachingHandler()
    {
        achievementsButtonImage.gameObject.SetActive(true);
        health.ShowHealth();
        mobile.ShowMobileImed();
        FTPButton.SetActive(false);

        endButton1.SetActive(false);
        endButton2.SetActive(false);
        endText.alpha = 0;
        endText.blocksRaycasts = false;
    }
    /// <summary>
    /// Wipes saved progress and flags comeFromSplashScreen before loading the main menu.
    /// </summary>
    public void EndGameHandler()
    {
        PlayerPreferences.pp.ResetData();
        PlayerPreferences.pp.comeFromSplashScreen = true;
        SceneManager.LoadScene("Menu_Main");
    }
}
