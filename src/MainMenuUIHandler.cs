/*
 * Drives the main menu. It fades CanvasGroup panels in and out, routes the Escape key, tints the
 * menu with the theme colour, cycles the theme, sensitivity and language settings, loads the
 * weekly leaderboard, and prepares campaign or endless play before loading their scenes.
 * Persistent state lives in the PlayerPreferences.pp singleton, and most setting changes end with
 * SaveData. curPanelSelected names the open panel: ShowPanelT sets it and fades it in, and
 * HidePanel fades it out, clears it and restores the main buttons. coroutineRunning is true during
 * fades so that Escape is ignored mid-fade.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MainMenuUIHandler : MonoBehaviour {
	
	public CanvasGroup exitMenu;
	public CanvasGroup settingsMenu;
	public CanvasGroup resetMenu;
	public CanvasGroup buttonsCG;
	public CanvasGroup howToPlayCG;
	public CanvasGroup LeaderboardCG;
	public CanvasGroup StoreCG;
	public CanvasGroup CreditsCG;
	
	/// <summary>
	/// Null while only the main buttons show. ExitGame uses that null to choose between closing a
	/// panel and opening the exit prompt.
	/// </summary>
	public CanvasGroup curPanelSelected;
	
	public Settings settings;
	
	public LanguageChanger langChanger;
	
	public Image backButton;
	public Image soundImg;
	public Image tipImg;
	public Image lbCrown;
	
	public Text rankText;
	public Text versionText;
	
	public GameObject leaderboardItem;
	public LeaderboardItem curPlayerLeaderboard;
	
	/// <summary>
	/// Blocks clicks while the intro plays. It is turned off in Start when there is no intro, or by
	/// IntroAnim through HideClickBlock.
	/// </summary>
	public GameObject clickBlock;
	
	public GameObject exitHelp;
	public GameObject exitRate;
	
	/// <summary>
	/// Set while a fade coroutine runs. When two fades start together, as in ResetGame, they share
	/// this flag, so whichever finishes first clears it.
	/// </summary>
	private bool coroutineRunning;
	/// <summary>
	/// Stops ShowLeaderboard from sending a second request until the score and user callbacks
	/// finish or report nothing.
	/// </summary>
	private bool leaderboardDataLoading;
	
	private void Awake()
	{
		coroutineRunning = false;
		leaderboardDataLoading = false;
		// buttonsCG is not touched here, so the main buttons stay as the scene set them.
		HideMenus();
	}
	
	private void Start()
	{
		if (!PlayerPreferences.pp.comeFromSplashScreen)
		{
			clickBlock.SetActive(false);
		}
		else
		{
			StartAnimation();
		}
		GetRankText();
	
		AdHandler.ah.ShowBannerAd();
		UpdateColors();
		SetVersionText();
		
		// After three or more successful missions, the exit prompt shows the rate option instead
		// of the help option.
		if (PlayerPreferences.pp.missionsSuccessful>=3)
		{
			exitHelp.SetActive(false);
			exitRate.SetActive(true);
		}
		else
		{
			exitHelp.SetActive(true);
			exitRate.SetActive(false);
		}
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!coroutineRunning)
				ExitGame();
		}
	}
	
	private void StartAnimation()
	{
		// Child index 2 of this object must hold the IntroAnim.
		transform.GetChild(2).GetComponent<IntroAnim>().RunAnim();
	}
	
	public void HideClickBlock()
	{
		clickBlock.SetActive(false);
	}
	
	/// <summary>
	/// From the reset prompt it goes back to settings, from any other open panel it closes that
	/// panel, and with nothing open it opens the exit prompt (index 5). The reset check needs alpha
	/// to be exactly 1, which holds only after that prompt's fade-in has ended.
	/// </summary>
	public void ExitGame()
	{
		if (resetMenu.alpha==1)
		{
			StartCoroutine(ShowPanelG(settingsMenu));
			StartCoroutine(HidePanelG(resetMenu));
		}
		else
		{
			if ((curPanelSelected!=null))
			{
				HidePanelT();
			}
			else
			{
				AudioHandler.ah.PlaySound(E_SoundType.Back);
				ShowPanelT(5);
			}
		}
	}
	
	private void GetRankText()
	{
		rankText.text = PlayerPreferences.pp.GetRank(PlayerPreferences.pp.rank);
	}
	
	private void HideMenus()
	{
		exitMenu.alpha = 0;
		exitMenu.blocksRaycasts = false;
		settingsMenu.alpha = 0;
		settingsMenu.blocksRaycasts = false;
		howToPlayCG.alpha = 0;
		howToPlayCG.blocksRaycasts = false;
		LeaderboardCG.alpha = 0;
		LeaderboardCG.blocksRaycasts = false;
		StoreCG.alpha = 0;
		StoreCG.blocksRaycasts = false;
		CreditsCG.alpha = 0;
		CreditsCG.blocksRaycasts = false;
		resetMenu.alpha = 0;
		resetMenu.blocksRaycasts = false;
	}
	
	public void UpdateColors()
	{
		// The GetChild indices in this method must match the order of children in the scene. The
		// background sprite is reloaded from the current theme's texture path.
		transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath+"Menu/BG");
	
		exitMenu.transform.GetChild(2).GetChild(0).GetComponent<Text>().color = PlayerPreferences.pp.themeColor;
		buttonsCG.transform.GetChild(2).GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		if (PlayerPreferences.pp.soundOn)
		{
			soundImg.sprite = Resources.Load<Sprite>("Themes/Shared/UI/soundon");
		}
		else
		{
			soundImg.sprite = Resources.Load<Sprite>("Themes/Shared/UI/soundoff");
		}
		soundImg.color = PlayerPreferences.pp.themeColor;
		tipImg.color = PlayerPreferences.pp.themeColor;
		backButton.color = PlayerPreferences.pp.themeColor;
		exitMenu.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		settingsMenu.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		StoreCG.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		howToPlayCG.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		CreditsCG.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		lbCrown.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		resetMenu.transform.GetChild(2).GetChild(0).GetComponent<Text>().color = PlayerPreferences.pp.themeColor;
		settingsMenu.transform.GetChild(4).GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		settingsMenu.transform.GetChild(4).GetChild(1).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		settingsMenu.transform.GetChild(5).GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		settingsMenu.transform.GetChild(5).GetChild(1).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		settingsMenu.transform.GetChild(6).GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		settingsMenu.transform.GetChild(6).GetChild(1).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		resetMenu.transform.GetChild(3).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
	}
	
	private void ReturnToDefaultMenu()
	{
		buttonsCG.alpha = 1;
		buttonsCG.blocksRaycasts = true;
	}
	
	private void HideButtons()
	{
		buttonsCG.alpha = 0;
		buttonsCG.blocksRaycasts = false;
	}
	
	public void TestWinGame()
	{
		// Writes fixed mission counts and a successful HVT result into the preferences without
		// calling SaveData.
		PlayerPreferences.pp.missionsTotal = 15;
		PlayerPreferences.pp.successfulTotal[6] = 9;
		PlayerPreferences.pp.lastMissionType = E_MissionType.HVT;
		PlayerPreferences.pp.lastMissionSucceeded = true;
	}
	
	/// <summary>
	/// Indices map to panels as follows: 0 settings, 1 how to play, 2 leaderboard, 3 store, 4
	/// credits, 5 exit prompt. Any other value does nothing. Index 5 plays no button sound, and
	/// ExitGame plays the back sound itself before passing 5.
	/// </summary>
	public void ShowPanelT(int index)
	{
		switch (index)
		{
			case 0:
				if (index!=5)
					AudioHandler.ah.PlaySound(E_SoundType.Button);
				curPanelSelected = settingsMenu;
				StartCoroutine(ShowPanel());
			break;
			case 1:
				AudioHandler.ah.PlaySound(E_SoundType.Button);
				curPanelSelected = howToPlayCG;
				StartCoroutine(ShowPanel());
			break;
			case 2:
				AudioHandler.ah.PlaySound(E_SoundType.Button);
				// The score request starts before the panel fades in, and the rows fill in when
				// the callbacks return.
				ShowLeaderboard();
				curPanelSelected = LeaderboardCG;
				StartCoroutine(ShowPanel());
			break;
			case 3:
				AudioHandler.ah.PlaySound(E_SoundType.Button);
				curPanelSelected = StoreCG;
				StartCoroutine (ShowPanel());
			break;
			case 4:
				AudioHandler.ah.PlaySound(E_SoundType.Button);
				curPanelSelected = CreditsCG;
				StartCoroutine(ShowPanel());
			break;
			case 5:
				curPanelSelected = exitMenu;
				StartCoroutine(ShowPanel());
			break;
			default:
			break;
		}
	}
	
	public void HidePanelT()
	{
		AudioHandler.ah.PlaySound(E_SoundType.Back);
		StartCoroutine(HidePanel());
	}
	
	public void CampaignSelected()
	{
		AudioHandler.ah.PlaySound(E_SoundType.Button);
		PlayerPreferences.pp.endlessMode = false;
		// Base regeneration time is 240 s per life, reduced below by 15 s per level of
		// RegenerationSpeed.
		PlayerPreferences.pp.regenTimeLimit = 4*60f;
	 	
		// Owning theme 5 grants one extra life on top of the base 3 plus the AddShield level.
		if (PlayerPreferences.pp.themes[5])
		{
			PlayerPreferences.pp.maxLives = 4+PlayerPreferences.pp.upgrades[(int)E_UpgradeType.AddShield];
		}
		else
		{
			PlayerPreferences.pp.maxLives = 3+PlayerPreferences.pp.upgrades[(int)E_UpgradeType.AddShield];
		}
	
		// Offline regeneration runs only when a real login time is stored. A default DateTime
		// (year 1) fails this check.
		System.DateTime timeLogged = PlayerPreferences.pp.lastTimeLogged;
		if (timeLogged.Year>2016)
		{
			System.DateTime timeNow = System.DateTime.Now;
			System.TimeSpan timeUsed = timeNow-timeLogged;
			double seconds = timeUsed.TotalSeconds;
			Debug.Log ("Diff in seconds: "+seconds);
			// This runs before the upgrade reduction below, so offline lives are counted at the
			// base 240 s interval. For example, 3000 s offline gives floor(3000/240) = 12 lives,
			// then capped at maxLives.
			AddHealthBasedOnTimeLoggedOff(seconds);
		}
		Debug.Log ("MaxLives: "+PlayerPreferences.pp.maxLives);
		// For example, RegenerationSpeed level 2 gives 240 - 30 = 210 s.
		PlayerPreferences.pp.regenTimeLimit -= 15*PlayerPreferences.pp.upgrades[(int)E_UpgradeType.RegenerationSpeed];
		// A player with no missions yet, or no lives left, has their data reset and starts the
		// Chat scene from conversation 0. Otherwise the campaign menu loads.
		if (PlayerPreferences.pp.missionsTotal==0 || PlayerPreferences.pp.lives<=0)
		{
			PlayerPreferences.pp.ResetData();
			PlayerPreferences.pp.conversationNumber = 0;
			SceneManager.LoadScene("Chat");
		}
		else
		{
			SceneManager.LoadScene("Menu_Campaign");
		}
	}
	
	/// <summary>
	/// Adds one life for each full regenTimeLimit elapsed and clamps the total to maxLives. A time
	/// at or below one interval adds nothing. For example, 600 s with a 240 s limit gives
	/// floor(2.5) = 2 lives.
	/// </summary>
	public void AddHealthBasedOnTimeLoggedOff(double seconds)
	{
		if (seconds>PlayerPreferences.pp.regenTimeLimit)
		{
			int lifeToAdd = (int)Mathf.Floor((float)seconds/PlayerPreferences.pp.regenTimeLimit);
			Debug.Log ("Adding "+lifeToAdd+"health");
			PlayerPreferences.pp.lives+=lifeToAdd;
			if (PlayerPreferences.pp.lives>PlayerPreferences.pp.maxLives)
			{
				PlayerPreferences.pp.lives = PlayerPreferences.pp.maxLives;
			}
		}
	}
	
	public void InfiniteModeSelected()
	{
		AudioHandler.ah.PlaySound(E_SoundType.Mobile);
		PlayerPreferences.pp.endlessMode = true;
		PlayerPreferences.pp.isEndlessFirstAttempt = true;
		SceneManager.LoadScene("Minigame");
	}
	
	public void ExitGameYes()
	{
		PlayerPreferences.pp.SaveData();
		Application.Quit();
	}
	
	public void ExitGameNo()
	{
		HidePanelT();
	}
	
	/// <summary>
	/// Fades the given group in at 3 per second (about 0.33 s) without touching curPanelSelected.
	/// ExitGame, ResetGame and ResetYesNo use it to swap between settings and the reset prompt.
	/// Raycasts are enabled only at the end, so a half-faded panel takes no clicks.
	/// </summary>
	private IEnumerator ShowPanelG(CanvasGroup obj)
	{
		coroutineRunning = true;
		HideButtons();
	
		float time = 0;
		while (time<1)
		{
			time += Time.deltaTime*3;
			obj.alpha = time;
			yield return null;
		}
		obj.alpha = 1;
		obj.blocksRaycasts = true;
		coroutineRunning = false;
	}
	
	/// <summary>
	/// Fades out at 4 per second (about 0.25 s) and stops taking raycasts only when the fade ends.
	/// </summary>
	private IEnumerator HidePanelG(CanvasGroup obj)
	{
		coroutineRunning = true;
		float time = 0;
		while (time<1)
		{
			time += Time.deltaTime*4;
			obj.alpha = (1-time);
			yield return null;
		}
		obj.alpha = 0;
		obj.blocksRaycasts = false;
		coroutineRunning = false;
	}
	
	private IEnumerator ShowPanel()
	{
		coroutineRunning = true;
		HideButtons();
	
		float time = 0;
		while (time<1)
		{
			time += Time.deltaTime*3;
			curPanelSelected.alpha = time;
			yield return null;
		}
		curPanelSelected.alpha = 1;
		curPanelSelected.blocksRaycasts = true;
		coroutineRunning = false;
	}
	
	/// <summary>
	/// curPanelSelected must be non-null when this starts. At the end it is cleared and the main
	/// buttons are restored.
	/// </summary>
	private IEnumerator HidePanel()
	{
		coroutineRunning = true;
		float time = 0;
		while (time<1)
		{
			time += Time.deltaTime*4;
			curPanelSelected.alpha = (1-time);
			yield return null;
		}
		curPanelSelected.alpha = 0;
		curPanelSelected.blocksRaycasts = false;
		curPanelSelected = null;
		ReturnToDefaultMenu();
		coroutineRunning = false;
	}
	
	/// <summary>
	/// Shows settings at once without setting curPanelSelected.
	/// </summary>
	public void ResetDataMenuShow()
	{
		HideButtons();
		settingsMenu.alpha = 1;
		settingsMenu.blocksRaycasts = true;
	}
	
	public void ResetData()
	{
		PlayerPreferences.pp.ResetData();
		// HidePanelT fades out whatever panel curPanelSelected holds.
		HidePanelT();
	}
	
	/// <summary>
	/// Each toggle saves straight away, then updates the audio and the settings button.
	/// </summary>
	public void SoundSwitch()
	{
		if (PlayerPreferences.pp.soundOn)
		{
			PlayerPreferences.pp.soundOn = false;
			PlayerPreferences.pp.SaveData();
			AudioHandler.ah.EnableSound(false);
		}
		else
		{
			PlayerPreferences.pp.soundOn = true;
			PlayerPreferences.pp.SaveData();
			AudioHandler.ah.EnableSound(true);
		}
		settings.UpdateSoundButton();
	}
	
	
	public void TipSwitch()
	{
		if (PlayerPreferences.pp.dontShowWarning)
		{
			PlayerPreferences.pp.dontShowWarning = false;
			PlayerPreferences.pp.SaveData();
		}
		else
		{
			PlayerPreferences.pp.dontShowWarning = true;
			PlayerPreferences.pp.SaveData();
		}
		settings.SetTipText();
	}
	
	public void RateUsClicked()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=APP_PACKAGE_ID");
	}
	
	public void MailClicked()
    {
        string email = "contact@sample-mail.example";
        string subject = MyEscapeURL("GameReview");
        string body = MyEscapeURL("My Body\r\nFull of non-escaped chars");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }
	
	string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	
	
	public void FacebookClicked()
	{
		Application.OpenURL("https://www.facebook.com/sample.page/");
	}
	
	public void InstagramClicked()
	{
		Application.OpenURL("https://www.instagram.com/sample.page/");
	}
	
	public void TwitterClicked()
	{
		Application.OpenURL("https://twitter.com/samplepage");
	}
	
	public void YoutubeClicked()
	{
		Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID");
	}
	
	
	public void ViewAchievements()
	{
		AudioHandler.ah.PlaySound(E_SoundType.Button);
		Social.ShowAchievementsUI();
	}
	
	public void ViewLeaderboard()
	{
		AudioHandler.ah.PlaySound(E_SoundType.Button);
		Social.ShowLeaderboardUI();
	}
	
	/// <summary>
	/// Fills the player's own row with rank 0, a fixed name, and maxDataCollected as the score.
	/// </summary>
	public void LoadLeaderboardCurPlayer()
	{
		curPlayerLeaderboard.SetItem(0,"Name",PlayerPreferences.pp.maxDataCollected);
	}
	
	
	/// <summary>
	/// Asks for the top 20 weekly public scores. If any come back, their user IDs go to LoadUsers
	/// in score order, and LoadUsers clears the loading flag. If none come back, the flag is
	/// cleared here and the existing rows stay.
	/// </summary>
	public void ShowLeaderboard()
	{
		if (leaderboardDataLoading)
			return;
		
		leaderboardDataLoading = true;
		Debug.Log ("Loading scores:");
		List<string> userIDs = new List<string>();
		PlayGamesPlatform.Instance.LoadScores("LEADERBOARD_ID",LeaderboardStart.TopScores,20,LeaderboardCollection.Public,LeaderboardTimeSpan.Weekly,(LeaderboardScoreData data)=>{
			if (data.Scores.Length>0)
			{
				Debug.Log ("Got "+data.Scores.Length+" scores");
				string msg = "Leaderboard:\n";
				foreach (IScore score in data.Scores)
				{
					userIDs.Add(score.userID);
					msg+=score.value+"\n";
				}
				Debug.Log (msg);
				LoadUsers(userIDs.ToArray(),data.Scores);
			}
			else
			{
				leaderboardDataLoading = false;
				Debug.Log ("No scores loaded");
			}
		});
		
		
	}
	
	/// <summary>
	/// Old rows are destroyed before the profiles are requested, so the list stays empty until the
	/// callback arrives. Users are paired with scores by index, so profiles must come back in the
	/// same order as the IDs.
	/// </summary>
	private void LoadUsers(string[] userIDs,IScore[] scores)
	{
		Transform lbParent = LeaderboardCG.transform.GetChild(3).GetChild(0).transform;
		for (int i=lbParent.childCount-1;i>=0;i--)
		{
			Destroy (lbParent.GetChild(i).gameObject);
		}	

		Debug.Log ("Loading users:");
		Social.LoadUsers(userIDs, (IUserProfile[] users)=>{
			if (users.Length>0)
			{
				Debug.Log ("Got "+users.Length+" users");
				string msg = "User:\n";
				int j=0;
				foreach (IUserProfile user in users)
				{
					string userName = user.userName;
					int rank = scores[j].rank;
					long score = scores[j].value;
					msg+=userName+"\n";
					GameObject item = Instantiate(leaderboardItem,new Vector3(0,0,0),Quaternion.identity);
					// Setting transform.parent keeps the world scale, so the local scale is reset
					// to one afterwards.
					item.transform.parent = lbParent;
					item.transform.localScale = Vector3.one;
					item.GetComponent<LeaderboardItem>().SetItem(rank,userName,score);
					j++;
				}
				Debug.Log (msg);
				leaderboardDataLoading = false;
			}
			else
			{
				leaderboardDataLoading = false;
				Debug.Log ("No users loaded");
			}
		});
	}
	
	public void ChangeThemeButton(bool dir)
	{
		int nextTheme = PickNextTheme(dir);
		Debug.Log ("NextTheme: "+nextTheme);
		PlayerPreferences.pp.ChangeTheme((E_Theme)nextTheme);
		UpdateColors();
		settings.SetThemeText();
		PlayerPreferences.pp.SaveData();
	}
	
	/// <summary>
	/// Steps from the current theme in the chosen direction through 0 to 3, wrapping at the ends,
	/// and returns the first bought theme. If it comes back round to the current theme, it keeps
	/// it. For example, at 1 going forward with only 0 and 1 bought, it tries 2, then 3, then wraps
	/// to 0 and returns 0.
	/// </summary>
	private int PickNextTheme(bool dir)
	{
		int tempTheme = (int)PlayerPreferences.pp.theme;
		int curTheme = tempTheme;
		int minTheme = 0;
		int maxTheme = 3;
		int mod=1;
		if (!dir)
			mod = -1;
		else
			mod = 1;
		
		for (int i=0;i<10;i++)
		{
			tempTheme+=mod;
			if (tempTheme<minTheme)
			{
				tempTheme = maxTheme;
			}
			if (tempTheme>maxTheme)
			{
				tempTheme = minTheme;
			}
			if (IsThemeBought(tempTheme))
			{
				curTheme = tempTheme;
				break;
			}
			else
			if (curTheme==tempTheme)
				break;
		}
		return curTheme;
	}
	
	/// <summary>
	/// Only indices 0 to 3 are looked up; any other index counts as not bought.
	/// </summary>
	private bool IsThemeBought(int curTheme)
	{
		switch (curTheme)
		{
			case 0: return PlayerPreferences.pp.themes[0];
			case 1: return PlayerPreferences.pp.themes[1];
			case 2: return PlayerPreferences.pp.themes[2];
			case 3: return PlayerPreferences.pp.themes[3];
			default: return false;
		}
	}
	
	public void ShowOnlineCampaignLeaderboard()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID");
	}
	
	/// <summary>
	/// Here true lowers the value, unlike the language cycle. Values wrap within 1 to 3: true at 1
	/// gives 3, and false at 3 gives 1.
	/// </summary>
	public void ChangeSensitivityButton(bool dir)
	{
		int curSensitivity = PlayerPreferences.pp.joystickSensitivity;
		int minSensitivity = 1;
		int maxSensitivity = 3;
		
		if (dir)
		{
			curSensitivity--;
			if (curSensitivity<minSensitivity)
			{
				curSensitivity = maxSensitivity;
			}
		}
		else
		{
			curSensitivity++;
			if (curSensitivity>maxSensitivity)
			{
				curSensitivity = minSensitivity;
			}
		}
		PlayerPreferences.pp.joystickSensitivity = curSensitivity;
		settings.SetSensitivityText();
		PlayerPreferences.pp.SaveData();
	}
	
	/// <summary>
	/// IDs wrap within 0 to 4. LanguageManager gets the new ID before the settings label and screen
	/// texts refresh, so they read the new language.
	/// </summary>
	public void ChangeLanguageButton(bool dir)
	{
		int curLanguageVal = PlayerPreferences.pp.curLanguageID;
		int minLanguageVal = 0;
		int maxLanguageVal = 4;
		
		if (!dir)
		{
			curLanguageVal--;
			if (curLanguageVal<minLanguageVal)
			{
				curLanguageVal = maxLanguageVal;
			}
		}
		else
		{
			curLanguageVal++;
			if (curLanguageVal>maxLanguageVal)
			{
				curLanguageVal = minLanguageVal;
			}
		}
		PlayerPreferences.pp.curLanguageID = curLanguageVal;
		LanguageManager.Instance.SetLanguage(PlayerPreferences.pp.curLanguageID);
		settings.SetLanguageText();
		langChanger.ChangeLanguageOnTexts();
		PlayerPreferences.pp.SaveData();
	}
	
	public void ResetGame()
	{
		StartCoroutine(ShowPanelG(resetMenu));
		StartCoroutine(HidePanelG(settingsMenu));
	}
	
	/// <summary>
	/// Confirming resets the data, hides the reset prompt at once, and replays the intro with the
	/// click blocker on, as on a fresh start. Declining fades back to settings.
	/// </summary>
	public void ResetYesNo(bool res)
	{
		if (res)
		{
			PlayerPreferences.pp.ResetData();
			resetMenu.alpha = 0;
			resetMenu.blocksRaycasts = false;
			curPanelSelected = null;
			ReturnToDefaultMenu();
			clickBlock.SetActive(true);
			StartAnimation();
		}
		else
		{
			StartCoroutine(ShowPanelG(settingsMenu));
			StartCoroutine(HidePanelG(resetMenu));
		}
	}
	
	public void SetVersionText()
	{
		// store[0] chooses the premium version label.
		if (PlayerPreferences.pp.store[0])
		{
			versionText.text = LanguageManager.Instance.GetText("MM_VERSION_PREMIUM");
		}
		else
		{
			versionText.text = LanguageManager.Instance.GetText("MM_VERSION");
		}
	}
	
	/// <summary>
	/// Does the same as InfiniteModeSelected, but plays no sound.
	/// </summary>
	public void TestEndlessMode()
	{
		PlayerPreferences.pp.endlessMode = true;
		PlayerPreferences.pp.isEndlessFirstAttempt = true;
		SceneManager.LoadScene("Minigame");
	}
	
}
