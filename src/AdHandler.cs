/*
 * Keeps one ad object alive across scene loads; it owns a bottom banner and the shared
 * rewarded-video instance. Awake makes the first instance the static singleton and destroys later
 * copies before they request ads. Start then wires the video events once and requests a video.
 * Menus call ShowBannerAd and GainHealthAd, and each closed video triggers the next request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using GoogleMobileAds.Api;

public class AdHandler : MonoBehaviour
{
  /// <summary>
  /// Singleton reference set in Awake and used by other scripts.
  /// </summary>
  public static AdHandler ah;
	
	private BannerView bannerView;
	private RewardBasedVideoAd rewardBasedVideo;
	/// <summary>
	/// Guards against subscribing the handlers twice, which would run each reward handler more than
	/// once.
	/// </summary>
	private bool rewardBasedEventHandlersSet = false;

	private string adUnitIdReward;
	
	void Awake()
    {
	  if(ah == null)
            {
      	    DontDestroyOnLoad (gameObject);
      	    ah = this;
       	}
      else if (ah != this)
            {
     	    // Returning here stops a duplicate from creating a second banner.
     	    Destroy (gameObject);
     	    return;
     	}

        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        adUnitIdReward = "YOUR_REWARDED_AD_UNIT_ID";

        Debug.Log("Requesting banner ad");
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // The banner loads hidden; ShowBannerAd decides visibility per scene.
        bannerView.Hide();
    }
	
	void Start () {
		
		SetEventHandlers();
		LoadRewardedVid();
	}
	void SetEventHandlers()
	{
		if(!rewardBasedEventHandlersSet)
		{
			rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        	rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
          	rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
         	rewardBasedVideo.OnAdClosed += HandleOnCloseVideo;
		  	rewardBasedEventHandlersSet = true;
		}
	}
	public void LoadRewardedVid()
	{		
		// Skips the request while a video is already loaded, so repeated calls do not replace it.
		if(!rewardBasedVideo.IsLoaded()){
			
			Debug.Log ("Building AD");
			AdRequest req = new AdRequest.Builder().Build();

			rewardBasedVideo.LoadAd (req, adUnitIdReward);
		}
	}
	public void ShowBannerAd()
	{
		// Owning theme 6 hides the banner in every scene.
		if(PlayerPreferences.pp.themes[6])
		{
			bannerView.Hide();
		}
		else
		{ 
			string activeScene = SceneManager.GetActiveScene().name;		

			if(activeScene == "Menu_Main" || activeScene == "Menu_Campaign" || activeScene == "Menu_Results" || activeScene == "Menu_Upgrade")
			{
				bannerView.Show();
			}
			else
			{
				bannerView.Hide();
			}
		}
	}
	public void GainHealthAd()
	{ 
		if(rewardBasedVideo.IsLoaded()){
			Debug.Log ("AD IS READY");
			rewardBasedVideo.Show();
		}	
		else{
			
			Debug.Log ("AD NOT READY");

			string activeScene = SceneManager.GetActiveScene().name;

			// In scenes other than these two, an unavailable video gives no feedback.
			if(activeScene == "Menu_Results")
			{
				CampaignResultsUIHandler.cr.AdNotReadyBubble();
			}
			else if(activeScene == "Menu_Campaign")
			{
				CampaignMenuUIHandler.uiHandle.ShowBubble(LanguageManager.Instance.GetText("CHAT_NO_ADS"),5f);
			}
		}
	}

	//EVENT HANDLERS
	public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		
		// The reward goes to whichever of the two health-granting menus is active, or in Minigame
		// starts the endless run's second attempt. In any other scene it is dropped.
		string activeScene = SceneManager.GetActiveScene().name;

		if(activeScene == "Menu_Results")
		{
			CampaignResultsUIHandler.cr.GainHealthImed();
		}
		else if(activeScene == "Menu_Campaign")
		{
			CampaignMenuUIHandler.uiHandle.GainHealthImed();
		}
		else if(activeScene == "Minigame")
		{
			PlayerPreferences.pp.isEndlessFirstAttempt = false;
			SceneManager.LoadScene("Minigame");
		}
	}
	public void HandleOnCloseVideo(object sender, EventArgs args){
		// Requests the next video as soon as one closes, so the following GainHealthAd can find it
		// ready.
		LoadRewardedVid();
	}
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args){
	}
	public void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args){
	}
}
