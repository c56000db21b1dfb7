/*
 * Drives the in-game HUD. On Start it colors the joystick, reticle and distance text from
 * PlayerPreferences, and shows either the distance text in endless mode or the distance meter
 * otherwise. It also shows each upgrade badge with its percentage, or hides the badge when that
 * upgrade is 0. Gameplay code reaches it through the static ui field to forward position and
 * distance updates and to read the player's x rotation relative to the world.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIHandler : MonoBehaviour {
	public static GameUIHandler ui;

	public DistanceMeter dm;
	public Image joystick, reticle;

	public Text distanceTraveled;

	public Transform playerRot;
	public Transform worldRot;

	public GameObject GateRotDecreaseUI, SpeedDecreaseUI;

	// Use this for initialization
	void Awake () {
		// Start reads PlayerPreferences.pp, so that singleton must already be set by its own
		// Awake.
		ui = this;
	}
	void Start(){
		joystick.color = PlayerPreferences.pp.themeColor;
		if (PlayerPreferences.pp.lastMissionType == E_MissionType.HVT) {
			reticle.color = Color.white;
		} else {
			reticle.color = PlayerPreferences.pp.themeColor;
		}
		distanceTraveled.color = PlayerPreferences.pp.themeColor;
		if (PlayerPreferences.pp.endlessMode) {
			distanceTraveled.enabled = true;
			dm.gameObject.SetActive (false);
		} else {
			distanceTraveled.enabled = false;
			dm.gameObject.SetActive (true);
		}

		if (PlayerPreferences.pp.upgrades [(int)E_UpgradeType.GateRotationDecreaser] > 0) {
			int max = CampaignData.maxUpgrades [(int)E_UpgradeType.GateRotationDecreaser];
			int current = PlayerPreferences.pp.upgrades [(int)E_UpgradeType.GateRotationDecreaser];
			// The float cast keeps the fraction: current 2 of max 5 gives 0.4, shown as "40%",
			// where integer division would give 0. The label is the badge's second child.
			GateRotDecreaseUI.transform.GetChild (1).GetComponent<Text> ().text = Mathf.Round (((float)current/max)*100) + "%";
		} else
			GateRotDecreaseUI.SetActive (false);

		if (PlayerPreferences.pp.upgrades [(int)E_UpgradeType.SpeedDecreaser] > 0) {
			int max = CampaignData.maxUpgrades [(int)E_UpgradeType.SpeedDecreaser];
			int current = PlayerPreferences.pp.upgrades [(int)E_UpgradeType.SpeedDecreaser];
			SpeedDecreaseUI.transform.GetChild (1).GetComponent<Text> ().text = Mathf.Round (((float)current/max)*100) + "%";
		} else
			SpeedDecreaseUI.SetActive (false);

	}

	public void UpdatePosition(int pipeNum, float posInPipe){
		dm.UpdatePosition (pipeNum, posInPipe);
	}

	public void UpdateDistance(float distance){
		// "n2" gives group separators and two decimals in the current culture, so 1234.5 shows as
		// 1,234.50 under an English culture.
		distanceTraveled.text = distance.ToString("n2");
	}

	/// <summary>
	/// Returns the player's x angle minus the world's x angle. For example, world 30 and player 50
	/// give -30 + 50 = 20.
	/// </summary>
	public float GetPlayerReotation(){
		float wRot = 0f;
		if (worldRot.rotation.eulerAngles.x < 0f) {
			wRot = 360f - worldRot.rotation.eulerAngles.x;
		} else {
			wRot = -worldRot.rotation.eulerAngles.x;
		}
		return wRot + playerRot.rotation.eulerAngles.x;
	}
}
