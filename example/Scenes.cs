// The scene builders, by scene name. "Splash" is the first scene; the scripts load the others by name.
// A scene with no builder loads empty. Each builder is a static class example/Scenes/<Name>Scene.cs
// with a Create() method, registered here in one line.
using UnityEngine;

public static class Scenes {
	public static void RegisterAll() {
		Engine.RegisterScene("Splash", SplashScene.Create);
		Engine.RegisterScene("Menu_Main", MenuMainScene.Create);
		Engine.RegisterScene("Menu_Results", MenuResultsScene.Create);
		Engine.RegisterScene("Menu_Upgrade", MenuUpgradeScene.Create);
		Engine.RegisterScene("Chat", ChatScene.Create);
		Engine.RegisterScene("Menu_Campaign", MenuCampaignScene.Create);
		Engine.RegisterScene("Minigame", MinigameScene.Create);
	}
}
