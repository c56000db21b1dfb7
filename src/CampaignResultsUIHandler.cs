/*
 * Runs the results screen shown after a campaign mission. Start reads the saved player state and
 * shows either the game-over animation, when no lives remain, or the mission's data amount with
 * the score and category counts as they stood before the mission. Each tap on the result button
 * goes through OnResultClick, whose click counter moves from the upload animation (AddData) to a
 * chat reply and then to loading the next scene. When the next rank milestone is reached, AddData
 * saves the raised rank and chains ShowNewRank, which starts the rank text, rank image and
 * scan-circle coroutines. The animRunning flag blocks the scene change until these animations have
 * run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System;

public class CampaignResultsUIHandler : MonoBehaviour
{

	/// <summary>
	/// Set to this instance in Awake so other scripts can reach the handler; if several instances
	/// exist, the one whose Awake ran last is stored.
	/// </summary>
	public static CampaignResultsUIHandler cr;
	public Image bgImage;
	public Image fillCircle;
	public Text dataAmmount;
	public ScoreHandler score;
	public HealthHandler health;
	public Button button;
	public Image chatBubble;
	public Image chatBubbleReply;
	public GameObject adBubble;
	public ResultItems resItems;
	public Text staticText;
	public GameObject gameOver;
	public GameObject circleHolder;
	public RectTransform slider;
	public CanvasGroup rankup;
	public Image chatBubble1;
	public Image chatBubble2;
	public Image skullImg;
	public GameObject rootKitUI;

	/// <summary>
	/// True from the first click until the upload animation, and the rank-up slide if there is one,
	/// finish; the default click branch loads a scene only while this is false.
	/// </summary>
	private bool animRunning;
	private bool wikaleaksUploadRunning;
	
	/// <summary>
	/// Chooses the click step: 0 plays the upload, 1 shows the reply bubble, and 2 or more leaves
	/// the scene. Start sets it to 1 after a failed mission, so the upload step is skipped.
	/// </summary>
	private int numOfClicks;

	void Awake() {
		cr = this;
		// Everything that Start may reveal starts hidden here, before Start decides between game
		// over and results.
		gameOver.SetActive(false);
		wikaleaksUploadRunning = false;
		rankup.alpha = 0f;
		chatBubble1.gameObject.SetActive(false);
		chatBubble2.gameObject.SetActive(false);
	}

	void Start() {
		AdHandler.ah.ShowBannerAd();
		AdHandler.ah.LoadRewardedVid();
		IsInTutorialMode();
		AudioHandler.ah.UpdateSounds();
		UpdateColors();
		
		// No lives left: only the game-over screen is set up, and SetText and SetValues are
		// skipped.
		if(PlayerPreferences.pp.lives <= 0) {
			GameOverScreen();
		} else {
			if(!PlayerPreferences.pp.lastMissionSucceeded) {
				health.SetHealth(PlayerPreferences.pp.lives);
				health.LooseHealth();
				numOfClicks = 1;
				// A failed mission transfers nothing, so the amount shows 0 and the circle is
				// empty.
				dataAmmount.text = "0";
				staticText.text = LanguageManager.Instance.GetText("CR_UNSUCCESSFUL");
				fillCircle.fillAmount = 0;
			} else {
				health.SetHealth(PlayerPreferences.pp.lives);
				numOfClicks = 0;
				// AddData later reads this text back with int.Parse, so it must stay a plain
				// integer.
				dataAmmount.text = CampaignData.GetData(PlayerPreferences.pp.lastMissionType) + "";
				staticText.text = LanguageManager.Instance.GetText("CR_SUCCESSFUL1");
				fillCircle.fillAmount = 1;
			}
			SetText();
			SetValues();
		}
		// Percentage of the data multiplier upgrade. For example, upgr 2 of maxUp 5 gives 2/5 =
		// 0.4, times 100 = 40, shown as "40%". The float cast keeps the division from truncating
		// to 0.
		if(PlayerPreferences.pp.upgrades[(int)E_UpgradeType.DataMultiplier] > 0 && PlayerPreferences.pp.lastMissionSucceeded) {
			int maxUp = CampaignData.maxUpgrades[(int)E_UpgradeType.DataMultiplier];
			int upgr = PlayerPreferences.pp.upgrades[(int)E_UpgradeType.DataMultiplier];
			rootKitUI.transform.GetChild(0).GetComponent<Text>().text = Mathf.Round(((float)upgr / maxUp) * 100f) + "%";
		} else {
			rootKitUI.SetActive(false);
		}
	}

	private void GameOverScreen() {
		health.SetHealth(PlayerPreferences.pp.lives);
		health.LooseHealth();
		transform.GetChild(3).gameObject.SetActive(false);
		gameOver.SetActive(true);
		gameOver.GetComponent<GameOverAnim>().PlayAnim();
	}

	private void IsInTutorialMode() {

		// Until the first mission succeeds, the generated mission list is replaced by one SMS
		// mission at Tutorial difficulty and saved.
		if(PlayerPreferences.pp.missionsSuccessful == 0) {
			// Overwrite data if in TutorialMode
			int[] gmd = new int [] { (int)E_MissionDifficulty.Tutorial };    
			int[] gmt = new int [] { (int)E_MissionType.SMS };  
			PlayerPreferences.pp.generatedMissionDifficulties = gmd;
			PlayerPreferences.pp.generatedMissionTypes = gmt;
			PlayerPreferences.pp.SaveData();
		}
	}

	/// <summary>
	/// Public, so the theme tint and theme-dependent sprites can be reapplied; sprites load from
	/// the theme's texturesPath.
	/// </summary>
	public void UpdateColors() {
		fillCircle.color = PlayerPreferences.pp.themeColor;
		score.ChangeColor();
		resItems.ChangeColor();
		
		chatBubble1.sprite = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath + "Menu/textbox");
		chatBubble2.sprite = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath + "Menu/textboxreply");
		bgImage.sprite = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath + "Menu/BG");
		skullImg.color = PlayerPreferences.pp.themeColor;

		// Number Circles
		for(int i = 0; i < circleHolder.transform.childCount; i++) {
			// The number circles use the theme colour after a success and a fixed grey after a
			// failure.
			if(PlayerPreferences.pp.lastMissionSucceeded)
				circleHolder.transform.GetChild(i).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
			else
				circleHolder.transform.GetChild(i).GetComponent<Image>().color = new Color(0.59f, 0.59f, 0.59f);
		}	
		rankup.transform.GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		rankup.transform.GetChild(1).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;

		rootKitUI.transform.GetChild(0).GetComponent<Text>().color = PlayerPreferences.pp.themeColor;
		rootKitUI.transform.GetChild(1).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
	}

	/// <summary>
	/// Shows the pre-mission state. After a success, dataCollected already includes this mission,
	/// so the mission's data is subtracted: with 1500 collected and a mission worth 300, the score
	/// starts at 1200. AddData then counts it back up. Categories are reduced by categoriesDiff in
	/// the same way.
	/// </summary>
	private void SetValues() {
		if(!PlayerPreferences.pp.lastMissionSucceeded) {
			score.SetData(PlayerPreferences.pp.dataCollected);
			resItems.SetText(PlayerPreferences.pp.categoriesDownloaded);
		} else {
			score.SetData(PlayerPreferences.pp.dataCollected - CampaignData.GetData(PlayerPreferences.pp.lastMissionType));
			int[] res = SubArr(PlayerPreferences.pp.categoriesDownloaded, PlayerPreferences.pp.categoriesDiff);
			resItems.SetText(res);
		}
		
	}

	private void SetText() {
		string message = LanguageManager.Instance.GetMessageText();
		chatBubble1.gameObject.transform.GetChild(0).GetComponent<Text>().text = message;
	}

	/// <summary>
	/// Only stores the reply text in chatBubble2. A later ShowChatBubbleReply call with no argument
	/// displays it, while calls that pass text overwrite it.
	/// </summary>
	private void SetResponse() {
		if(PlayerPreferences.pp.successfulTotal[0] == CampaignData.GetUnlockRange()) {
			chatBubble2.gameObject.transform.GetChild(0).GetComponent<Text>().text = LanguageManager.Instance.GetText("CR_UPGRADE1");
		} else {
			chatBubble2.gameObject.transform.GetChild(0).GetComponent<Text>().text = LanguageManager.Instance.GetText("CR_UPGRADE2");
		}
	}


	public void OnResultClick() {
		switch(numOfClicks) {
			// Reached only after a successful mission, because a failed one starts the counter at
			// 1.
			case 0:
				AudioHandler.ah.PlaySound(E_SoundType.Upload);
				animRunning = true;
				StartCoroutine(AddData()); 
				break;
			case 1:
				AudioHandler.ah.PlaySound(E_SoundType.Bubble);
				SetResponse();
				if(!PlayerPreferences.pp.lastMissionSucceeded) {
					// Only on the very first mission is a loss forgiven: the health animation is
					// stopped and the lost health is given back.
					if(PlayerPreferences.pp.missionsTotal == 1) {
						// First mission lost
						ShowChatBubbleReply(LanguageManager.Instance.GetText("CR_FTP_LOST"));
						health.StopRunningCoroutine();
						health.GainHealth();
					} else if(PlayerPreferences.pp.themes[(int)E_Theme.Orange]) {
						ShowChatBubbleReply(GetLooseLine());
					} else {
						ShowChatBubbleReply(LanguageManager.Instance.GetText("CR_LOST"));
					}
				} else if(PlayerPreferences.pp.upgradeType != E_Upgrade.None) {
					// Upgrade possible: the reply SetResponse chose
					ShowChatBubbleReply();
				} else {
					ShowChatBubble();
				}
				break;	
			// While an animation runs the click does nothing, but the counter still increases, so
			// the next click checks again.
			default:
				if(!animRunning) {
					// Disabling the button stops a second click from starting another scene load.
					button.enabled = false;
					// End mission, continue to next mission
					
					if(PlayerPreferences.pp.upgradeType != E_Upgrade.None) {
						SceneManager.LoadScene("Menu_Upgrade");
					} else if(PlayerPreferences.pp.runConversation) {
						SceneManager.LoadScene("Chat");
					} else {
						SceneManager.LoadScene("Menu_Campaign");
					}
				}
				break;
		}

		numOfClicks++;
	}

	private void LoadNextScene() {
		button.enabled = false;
		if(PlayerPreferences.pp.upgradeType != E_Upgrade.None) {
			SceneManager.LoadScene("Menu_Upgrade");
		} else if(PlayerPreferences.pp.runConversation) {
			SceneManager.LoadScene("Chat");
		} else {
			SceneManager.LoadScene("Menu_Campaign");
		}
	}

	private string GetLooseLine() {
		// The integer Range excludes its upper bound, so x is 0 to 4 and each of the five lines is
		// equally likely.
		int x = UnityEngine.Random.Range(0, 5);
		switch(x) {
			case 0:
				return LanguageManager.Instance.GetText("CR_LOOSE_LINE1");
			case 1:
				return LanguageManager.Instance.GetText("CR_LOOSE_LINE2"); 
			case 2:
				return LanguageManager.Instance.GetText("CR_LOOSE_LINE3"); 
			case 3:
				return LanguageManager.Instance.GetText("CR_LOOSE_LINE4");
			default:
				return LanguageManager.Instance.GetText("CR_LOOSE_LINE5"); 
		}
	}

	/// <summary>
	/// Hides the reply bubble and shows this one. Empty text keeps the current text. Height is the
	/// larger of 120 and the text's preferred height plus 40: a height of 100 gives 140, and 60
	/// gives 120.
	/// </summary>
	public void ShowChatBubble(string text = "") {
		chatBubble2.gameObject.SetActive(false);
		if(!text.Equals(string.Empty))
			chatBubble1.gameObject.transform.GetChild(0).GetComponent<Text>().text = text;

		float textSize =  chatBubble1.transform.GetChild(0).GetComponent<Text>().preferredHeight;
		Vector2 cbs = chatBubble1.GetComponent<RectTransform>().sizeDelta;
		float newY = 120f;
		if(textSize + 40f > newY) {
			newY = textSize + 40f;
		}
		chatBubble1.GetComponent<RectTransform>().sizeDelta = new Vector2(cbs.x, newY);
		
		chatBubble1.gameObject.SetActive(true);
	}

	/// <summary>
	/// Mirror of ShowChatBubble for the reply bubble: it hides chatBubble1, and an empty argument
	/// keeps the text SetResponse chose.
	/// </summary>
	public void ShowChatBubbleReply(string text = "") {
		chatBubble1.gameObject.SetActive(false);

		if(!text.Equals(string.Empty))
			chatBubble2.gameObject.transform.GetChild(0).GetComponent<Text>().text = text;

		float textSize =  chatBubble2.transform.GetChild(0).GetComponent<Text>().preferredHeight;
		Vector2 cbs = chatBubble2.GetComponent<RectTransform>().sizeDelta;
		float newY = 120f;
		if(textSize + 40f > newY) {
			newY = textSize + 40f;
		}
		chatBubble2.GetComponent<RectTransform>().sizeDelta = new Vector2(cbs.x, newY);

		chatBubble2.gameObject.SetActive(true);
	}

	public void AdNotReadyBubble() {
		ShowChatBubbleReply(LanguageManager.Instance.GetText("CR_LOW_SIGNAL"));
	}

	private IEnumerator AddData() {
		// categoriesDiff holds what this mission added per category. It is subtracted from the
		// saved totals to get the starting counts.
		int[] categoriesDownloaded = PlayerPreferences.pp.categoriesDiff;
		int[] res = new int[6];

		int[] categoriesBeginingRes = SubArr(PlayerPreferences.pp.categoriesDownloaded, categoriesDownloaded);
		// Both milestones are read with the rank from before IsRankUp can raise it.
		// rankMilestones[rank - 1] is the threshold of the current rank.
		float prevRank = CampaignData.rankMilestones[PlayerPreferences.pp.rank - 1];
		float sliderSizeBegining = slider.sizeDelta.x;
		// Target bar width is the share of the way between the current and next milestone, times
		// 470. For example, with milestones 1000 and 2000 and 1500 collected, the width is 0.5 *
		// 470 = 235. On a rank-up the share passes 1, and the loop caps the width at 470.
		float sliderSizeEnd = ((PlayerPreferences.pp.dataCollected - prevRank) / (CampaignData.rankMilestones[PlayerPreferences.pp.rank] - prevRank)) * 470f;
		if(PlayerPreferences.pp.rank >= 10) {
			sliderSizeEnd = 470f;
		}

		// IsRankUp raises and saves the rank as a side effect, so it has to run after the slider
		// widths are worked out from the old rank.
		bool isRankUp = IsRankUp();
		bool runSound = true;

		float dataAm = int.Parse(dataAmmount.text);
		int beginingData = score.GetData();
		float curTime = 0;
		// curTime grows by 0.4 per second, so the transfer takes about 2.5 seconds.
		while(curTime < 1) {
			curTime +=  Time.deltaTime * 2f / 5f;

			fillCircle.fillAmount = 1 - curTime;

			// The final frame can push curTime past 1, so the value is clamped to stay
			// non-negative.
			int curVal = (int)(dataAm * (1 - curTime));
			if(curVal < 0) {
				curVal = 0;
			}
			dataAmmount.text = "" + curVal;

			// The score rises by the same amount the circle's number falls, and reaches the start
			// value plus dataAm at the end.
			score.SetData(beginingData + (int)dataAm - curVal);
			Vector2 lvlBarSize = new Vector2(sliderSizeBegining * (1 - curTime) + sliderSizeEnd * curTime, 30);
			if(lvlBarSize.x > 470f) {
				lvlBarSize = new Vector2(470f, 30f);
			}
			slider.sizeDelta = lvlBarSize;

			for (int i = 0; i < 6; i++) {
				// The truncated interpolation can end short of the totals, so the exact saved
				// totals are set after the loop.
				res[i] = categoriesBeginingRes[i] + (int)(curTime * categoriesDownloaded[i]);
			}
			resItems.SetText(res);
			
			// The rank-up sound plays once, when the transfer passes 60 percent.
			if(runSound && isRankUp && curTime > 0.6f) {
				runSound = false;
				AudioHandler.ah.PlaySound(E_SoundType.RankUp);
			}
			yield return null;
		}
		
		resItems.SetText(PlayerPreferences.pp.categoriesDownloaded);
		dataAmmount.text = "" + 0;
		
		// On a rank-up, animRunning stays true until ShowNewRank clears it.
		if(isRankUp) {
			staticText.text = LanguageManager.Instance.GetText("CR_SUCCESSFUL3");
			StartCoroutine(ShowNewRank());
		} else {
			staticText.text = LanguageManager.Instance.GetText("CR_SUCCESSFUL2");
			animRunning = false;
		}	
		
	}

	/// <summary>
	/// Hides the data circle and the rank image and text until their own coroutines show them. Over
	/// about one second it slides the two side images from ±10 to ±280 (10 + 270). It then starts
	/// three coroutines that run side by side and clears animRunning without waiting for them.
	/// </summary>
	private IEnumerator ShowNewRank() {
		
		fillCircle.transform.parent.gameObject.SetActive(false);

		RectTransform imgLeft = rankup.transform.GetChild(0).GetComponent<RectTransform>();
		RectTransform imgRight = rankup.transform.GetChild(1).GetComponent<RectTransform>();

		rankup.transform.GetChild(4).gameObject.SetActive(false);
		rankup.transform.GetChild(5).gameObject.SetActive(false);
		
		rankup.alpha = 1;
		float curTime = 0;
		while(curTime < 1) {
			curTime += Time.deltaTime;

			// The last frame snaps to the exact end positions, because curTime may overshoot 1.
			if(curTime >= 1) {
				imgLeft.anchoredPosition = new Vector2(-280, 300);
				imgRight.anchoredPosition = new Vector2(280, 300);
			} else {
				imgLeft.anchoredPosition = new Vector2(-10 - curTime * (250 + 20), 300);
				imgRight.anchoredPosition = new Vector2(10 + curTime * (250 + 20), 300);
			}
				
			yield return null;
		}

		StartCoroutine(ShowText());
		StartCoroutine(ShowRankImage());
		StartCoroutine(ShowCircles());
		animRunning = false;
	}

	private IEnumerator ShowText() {
		Text text = rankup.transform.GetChild(5).GetComponent<Text>();
		// The localisation key ends with the new rank, which IsRankUp has already raised.
		text.text = LanguageManager.Instance.GetText("CM_ACHIEV_RANK_BIG" + PlayerPreferences.pp.rank);
		text.color = Color.clear;
		rankup.transform.GetChild(5).gameObject.SetActive(true);

		float curTime = 0;
		while(curTime < 1) {
			// Fades in over about a quarter second. The alpha is set exactly to 1 afterwards
			// because curTime can overshoot.
			curTime += Time.deltaTime * 4f;
			text.color = new Color(1, 1, 1, curTime);
			yield return null;
		}
		text.color = new Color(1, 1, 1, 1);
		
	}

	private IEnumerator ShowCircles() {
		// The second circle starts 0.25 seconds after the first, for a staggered pulse.
		rankup.transform.GetChild(2).GetComponent<ScanCircle>().StartScan(1800f, 15f);
		yield return new WaitForSeconds(0.25f);
		rankup.transform.GetChild(3).GetComponent<ScanCircle>().StartScan(1800f, 15f);
	}

	private IEnumerator ShowRankImage() {
		Sprite[] sprites = Resources.LoadAll<Sprite>("Themes/Shared/UI/ranks");
		
		RectTransform rt = rankup.transform.GetChild(4).GetComponent<RectTransform>();

		// The sprite index is rank - 1, so sprite 0 belongs to rank 1.
		rankup.transform.GetChild(4).GetComponent<Image>().sprite = sprites[PlayerPreferences.pp.rank-1];
		rankup.transform.GetChild(4).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;

		rt.localScale = Vector2.zero;
		rankup.transform.GetChild(4).gameObject.SetActive(true);

		
		float p = 0.3f;
		float curTime = 0;
		while(curTime < 1) {
			curTime += Time.deltaTime;

			// Elastic ease-out with period p. At t = 0 the sine argument is -π/2, so the value is
			// 1 * (-1) + 1 = 0. It then overshoots and settles toward 1 as 2^(-10t) decays. The
			// result is scaled to a resting size of 0.8.
			float iconSize = Mathf.Pow(2f, -10f * curTime) * Mathf.Sin((curTime - p / 4f) * (2f * Mathf.PI) / p) + 1f;
			rt.localScale = new Vector2(0.8f * iconSize, 0.8f * iconSize);

			yield return null;
		}
		rt.localScale = new Vector2(0.8f, 0.8f);
		StartCoroutine(FlickImages());
	}

	/// <summary>
	/// Reports the rank achievement as fully complete, and the callback ignores the result. It then
	/// blinks the side images, rank image and level bar between clear and the theme colour four
	/// times. The gaps are uneven, and each blink ends on the theme colour.
	/// </summary>
	private IEnumerator FlickImages() {
		Image sliderImg = slider.GetComponent<Image>();
		
		Social.ReportProgress(GetRankAchievString(), 100.0, (bool success) => {
		});
		yield return new WaitForSeconds(0.1f);
		
		
		Image imgLeft = rankup.transform.GetChild(0).GetComponent<Image>();
		Image imgRight = rankup.transform.GetChild(1).GetComponent<Image>();
		Image pic = rankup.transform.GetChild(4).GetComponent<Image>();
		Color themeCol = PlayerPreferences.pp.themeColor;

		yield return new WaitForSeconds(0.2f);
		
		imgLeft.color = Color.clear;
		imgRight.color = Color.clear;
		pic.color = Color.clear;
		sliderImg.color = Color.clear;
		yield return new WaitForSeconds(0.08f);
		imgLeft.color = themeCol;
		imgRight.color = themeCol;
		pic.color = themeCol;
		sliderImg.color = themeCol;
		
		yield return new WaitForSeconds(0.15f);	

		imgLeft.color = Color.clear;
		imgRight.color = Color.clear;
		pic.color = Color.clear;
		sliderImg.color = Color.clear;
		yield return new WaitForSeconds(0.06f);	
		imgLeft.color = themeCol;
		imgRight.color = themeCol;
		pic.color = themeCol;
		sliderImg.color = themeCol;

		yield return new WaitForSeconds(0.4f);
		imgLeft.color = Color.clear;
		imgRight.color = Color.clear;
		pic.color = Color.clear;
		sliderImg.color = Color.clear;
		yield return new WaitForSeconds(0.03f);
		imgLeft.color = themeCol;
		imgRight.color = themeCol;
		pic.color = themeCol;
		sliderImg.color = themeCol;

		yield return new WaitForSeconds(0.6f);
		imgLeft.color = Color.clear;
		imgRight.color = Color.clear;
		pic.color = Color.clear;
		sliderImg.color = Color.clear;
		yield return new WaitForSeconds(0.01f);
		imgLeft.color = themeCol;
		imgRight.color = themeCol;
		pic.color = themeCol;
		sliderImg.color = themeCol;

		
	}

	private string GetRankAchievString() {
		switch(PlayerPreferences.pp.rank) {
			case 2: return "ACHIEVEMENT_ID_RANK_2";
			case 3: return "ACHIEVEMENT_ID_RANK_3";
			case 4: return "ACHIEVEMENT_ID_RANK_4";
			case 5: return "ACHIEVEMENT_ID_RANK_5";
			case 6: return "ACHIEVEMENT_ID_RANK_6";
			case 7: return "ACHIEVEMENT_ID_RANK_7";
			case 8: return "ACHIEVEMENT_ID_RANK_8";
			case 9: return "ACHIEVEMENT_ID_RANK_9";
			case 10: return "ACHIEVEMENT_ID_RANK_10";
			// Rank 1, or any rank outside 2 to 10, has no achievement ID.
			default: return "";
		}
	}

	/// <summary>
	/// Raises the rank by at most one per call, even if dataCollected passes several milestones.
	/// For example, at rank 3 with rankMilestones[3] = 5000 and 5200 collected, the rank becomes 4,
	/// is saved, and the call returns true.
	/// </summary>
	private bool IsRankUp() {
		int rank = PlayerPreferences.pp.rank;
		if(rank >= 10) {
			return false;
		}
		long nextMile = CampaignData.rankMilestones[rank];
		if(PlayerPreferences.pp.dataCollected >= nextMile) {
			PlayerPreferences.pp.rank++;
			PlayerPreferences.pp.SaveData();
			return true;
		}
		return false;
	}

	private int[] SumArr(int[] a, int[] b) {
		int[] res = new int[a.Length];
		for(int i = 0; i < a.Length; i++) {
			res[i] = a[i] + b[i];
		}

		return res;
	}

	/// <summary>
	/// Element-wise a minus b. The result length comes from a, so b must be at least as long.
	/// </summary>
	private int[] SubArr(int[] a, int[] b) {
		int[] res = new int[a.Length];
		for(int i = 0; i < a.Length; i++) {
			res[i] = a[i] - b[i];
		}

		return res;
	}

	/// <summary>
	/// Wipes the saved progress with ResetData before going back to the main menu.
	/// </summary>
	public void GameOver() {
		gameOver.SetActive(false);
		PlayerPreferences.pp.ResetData();
		SceneManager.LoadScene("Menu_Main");
	}

	public void GainHealth() {
		health.GetAllHealth();
	}

	/// <summary>
	/// Sets health to maxLives at once, unlike GainHealth, which calls the handler's GetAllHealth.
	/// </summary>
	public void GainHealthImed() {
		health.SetHealth(PlayerPreferences.pp.maxLives);
	}

	public void TempColor(Color col) {
		bgImage.color = col;
	}
}
