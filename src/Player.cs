using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections;

public class Player : MonoBehaviour {

	public PipeSystem pipeSystem;
	public float velocity;
	private float radius = 1.6f;

	
	private Pipe currentPipe;

	private float distanceTraveled;
	private float deltaToRotation;
	private float systemRotation;
	private float systemPosition;
	private float worldInitPos;
	private Transform world;
	private float worldRotation;


	public float steerSpeed = 4f;
	private Vector3 temp;

	public JoyStick js;

	public Image fadeImg;
	private int pipeNumber;

	private E_GameMode gameMode;
	private bool transitionRunning;

	private int pipeCount;

	public bool newJoystick = true;

	private bool testBool;

	public GameObject EndlessModeDeathPanel;

	private bool isAlive;

	// Use this for initialization
	void Start () {
		EndlessModeDeathPanel.SetActive(false);
		isAlive = true;
		testBool = false;

		AdHandler.ah.ShowBannerAd();
		AudioHandler.ah.UpdateSounds();

		if(!PlayerPreferences.pp.soundOn){
			AudioHandler.ah.EnableSound(false);
		}

		//for testing purposes
		Debug.Log("Speed: " + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.SpeedDecreaser] + " Decrease: " + (PlayerPreferences.pp.upgrades[(int)E_UpgradeType.SpeedDecreaser] * 0.15f));
		Debug.Log("GateRot: " + PlayerPreferences.pp.upgrades[(int)E_UpgradeType.GateRotationDecreaser] + " Decrease: " + (PlayerPreferences.pp.upgrades[(int)E_UpgradeType.GateRotationDecreaser] * CampaignData.obstacleRotSpeed));

