// Menu_Results: the results screen after a campaign run (CampaignResultsUIHandler and the parts it reads).
using UnityEngine;
using UnityEngine.UI;

public static class MenuResultsScene {
	public static void Create() {
		// Score and health are made first, so their Start runs before the handler's Start fills them.
		ScoreHandler score = Build.Add<ScoreHandler>("Score");
		// The score Text and the Unit label are children 0 and 1 of the score object.
		score.scoreText = Build.Text("ScoreText", score.transform);
		Text unit = Build.Text("Unit", score.transform);
		// The unit is written directly and has no key, so a language change does not touch it.
		unit.text = "MB";
		score.unitText = (RectTransform)unit.transform;
		HealthHandler health = Build.Add<HealthHandler>("Health");
		// Only the item prefab is set; no lives array or sprites are given here.
		health.healthItem = Engine.Prefab(Build.Image("HealthItem", null).gameObject);

		// Created after score and health, so they keep their earlier places in creation order.
		CampaignResultsUIHandler cr = Build.Add<CampaignResultsUIHandler>("Results");
		Transform root = cr.transform;
		cr.score = score; cr.health = health;
		cr.bgImage = Build.Image("BG", root);
		// SetParent with false keeps their local layout. BG is added first, so score and health
		// become root children 1 and 2 and Panel is child 3.
		score.transform.SetParent(root, false);
		health.transform.SetParent(root, false);
		Transform panel = Build.Go("Panel", root).transform;        // child 3: hidden at game over
		Transform circle = Build.Go("Circle", panel).transform;
		cr.fillCircle = Build.Image("FillCircle", circle);
		cr.dataAmmount = Build.Text("DataAmount", circle);
		cr.staticText = Build.Text("StaticText", panel);
		cr.circleHolder = Build.Go("CircleHolder", panel);
		// Three NumberCircle images, each with its own CircleMovement.
		for (int i = 0; i < 3; i++) Build.Image("NumberCircle", cr.circleHolder.transform).gameObject.AddComponent<CircleMovement>();
		ResultItems ri = cr.resItems = Build.Add<ResultItems>("ResultItems", panel);
		ri.smsText = Build.Text("Sms", ri.transform); ri.docText = Build.Text("Doc", ri.transform);
		ri.mailText = Build.Text("Mail", ri.transform); ri.picText = Build.Text("Pic", ri.transform);
		ri.mp3Text = Build.Text("Mp3", ri.transform); ri.passText = Build.Text("Pass", ri.transform);
		UploadMeter meter = Build.Add<UploadMeter>("UploadMeter", panel);
		Build.Image("MeterBG", meter.transform);
		// One RectTransform is both the handler's slider and the meter's bar.
		cr.slider = meter.meter = Build.Image("Meter", meter.transform).rectTransform;
		meter.rankLow = Build.Text("RankLow", meter.transform);
		meter.rankHigh = Build.Text("RankHigh", meter.transform);
		// Rankup is a bare CanvasGroup with no Image. Its children are the two sides, the two
		// ScanCircles, the rank image and the rank text, in that order.
		cr.rankup = Build.Add<CanvasGroup>("Rankup", panel);
		Transform rk = cr.rankup.transform;
		Build.Image("Left", rk); Build.Image("Right", rk);
		Build.Image("Scan1", rk).gameObject.AddComponent<ScanCircle>();
		Build.Image("Scan2", rk).gameObject.AddComponent<ScanCircle>();
		Build.Image("RankImage", rk); Build.Text("RankText", rk);
		cr.chatBubble1 = Bubble("ChatBubble", panel);
		cr.chatBubble2 = Bubble("ChatBubbleReply", panel);
		cr.rootKitUI = Build.Go("RootKit", panel);
		Build.Text("RootKitText", cr.rootKitUI.transform); Build.Image("RootKitIcon", cr.rootKitUI.transform);
		AdInterstitialLoad ad = Build.Add<AdInterstitialLoad>("AdBubble", panel);
		// The ad bubble's hh is the same HealthHandler the handler shows.
		ad.hh = health;
		cr.adBubble = ad.gameObject;
		ad.gameObject.AddComponent<Button>().onClick.AddListener(ad.ShowAd);
		Build.Text("AdText", ad.transform, "RS_AD");
		// The result button has no Image, only a Button wired to OnResultClick, so "tap
		// ResultButton" calls it.
		cr.button = Build.Add<Button>("ResultButton", panel);
		cr.button.onClick.AddListener(cr.OnResultClick);
		Build.Text("TapText", cr.button.transform, "RS_TAP");

		// GameOver is added after Panel and is root child 4.
		GameOverAnim over = Build.Add<GameOverAnim>("GameOver", root);
		cr.gameOver = over.gameObject;
		cr.skullImg = Build.Image("Skull", over.transform);
		over.skull = cr.skullImg.rectTransform;
		over.text1 = Build.Text("GameOver1", over.transform, "RS_GAMEOVER1");
		over.text2 = Build.Text("GameOver2", over.transform, "RS_GAMEOVER2");
		over.text3 = Build.Text("GameOver3", over.transform, "RS_GAMEOVER3");
		// Tapping the game-over screen calls the handler's GameOver.
		over.gameObject.AddComponent<Button>().onClick.AddListener(cr.GameOver);
	}

	// A chat bubble: an Image with its Text as child 0, wide enough to wrap a line.
	static Image Bubble(string name, Transform parent) {
		Image img = Build.Image(name, parent);
		img.rectTransform.sizeDelta = new Vector2(500, 120);
		((RectTransform)Build.Text("Text", img.transform).transform).sizeDelta = new Vector2(460, 0);
		return img;
	}
}
