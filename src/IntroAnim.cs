/*
 * Plays the main menu intro: it fades in the logo, then each button text in turn, then the
 * achievements image and the rank text, and finally makes them blink on and off before enabling
 * raycasts on the CanvasGroup. Start hides the content only when the shared comeFromSplashScreen
 * flag is set, then clears that flag. RunAnim is called by MainMenuUIHandler and starts the
 * sequence itself. Midway through, the coroutine calls HideClickBlock so clicks work during the
 * last blinks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class IntroAnim : MonoBehaviour {
	
	public Image breacherLogo;
	public Text[] buttons;
	public Image achiev;
	public Text rank;
	
	public MainMenuUIHandler mmuih;
	
	private void Start () 
	{
		if (PlayerPreferences.pp.comeFromSplashScreen)
		{
			HideContent();
		}
		PlayerPreferences.pp.comeFromSplashScreen = false;
	}
	
	public void RunAnim()
	{
		HideContent();
		GetComponent<CanvasGroup>().alpha = 1;
		StartCoroutine (AnimateMainMenu());
	}
	
	private void HideContent()
	{
		breacherLogo.color = new Color(0,0,0,0);
		achiev.color = new Color (0,0,0,0);
		rank.color = new Color (0,0,0,0);
		foreach (Text txt in buttons)
		{
			txt.color = new Color(0,0,0,0);
		}
	}
	
	private IEnumerator AnimateMainMenu()
	{
		FlickerItem breacherFlick = breacherLogo.GetComponent<FlickerItem>();
		
		yield return new WaitForSeconds(0.15f);
		AudioHandler.ah.PlaySound (E_SoundType.MainMenuLoad);
		yield return null;
		
		float time = 0;
		breacherFlick.RunAnimation();
		while (time<1)
		{
			// With deltaTime times 2 the logo fade takes about 0.5 s. The button fades use 8
			// (about 0.125 s each), and the achievements and rank fades use 3 (about 0.33 s).
			time += Time.deltaTime*2;
			breacherLogo.color = new Color(1,1,1,time);
			yield return null;
		}
		// The loop can push alpha past 1, so the exact final colour is set after it.
		breacherLogo.color = Color.white;
		
		foreach (Text txt in buttons)
		{
			time = 0;
			breacherFlick.RunAnimation();
			while (time<1)
			{
				time += Time.deltaTime*8;
				txt.color = new Color(1,1,1,time);
				yield return null;
			}
			txt.color = Color.white;
		}
		
		time = 0;
		// The achievements image keeps the theme colour rather than white through every blink
		// below.
		Color desCol = PlayerPreferences.pp.themeColor;
		while (time<1)
		{
			time += Time.deltaTime*3;
			achiev.color = new Color(desCol.r,desCol.g,desCol.b,time);
			yield return null;
		}
		achiev.color = desCol;
		
		breacherFlick.RunAnimation();
		time = 0;
		while (time<1)
		{
			time += Time.deltaTime*3;
			rank.color = new Color(1,1,1,time);
			yield return null;
		}
		rank.color = Color.white;
		
		
		yield return new WaitForSeconds(0.05f);
		foreach (Text txt in buttons)
		{
			txt.color = Color.clear;
		}
		breacherLogo.color = Color.clear;

		yield return new WaitForSeconds(0.1f);
		foreach (Text txt in buttons)
		{
			txt.color = Color.white;
		}
		breacherLogo.color = Color.white;	
		breacherFlick.RunAnimation();
		mmuih.HideClickBlock();
		
		yield return new WaitForSeconds(0.05f);
		achiev.color = Color.clear;
		
		yield return new WaitForSeconds(0.08f);
		achiev.color = desCol;
		breacherFlick.RunAnimation();
		
		yield return new WaitForSeconds(0.2f);
		foreach (Text txt in buttons)
		{
			txt.color = Color.clear;
		}
		breacherLogo.color = Color.clear;
		achiev.color = Color.clear;

		yield return new WaitForSeconds(0.06f);
		foreach (Text txt in buttons)
		{
			txt.color = Color.white;
		}
		breacherLogo.color = Color.white;	
		achiev.color = desCol;
		breacherFlick.RunAnimation();

		yield return new WaitForSeconds(0.4f);
		foreach (Text txt in buttons)
		{
			txt.color = Color.clear;
		}
		
		yield return new WaitForSeconds(0.03f);
		foreach (Text txt in buttons)
		{
			txt.color = Color.white;
		}

		// Raycasts are enabled only after the whole sequence has finished.
		GetComponent<CanvasGroup>().blocksRaycasts = true;
	}
}
