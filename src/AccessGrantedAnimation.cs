/*
 * Shows the first child's text as a banner that stays upright against the player's roll. Awake
 * hides the text, Update copies the Z angle from GameUIHandler every frame, and StartAnim fades
 * the text in from black and then blinks it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AccessGrantedAnimation : MonoBehaviour {

	private Text text;

	// Use this for initialization
	void Awake () {
		text = transform.GetChild(0).GetComponent<Text>();
		text.color = Color.clear;
	}
	
	void Update () {
		Vector3 angles = GetComponent<RectTransform>().eulerAngles;
		GetComponent<RectTransform>().rotation = Quaternion.Euler(
			new Vector3(
				angles.x,
				angles.y,
				GameUIHandler.ui.GetPlayerReotation()
			)
		);
	}
	
	public void StartAnim () {
		StartCoroutine(ShowText());
	}

	IEnumerator ShowText () {
		text.color = Color.black;
		Color desCol = PlayerPreferences.pp.themeColor;

		if(PlayerPreferences.pp.lastMissionType == E_MissionType.HVT){
			desCol = Color.white;
		}
		else{
			desCol = PlayerPreferences.pp.themeColor;
		}
		float time = 0;
		while(time < 1){
			time += Time.deltaTime;
			if(time > 1){
				time = 1;
			}
			// The blend is linear over about one second, so at time 0.5 the colour is half black
			// and half the target colour.
			text.color = Color.black * (1 - time) + desCol * time;
			yield return null;
		}
		text.color = desCol;
		while(true){
			yield return new WaitForSeconds(1f);
			text.color = Color.clear;
			yield return new WaitForSeconds(0.6f);
			text.color = desCol;
		}
	}
}
