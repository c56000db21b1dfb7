// The Menu_Campaign scene: the phone with its missions (MobileHandler, MissionItem and ScanCircle prefabs),
// shields (HealthHandler), score, the achievements panel with its 18 tiles, the first-play button and
// reply bubble, the ad button and the end-of-game screen, wired to CampaignMenuUIHandler.
using UnityEngine;
using UnityEngine.UI;

public static class MenuCampaignScene {
	public static void Create() {
		Transform root = Build.Go("Canvas").transform;
		Image bg = Build.Image("BG", root);

		// Made before the handler so their Start runs first: the handler's Start reads the shields.
		HealthHandler health = Build.Add<HealthHandler>("Health", root);
		health.gameObject.AddComponent<RectTransform>();
		health.lives = new Image[0]; // as Unity leaves a serialized array: empty until Start fills it
		health.sheildGrey = new Sprite { name = "ShieldGrey" };
		health.shield = new Sprite { name = "Shield" };
		health.healthItem = Engine.Prefab(Build.Image("ShieldItem", null).gameObject);

		ScoreHandler score = Build.Add<ScoreHandler>("Score", root);
		score.gameObject.AddComponent<RectTransform>();
		score.scoreText = Build.Text("Data", score.transform);
		score.unitText = (RectTransform)Build.Text("Unit", score.transform, "CM_DATA_UNIT").transform;

		MobileHandler mobile = Build.Add<MobileHandler>("Mobile", root);
		mobile.gameObject.AddComponent<CanvasGroup>();
		mobile.gameObject.AddComponent<RectTransform>();
		Image phone = Build.Image("Phone", mobile.transform);
		phone.gameObject.AddComponent<Button>().onClick.AddListener(mobile.OnScanClick);
		mobile.centerImage = phone.gameObject;
		mobile.menuItem = MissionPrefab();
		mobile.scanCircle = Engine.Prefab(Build.Add<ScanCircle>("ScanCircle").gameObject);
		mobile.scanCircle.AddComponent<Image>();

		Image achievButton = Build.Image("AchievButton", root);
		Build.Image("NewDot", achievButton.transform).gameObject.AddComponent<DotAnimation>();
		Image back = Build.Image("Back", root);
		Image reply = Build.Image("ReplyBubble", root);
		reply.rectTransform.sizeDelta = new Vector2(600, 120);
		Text replyText = Build.Text("Text", reply.transform);
		((RectTransform)replyText.transform).sizeDelta = new Vector2(560, 100);
		replyText.fontSize = 32;
		GameObject ftp = Build.Image("FTPButton", root).gameObject;
		CanvasGroup achievements = Build.Group("Achievements", root);
		Build.Image("AllHVT", achievements.transform).gameObject.SetActive(false);
		GameObject dot = Engine.Prefab(Build.Image("Dot", null).gameObject);
		Build.Text("Number", dot.transform);
		for (int id = 0; id < 18; id++) Tile(id, achievements.transform, dot);
		GameObject adButton = Build.Image("AdButton", root).gameObject;
		adButton.AddComponent<AdInterstitialLoad>().hh = health;

		CanvasGroup end = Build.Group("EndText", root);
		EndGameAnim anim = end.gameObject.AddComponent<EndGameAnim>();
		anim.enabled = false;
		for (int i = 1; i <= 6; i++) Build.Text("Msg" + i, end.transform, "CM_END_" + i);
		anim.topMsg = Build.Text("Top", end.transform, "CM_END_TOP");
		anim.breacher = Build.Group("Breacher", end.transform);
		anim.botMsg = Build.Text("Bottom", end.transform, "CM_END_BOT");
		anim.buttons = Build.Group("Buttons", end.transform);
		GameObject end1 = Build.Image("Continue", anim.buttons.transform).gameObject;
		Build.Text("Label", end1.transform, "CM_END_CONTINUE");
		GameObject end2 = Build.Image("Restart", anim.buttons.transform).gameObject;
		Build.Text("Label", end2.transform, "CM_END_RESTART");
		mobile.fadeImg = Build.Image("Fade", root);
		mobile.fadeImg.color = Color.clear;

		CampaignMenuUIHandler ui = root.gameObject.AddComponent<CampaignMenuUIHandler>();
		(ui.bgImage, ui.achievementsButtonImage, ui.backButton, ui.mobile, ui.health, ui.score) = (bg, achievButton, back, mobile, health, score);
		(ui.chatBubbleReply, ui.chatBubbleReplyText, ui.FTPButton, ui.achievements) = (reply, replyText, ftp, achievements);
		(ui.achievButton, ui.adButton, ui.endText, ui.endButton1, ui.endButton2) = (achievButton.rectTransform, adButton, end, end1, end2);
		Wire(achievButton.gameObject, ui.OnAchievButtonClicked);
		Wire(back.gameObject, ui.BackButtonHandler);
		Wire(ftp, ui.FTPButtonClicked);
		Wire(adButton, adButton.GetComponent<AdInterstitialLoad>().ShowAd);
		Wire(end1, ui.ContinueBreachingHandler);
		Wire(end2, ui.EndGameHandler);
	}

