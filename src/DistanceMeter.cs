/*
 * Draws mission progress as a bar whose X scale runs from 0 to 1, and shows a localized message
 * each time a difficulty-specific checkpoint is passed. Near the end it starts the finish-line
 * animation. Start must load the checkpoints before it reads the first one, and the owner then
 * calls UpdatePosition every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceMeter : MonoBehaviour {

	private RectTransform meter;

	private Text infiltrationInfo;

	private float meterLengthUnit;
	private float curCheckpoint;
	private int curCheckpointIndex;
	private float[] checkpoints;

	// Use this for initialization
	void Awake () {
		meter = transform.GetChild(1).GetComponent<RectTransform>();
		infiltrationInfo = transform.GetChild(2).GetComponent<Text>();
		curCheckpointIndex = 0;	
		finishGateAnim = false;
	}
	
	void Start () {
		ChangeColor();
		LoadCheckpoints();
		curCheckpoint = checkpoints[curCheckpointIndex];
		// This is one pipe's share of the bar: with 10 pipes, being halfway through pipe 4 gives
		// (4 + 0.5) * 0.1 = 0.45.
		meterLengthUnit = 1f / CampaignData.GetMissionPipeCount();
	}

	void LoadCheckpoints(){
		switch(PlayerPreferences.pp.lastMissionDifficulty){
			case E_MissionDifficulty.Easy:
				checkpoints = CampaignData.checkpointsE;
				break;
			case E_MissionDifficulty.Normal:
				checkpoints = CampaignData.checkpointsN;
				break;
			case E_MissionDifficulty.Hard:
				checkpoints = CampaignData.checkpointsH;
				break;
			case E_MissionDifficulty.Tutorial:
				checkpoints = CampaignData.checkpointsE;
				break;
		}
	}

	bool finishGateAnim = false;

	public void UpdatePosition (int pipeNum, float posInPipe) {
		float realPos = (pipeNum + posInPipe) * meterLengthUnit;
		meter.localScale = new Vector3(realPos, 1, 1);
		// At most one checkpoint is passed per call, and the message key uses the new index plus
		// one, so passing the first checkpoint shows MG_2.
		if(curCheckpoint < realPos){
			curCheckpointIndex++;
			curCheckpoint = checkpoints[curCheckpointIndex];
			infiltrationInfo.text = LanguageManager.Instance.GetText("MG_" + (curCheckpointIndex + 1));
		}
		if(!finishGateAnim && realPos > 0.97f){
			finishGateAnim = true;
			ItemManager.im.AnimateFinishLine();
		}
	}

	void ChangeColor(){
		if(PlayerPreferences.pp.lastMissionType == E_MissionType.HVT){
			meter.GetComponent<Image>().color = Color.black;
		}
		else{
			meter.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
		}
	}
}
