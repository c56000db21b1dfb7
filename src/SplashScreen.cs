/*
 * Runs the launch sequence. It loads saved settings, applies the saved language, then animates the
 * logo in and out. Afterwards it either opens the main menu or fades in a warning panel whose
 * buttons call LoadNextScene. Loading must come first because the language and warning checks both
 * read values that LoadData restores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using Firebase.Analytics;

public class SplashScreen : MonoBehaviour {
	public Image splashLogo;
	public CanvasGroup warningPanel;
	public LanguageChanger langChanger;

	private RectTransform logoRect;
	private bool coroutineRunning;

	void Awake () {
		coroutineRunning = false;
		splashLogo.color = new Color (1f, 1f, 1f, 0f);
		logoRect = splashLogo.gameObject.GetComponent<RectTransform> ();
		// The logo starts hidden and low so the first animation frame does not flash it at full
		// opacity.
		logoRect.localPosition = new Vector2 (0f, -50f);
	}

	void LoadSettings(){
		PlayerPreferences.pp.LoadData ();
		AudioHandler.ah.UpdateSounds ();
	}

	/// <summary>
	/// LoadSettings runs first because curLanguageID, read on the next line, is only valid after
	/// LoadData.
	/// </summary>
	void Start(){
		LoadSettings ();

        LanguageManager.Instance.SetLanguage(PlayerPreferences.pp.curLanguageID);
        langChanger.ChangeLanguageOnTexts();

        PlayerPreferences.pp.comeFromSplashScreen = true;
        // LOG EVENT TO FIREBASE
        FirebaseAnalytics.LogEvent("GameStarted");
        StartCoroutine (LogoAnim ());
	}

	/// <summary>
	/// After 0.2 s the logo rises from y -80 to 0 while fading in over about one second, holds for
	/// a second, then rises to 80 while fading out. For example, at time 0.5 it sits at y -40 with
	/// alpha 0.5.
	/// </summary>
	IEnumerator LogoAnim(){
		coroutineRunning = true;
		yield return new WaitForSeconds (0.2f);
		float time = 0f;
		while(time < 1f){
			time += Time.deltaTime;
			float yPos = -80f * (1f - time);
			logoRect.localPosition = new Vector2 (0f, yPos);
			splashLogo.color = new Color (1f, 1f, 1f, time);
			yield return null;
		}
		time = 1f;
		logoRect.localPosition = new Vector2 (0f, 0);
		splashLogo.color = new Color (1f, 1f, 1f, 1f);
		yield return new WaitForSeconds (1f);
		while(time > 0f){
			time -= Time.deltaTime;
			float yPos = 80f * (1f - time);
			logoRect.localPosition = new Vector2 (0f, yPos);
			splashLogo.color = new Color (1f, 1f, 1f, time);
			yield return null;
		}

        LanguageManager.Instance.SetLanguage(PlayerPreferences.pp.curLanguageID);

		logoRect.localPosition = new Vector2 (0f, 50f);
		splashLogo.color = new Color (1f, 1f, 1f, 0f);

        if (!PlayerPreferences.pp.dontShowWarning) {
            StartCoroutine(ShowPanel());
        } else
            SceneManager.LoadScene ("Menu_Main");
    }

	/// <summary>
	/// Fades the panel in over roughly a third of a second, since time advances three times the
	/// frame delta, then enables input on it.
	/// </summary>
	IEnumerator ShowPanel(){
		float time = 0f;
		while(time < 1f){
			time += Time.deltaTime*3f;
			warningPanel.alpha = time;
			yield return null;
		}
		warningPanel.alpha = 1f;
		warningPanel.interactable = true;
		warningPanel.blocksRaycasts = true;
		coroutineRunning = false;
	}

	/// <summary>
	/// Saving dontShowWarning first makes later launches skip the panel and go straight to the menu
	/// from LogoAnim.
	/// </summary>
	public void LoadNextScene(bool noMoreWarning){
		if (noMoreWarning) {
			PlayerPreferences.pp.dontShowWarning = true;
			PlayerPreferences.pp.SaveData ();
		}
		SceneManager.LoadScene ("Menu_Main");
	}

	public void NavigationGuide(){
		Application.OpenURL("https://guides.example/navigation");
	}

	public void FirewallGuide(){
		Application.OpenURL("https://guides.example/firewall");
	}
}