	static void Wire(GameObject g, UnityEngine.Events.UnityAction call) => g.AddComponent<Button>().onClick.AddListener(call);

	// MissionItem: child 0 its line, child 1 its icon (a Button; MobileHandler grows child 1 when tapped).
	static GameObject MissionPrefab() {
		MissionItem item = Build.Add<MissionItem>("MissionItem");
		item.gameObject.AddComponent<RectTransform>();
		item.missionLine = Build.Image("Line", item.transform).gameObject;
		item.missionIcon = Build.Image("Target", item.transform).gameObject;
		item.missionIcon.AddComponent<Button>();
		return Engine.Prefab(item.gameObject);
	}

	// Upgrade tiles' labels: UP_NAME<n> as the upgrade screen names them, by tile ID 2..9 and 17.
	static readonly int[] upgradeName = { 8, 5, 7, 3, 6, 2, 4, 1, 0, 0, 0, 0, 0, 0, 0, 9 };
	static readonly string[] missionName = { "SMS", "EMAIL", "PROFILE", "SOCIAL", "NETWORK", "PC", "HVT" };

	// One AchievementItem with the children its ID's code indexes: rank (0), rank bar (1), upgrade
	// level ring (2-9, 17), mission progress bar with dots (10-15), HVT ring (16).
	static void Tile(int id, Transform parent, GameObject dot) {
		AchievementItem tile = Build.Add<AchievementItem>("Achievement" + id, parent);
		tile.gameObject.AddComponent<RectTransform>();
		(tile.ID, tile.dot, tile.bg2, tile.bg3) = (id, dot, new Sprite { name = "Bar2" }, new Sprite { name = "Bar3" });
		Transform t = tile.transform;
		if (id == 0) {
			Build.Text("Rank", t);
			Build.Image("RankIcon", t);
		} else if (id == 1) {
			Build.Image("Icon", t);
			Transform bar = Bar(t);
			Build.Text("Rank", bar);
			Build.Text("NextRank", bar);
		} else if (id < 10 || id == 17) {
			Build.Image("Icon", t);
			Build.Image("Frame", t);
			Build.Text("Percent", t);
			Transform ring = Build.Image("Ring", t).transform;
			Build.Image("RingBack", ring);
			Build.Image("RingFill", ring);
			Build.Text("Name", t, "UP_NAME" + upgradeName[id - 2]);
		} else {
			Build.Text("Name", t, "CM_ACHIEV_" + missionName[id - 10]);
			Build.Image("Icon", t);
			Build.Image("Frame", t);
			if (id < 16) Bar(t);
			else Build.Image("RingFill", Build.Image("Ring", t).transform);
		}
	}

	// A 400-wide bar (child 1 or 3 of its tile) with its fill overlay as child 0.
	static Transform Bar(Transform tile) {
		Image bar = Build.Image("Bar", tile);
		bar.rectTransform.sizeDelta = new Vector2(400, 20);
		Build.Image("Fill", bar.transform).rectTransform.sizeDelta = new Vector2(400, 20);
		return bar.transform;
	}
}