		pipeCount = CampaignData.GetMissionPipeCount();
		velocity = CampaignData.GetSpeed();
		if(!PlayerPreferences.pp.endlessMode){
			if(PlayerPreferences.pp.lastMissionType == E_MissionType.HVT){
				RenderSettings.fogColor = Color.white;
			} else {
				RenderSettings.fogColor = PlayerPreferences.pp.fogColor;
			}
		} else {
			RenderSettings.fogColor = PlayerPreferences.pp.fogColor;
		}
		pipeNumber = -1;
		world = pipeSystem.transform.parent;
		currentPipe = pipeSystem.SetupFirstPipe();
		SetupCurrentPipe();
		if (currentPipe.pipeType == E_PipeType.Curved) {
			deltaToRotation = 360f / (2f * Mathf.PI * currentPipe.CurveRadius);
		}
		else {
			deltaToRotation = 0f;
		}
	}

	private void SetupCurrentPipe () {
		pipeNumber++;
		if (currentPipe.pipeType == E_PipeType.Curved) {
			deltaToRotation = 360f / (2f * Mathf.PI * currentPipe.CurveRadius);

			worldRotation += currentPipe.RelativeRotation;
			if (worldRotation < 0f) {
				worldRotation += 360f;
			}
			else if (worldRotation >= 360f) {
				worldRotation -= 360f;
			}
		}
		else {
			deltaToRotation = 0f;
		}
		world.localRotation = Quaternion.Euler(worldRotation, 0f, 0f);
	}

	void Update () {
		float delta = velocity * Time.deltaTime;

		distanceTraveled += delta;

		if(PlayerPreferences.pp.endlessMode && isAlive){
			velocity += (Time.deltaTime / 200f);
		}

		float posInPipe = 0f;
		if (currentPipe.pipeType == E_PipeType.Curved) {
			systemRotation += delta * deltaToRotation;
			posInPipe = systemRotation / currentPipe.CurveAngle;
			if(systemRotation >= currentPipe.CurveAngle){
				systemPosition = 0f;
				delta = (systemRotation - currentPipe.CurveAngle) / deltaToRotation;
				currentPipe = pipeSystem.SetupNextPipe();
				SetupCurrentPipe();
				posInPipe = 0f;
				systemRotation = delta * deltaToRotation;
			}
			pipeSystem.transform.localRotation = Quaternion.Euler(0f, 0f, systemRotation);
		}
		else {
			systemPosition += delta;
			posInPipe = systemPosition / currentPipe.pipeLength;
			if (systemPosition >= currentPipe.pipeLength) {
				systemPosition = 0f;
				delta = 0f;
				world.transform.position = Vector3.zero;
				currentPipe = pipeSystem.SetupNextPipe();
				SetupCurrentPipe();
				posInPipe = 0f;
			}
			world.transform.position -= Vector3.right * delta;
		}

		if(PlayerPreferences.pp.endlessMode){
			GameUIHandler.ui.UpdateDistance(distanceTraveled);
		} else {
			if(pipeNumber < pipeCount){
				GameUIHandler.ui.UpdatePosition(pipeNumber, posInPipe);
			}
		}
		
		if(newJoystick){
			if(!transitionRunning){
				Vector3 jsDir = Vector3.zero;
				Vector3 cPos = transform.localPosition;

				jsDir.y = js.GetYCoord();
				jsDir.z = -js.GetXCoord();
				jsDir *= radius;

				Vector3 mDelta = jsDir - cPos; 
		
				temp = cPos + (mDelta) * steerSpeed * Time.deltaTime;

				if (gameMode == E_GameMode.Area){
					transform.localPosition = temp;
					}
				else{
					transform.parent.transform.Rotate(-jsDir.z * steerSpeed * Time.deltaTime * 15, 0 ,0);
				}
			}
		}
		
		
		else{

			if(!transitionRunning){
				Vector3 nDir = Vector3.zero;
				nDir.y = js.GetYCoord();
				nDir.z = -js.GetXCoord();
				if(Input.GetKey("up")){
					nDir.y = 1f;
				}
				if(Input.GetKey("down")){
					nDir.y = -1f;
				}
				if(Input.GetKey("right")){
					nDir.z = -1f;
				}
				if(Input.GetKey("left")){
					nDir.z = 1f;
				}

				temp = transform.localPosition + nDir * steerSpeed * Time.deltaTime;
				float magnitude = Mathf.Sqrt(temp.y * temp.y + temp.z * temp.z);
				temp.x = 0;
				if(magnitude > radius){
					temp.Normalize();
					temp = temp * radius;
				}

				if (gameMode == E_GameMode.Area){
					transform.localPosition = new Vector3(0, temp.y, temp.z);
					}
				else{
					Debug.Log(nDir.z);

					transform.parent.transform.Rotate(-nDir.z * steerSpeed * Time.deltaTime * 140, 0, 0);

				}
			}
		}
	}

	private void OnTriggerEnter(Collider collider){
		switch(collider.gameObject.tag){

			case "Switch":

				if(gameMode == E_GameMode.Area){
					transitionRunning = true;
					gameMode = E_GameMode.Circumference;
					StartCoroutine(SetCircumferenceGameMode());
				}
				else{
					gameMode = E_GameMode.Area;
				}
				break;

			case "Collectible":

				Destroy(collider.gameObject);
				break;

			case "Obstacle":

				isAlive = false;

				GetComponent<Collider>().enabled = false;
				AudioHandler.ah.PlaySound(E_SoundType.Negative);

				if(!PlayerPreferences.pp.endlessMode){
					MissionDone(false);
				}
				else{
					float score = Mathf.Round(distanceTraveled * 100) / 100f;
					if(score > PlayerPreferences.pp.endlessModeHighScore)
						PlayerPreferences.pp.endlessModeHighScore = score;

					PlayerPreferences.pp.SaveData();
					velocity = 0;
					if(PlayerPreferences.pp.isEndlessFirstAttempt){
						EndlessModeDeathPanel.SetActive(true);
					} else{
						StartCoroutine(SwitchSceneEndless());
					}
				}
				break;

			case "FinishLine":

				GetComponent<Collider>().enabled = false;

				if(!PlayerPreferences.pp.endlessMode){
					MissionDone(true);
				}
				break;
		}
	}
	
	public void EndlessModeReturnToMainMenu(){
		StartCoroutine(SwitchSceneEndless());
	}
	
	public void EndlessModeReturnToMenu () { 
		SceneManager.LoadScene("Menu_Main"); 
	}

	public void EndlessModeWatchAnAd(){
		AdHandler.ah.GainHealthAd();
	}

	public void TempWinImediately(){
		if(!testBool){
			testBool = true;
			Debug.Log("TestWin");

			GetComponent<Collider>().enabled = false;
	
			if(!PlayerPreferences.pp.endlessMode){
				MissionDone(true);
			}
		}
		
	}

	//Function for handling mission success/failure
	//Triggered from the OnCollider funstion by Player object

	private void MissionDone(bool result){

		// Universal values
		PlayerPreferences.pp.missionsTotal++;
		PlayerPreferences.pp.generatedMissionTypes = new int[0]; //Used as placeholder in campaign after succeed or fail
		PlayerPreferences.pp.generatedMissionDifficulties = new int[0];
		PlayerPreferences.pp.upgradeType = E_Upgrade.None;
		PlayerPreferences.pp.lastMissionSucceeded = false;
		PlayerPreferences.pp.runConversation = false;

		// If player succeeded
		if(result){
			PlayerPreferences.pp.missionsSuccessful++;
			PlayerPreferences.pp.lastMissionSucceeded = true;
			PlayerPreferences.pp.successfulStraight[(int)PlayerPreferences.pp.lastMissionType - 1]++;
			PlayerPreferences.pp.successfulTotal[(int)PlayerPreferences.pp.lastMissionType - 1]++;
			PlayerPreferences.pp.dataCollected += CampaignData.GetData(PlayerPreferences.pp.lastMissionType);
			PlayerPreferences.pp.lifetimeData += CampaignData.GetData(PlayerPreferences.pp.lastMissionType);

			int[] temp = GetCategoriesAmmount(); 
			PlayerPreferences.pp.categoriesDownloaded = SumArr(PlayerPreferences.pp.categoriesDownloaded, temp);
			PlayerPreferences.pp.categoriesDiff = temp;

			#if UNITY_ANDROID
			// Google Achievements
			// FiveInRow

			if(PlayerPreferences.pp.successfulStraight[(int)PlayerPreferences.pp.lastMissionType - 1] >= 5 && PlayerPreferences.pp.lastMissionType != E_MissionType.HVT){

				PlayerPreferences.pp.fiveInRow[(int)PlayerPreferences.pp.lastMissionType - 1] = true;
				Social.ReportProgress(GetAchievString(PlayerPreferences.pp.lastMissionType, 5), 100.0f, (bool success) => {});			
			}

			// 10 missions success

			if(PlayerPreferences.pp.successfulTotal[(int)PlayerPreferences.pp.lastMissionType - 1] >= 10 && PlayerPreferences.pp.lastMissionType != E_MissionType.HVT){

				Social.ReportProgress(GetAchievString(PlayerPreferences.pp.lastMissionType, 10), 100.0f, (bool success) => {});			
			}

			// Hard done

			if(PlayerPreferences.pp.successfulTotal[(int)PlayerPreferences.pp.lastMissionType - 1] >= 1 && PlayerPreferences.pp.lastMissionDifficulty == E_MissionDifficulty.Hard && PlayerPreferences.pp.lastMissionType != E_MissionType.HVT){
				Social.ReportProgress(GetAchievString(PlayerPreferences.pp.lastMissionType, 3), 100.0f, (bool success) => {});			
			}

			// Normal done

			if(PlayerPreferences.pp.successfulTotal[(int)PlayerPreferences.pp.lastMissionType - 1] >= 1 && PlayerPreferences.pp.lastMissionDifficulty == E_MissionDifficulty.Normal && PlayerPreferences.pp.lastMissionType != E_MissionType.HVT){
				Social.ReportProgress(GetAchievString(PlayerPreferences.pp.lastMissionType, 2), 100.0f, (bool success) => {});			
			}

			// HVT missions done without failure

			if(PlayerPreferences.pp.lastMissionType == E_MissionType.HVT && PlayerPreferences.pp.successfulTotal[(int)PlayerPreferences.pp.lastMissionType - 1] >= 9){
				Social.ReportProgress(GetAchievString(PlayerPreferences.pp.lastMissionType, 1), 100.0f, (bool success) => {});						
			}
			
			#endif

			// Conversation play after first mission complete
			if(PlayerPreferences.pp.successfulTotal[0] == 2 && PlayerPreferences.pp.lastMissionType == E_MissionType.SMS){
				
				PlayerPreferences.pp.conversationNumber = 1;
				PlayerPreferences.pp.runConversation = true;
			}
			if(PlayerPreferences.pp.lastMissionType == E_MissionType.HVT){
				PlayerPreferences.pp.conversationNumber = 1 + PlayerPreferences.pp.successfulTotal[6];
				PlayerPreferences.pp.runConversation = true;
			}

			if(CampaignData.IsUpgrade()){
				PlayerPreferences.pp.upgradeType = E_Upgrade.Range;
			}

			if(PlayerPreferences.pp.maxDataCollected < PlayerPreferences.pp.dataCollected){
				PlayerPreferences.pp.maxDataCollected = PlayerPreferences.pp.dataCollected;
				Debug.Log("Post score: " + PlayerPreferences.pp.maxDataCollected);
				#if UNITY_ANDROID
				Social.ReportScore (PlayerPreferences.pp.maxDataCollected, "LEADERBOARD_ID", (bool success) => {});
				#endif
			}

			int mt = (int)PlayerPreferences.pp.lastMissionType - 1;
			int md = (int)PlayerPreferences.pp.lastMissionDifficulty;

			Analytics.CustomEvent("MissionSuccessfull", new Dictionary<string, object>
			{
			  {"Mission", mt},
			  {"Difficulty", md}
			});
		}

		//If player failed
		else{
			if(PlayerPreferences.pp.lives == PlayerPreferences.pp.maxLives)
			{
				PlayerPreferences.pp.regenCurTime = Time.time + 1.1f;
			}
			else
			{
				float gameRegenTime = Time.time - PlayerPreferences.pp.regenCurTime;
				Debug.Log("Time " + gameRegenTime);
				while(gameRegenTime >= PlayerPreferences.pp.regenTimeLimit && PlayerPreferences.pp.lives < PlayerPreferences.pp.maxLives)
				{
					if(gameRegenTime >= PlayerPreferences.pp.regenTimeLimit)
					{
						PlayerPreferences.pp.lives++;
						PlayerPreferences.pp.regenCurTime += PlayerPreferences.pp.regenTimeLimit;
						gameRegenTime = Time.time - PlayerPreferences.pp.regenCurTime;
					}
					else
						break;
				}
			}

			if(PlayerPreferences.pp.lives == PlayerPreferences.pp.maxLives)
			{
				PlayerPreferences.pp.regenCurTime = Time.time + 1.1f;
			}
			
			PlayerPreferences.pp.lives--;

			PlayerPreferences.pp.successfulStraight[(int)PlayerPreferences.pp.lastMissionType - 1] = 0;
			PlayerPreferences.pp.failTotal[(int)PlayerPreferences.pp.lastMissionType - 1]++;

			int mt = (int)PlayerPreferences.pp.lastMissionType - 1;
			int md = (int)PlayerPreferences.pp.lastMissionDifficulty;
			int mode = (int)gameMode;

			Analytics.CustomEvent("MissionFailed", new Dictionary<string, object>
			{
			  {"Mission", mt},
			  {"Difficulty", md},
			  {"Mode", mode}
			});
		}

		// Common actions
		PlayerPreferences.pp.SaveData();
		if(result){
			StartCoroutine(SwitchScene());
		}
		else{
			StartCoroutine(FailSwitchScene());
		}
	}

	// Helper fucntion to generate more data in result 
	private int[] GetCategoriesAmmount(){
		int[] catDiff = CampaignData.GetDataCollected((int)PlayerPreferences.pp.lastMissionType);

		for(int i = 0; i < 5; i++){
			// if there are files of tat category
			if(catDiff[i] > 0){
				int prob = Random.Range(1, 100);
				if(prob > 60){
					catDiff[i] += 1;
				}
				if(prob > 90){
					catDiff[i] += 1;
				}
			}
		}

		return catDiff;
	}

	// Sum to int arrays as vectors
	private int[] SumArr (int[] a, int[] b) {
		int[] c = new int[a.Length];

		for (int i = 0; i < a.Length; i++) {
			c[i] = a[i] + b[i];
		}

		return c;
	}

	IEnumerator SwitchScene () {
		// Slow down
		float curTime = 0f;
		float startSpeed = velocity;
		while(curTime < 1f){
			curTime += Time.deltaTime;
			velocity = startSpeed + curTime * curTime * 15f;
			yield return null;
		}
		// Fade
		curTime = 0f;
		while(curTime < 1f){
			curTime += Time.deltaTime;
			fadeImg.color = new Color(0f, 0f, 0f, curTime);
			AudioHandler.ah.SetVolume(1 - curTime);
			yield return null;
		}
		fadeImg.color = new Color(0f, 0f, 0f, 1f);
		if(PlayerPreferences.pp.endlessMode){
			EndlessModeReturnToMenu();
		}
		else{
			SceneManager.LoadScene("Menu_Results");
		}
	}

	IEnumerator SwitchSceneEndless () {
		float curTime = 0f;
		float startSpeed = velocity;
		// Fade
		curTime = 0f;
		while(curTime < 1f){
			curTime += Time.deltaTime;
			fadeImg.color = new Color(0f, 0f, 0f, curTime);
			AudioHandler.ah.SetVolume(1 - curTime);
			yield return null;
		}
		fadeImg.color = new Color(0f, 0f, 0f, 1f);
		if(PlayerPreferences.pp.endlessMode){
			EndlessModeReturnToMenu();
		}
		else{
			SceneManager.LoadScene("Menu_Results");
		}
	}

	IEnumerator FailSwitchScene () {
		float curTime = 0f;
		while(curTime < 1f){
			curTime += Time.deltaTime;
			fadeImg.color = new Color(0f, 0f, 0f, curTime);
			AudioHandler.ah.SetVolume(1 - curTime);
			yield return null;
		}
		fadeImg.color = new Color(0f, 0f, 0f, 1f);
		SceneManager.LoadScene("Menu_Results");
	}

	IEnumerator SetCircumferenceGameMode () {
		Vector3 initPos = transform.localPosition;
		Vector3 desPos = new Vector3(0, -1.56f, 0);
		float curTime = 0f;
		while(curTime < 1f){
			curTime += Time.deltaTime * 4;
			if(curTime > 1){
				curTime = 1;
			}
			transform.localPosition = initPos * (1 - curTime) + desPos * curTime;
			yield return null;
		}
		transform.localPosition = new Vector3(0, -1.56f, 0);
		transitionRunning = false;
	}

	// HELPER

	string GetAchievString (E_MissionType mt, int flag) {
		string temp = string.Empty;
		switch(flag){
			case 5:
				switch(mt){
					case E_MissionType.SMS:
						temp = "ACHIEVEMENT_SMS_5_ID";
						break;
					case E_MissionType.Email:
						temp = "ACHIEVEMENT_EMAIL_5_ID";
						break;
					case E_MissionType.Profile:
						temp = "ACHIEVEMENT_PROFILE_5_ID";
						break;
					case E_MissionType.Social:
						temp = "ACHIEVEMENT_SOCIAL_5_ID";
						break;
					case E_MissionType.Network:
						temp = "ACHIEVEMENT_NETWORK_5_ID";
						break;
					case E_MissionType.PC:
						temp = "ACHIEVEMENT_PC_5_ID";
						break;
					case E_MissionType.HVT:
						break;
					default:
						break;
				}
				break;

			case 10:
				switch(mt){
					case E_MissionType.SMS:
						temp = "ACHIEVEMENT_SMS_10_ID";
						break;
					case E_MissionType.Email:
						temp = "ACHIEVEMENT_EMAIL_10_ID";
						break;
					case E_MissionType.Profile:
						temp = "ACHIEVEMENT_PROFILE_10_ID";
						break;
					case E_MissionType.Social:
						temp = "ACHIEVEMENT_SOCIAL_10_ID";
						break;
					case E_MissionType.Network:
						temp = "ACHIEVEMENT_NETWORK_10_ID";
						break;
					case E_MissionType.PC:
						temp = "ACHIEVEMENT_PC_10_ID";
						break;
					default:
						break;
				}
				break;

			case 3:
				switch(mt){
					case E_MissionType.SMS:
						temp = "ACHIEVEMENT_SMS_3_ID";
						break;
					case E_MissionType.Email:
						temp = "ACHIEVEMENT_EMAIL_3_ID";
						break;
					case E_MissionType.Profile:
						temp = "ACHIEVEMENT_PROFILE_3_ID";
						break;
					case E_MissionType.Social:
						temp = "ACHIEVEMENT_SOCIAL_3_ID";
						break;
					case E_MissionType.Network:
						temp = "ACHIEVEMENT_NETWORK_3_ID";
						break;
					case E_MissionType.PC:
						temp = "ACHIEVEMENT_PC_3_ID";
						break;
					default:
						break;
				}
				break;

			case 2:
				switch(mt){
					case E_MissionType.SMS:
						temp = "ACHIEVEMENT_SMS_2_ID";
						break;
					case E_MissionType.Email:
						temp = "ACHIEVEMENT_EMAIL_2_ID";
						break;
					case E_MissionType.Profile:
						temp = "ACHIEVEMENT_PROFILE_2_ID";
						break;
					case E_MissionType.Social:
						temp = "ACHIEVEMENT_SOCIAL_2_ID";
						break;
					case E_MissionType.Network:
						temp = "ACHIEVEMENT_NETWORK_2_ID";
						break;
					case E_MissionType.PC:
						temp = "ACHIEVEMENT_PC_2_ID";
						break;
					default:
						break;
				}
				break;
			case 1:
				temp = "ACHIEVEMENT_HVT_ALL_ID";
				break;
			default:
				break;
		}
		return temp;
	}
}
