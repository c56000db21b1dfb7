/*
 * Plays the rewarded video unless theme 6 is owned.
 */
using UnityEngine;

public class AdInterstitialLoad : MonoBehaviour
{
	public HealthHandler hh;

	public void ShowAd()
	{
		if(PlayerPreferences.pp.themes[6])
		{
			return;
		}

		AdHandler.ah.GainHealthAd();
	}
}
