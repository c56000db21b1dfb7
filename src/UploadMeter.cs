/*
 * Draws the rank progress bar as it stood before the last mission. The labels show the current and
 * next rank names. The bar width is the share of the way from the current rank's milestone to the
 * next one, scaled to 470 units. At rank 10 or above, the labels show the previous and current
 * rank and the bar is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class UploadMeter : MonoBehaviour {
	public RectTransform meter;
	public Text rankLow;
	public Text rankHigh;

	// Use this for initialization
	void Start () {
		UpdateColor();
		if(PlayerPreferences.pp.rank >= 10) {
			rankLow.text = PlayerPreferences.pp.GetRank(PlayerPreferences.pp.rank - 1);
			rankHigh.text = PlayerPreferences.pp.GetRank(PlayerPreferences.pp.rank);
			meter.sizeDelta = new Vector2(470f, 30f);
			return;
		}

		rankLow.text = PlayerPreferences.pp.GetRank(PlayerPreferences.pp.rank);
		rankHigh.text = PlayerPreferences.pp.GetRank(PlayerPreferences.pp.rank + 1);
		ComputeMeterLength();
	}
	
	private void UpdateColor() {
		rankLow.color = PlayerPreferences.pp.themeColor;
		rankHigh.color = PlayerPreferences.pp.themeColor;
		meter.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		transform.GetChild(0).GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
	}

	private void ComputeMeterLength() {
		long start = 0;
		// After a success, this mission's data is taken out, so the bar starts where AddData's
		// animation begins.
		if(PlayerPreferences.pp.lastMissionSucceeded) {
			start = PlayerPreferences.pp.dataCollected - CampaignData.GetData(PlayerPreferences.pp.lastMissionType);
		} else {
			start = PlayerPreferences.pp.dataCollected;
		}
		long currRank = CampaignData.rankMilestones[PlayerPreferences.pp.rank - 1];
		long nextRank = CampaignData.rankMilestones[PlayerPreferences.pp.rank];
		// The float cast comes before the division so the long values are not divided as integers.
		// For example, with milestones 1000 and 2000 and a start of 1500, the width is 0.5 * 470 =
		// 235. Widths above 470 are capped.
		float length = (float)(start - currRank) / (nextRank - currRank) * 470f;
		if(length > 470f) {
			length = 470f;
		}
		meter.sizeDelta = new Vector2(length, 30f);
	}
}
