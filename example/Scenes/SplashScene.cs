// The first scene: the objects kept across scenes (save, sound, ads, Play Games) and the splash with
// its logo, warning panel (hidden until SplashScreen fades it in) and the panel's localized labels.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class SplashScene {
	public static void Create() {
		Build.Add<PlayerPreferences>("PlayerPreferences").gameObject.AddComponent<GooglePlayServices>();
		AudioHandler audio = Build.Add<AudioHandler>("AudioHandler");
		audio.music = audio.gameObject.AddComponent<AudioSource>();
		audio.music.clip = new AudioClip("Music");
		audio.effects = audio.gameObject.AddComponent<AudioSource>();
		audio.sounds = Array.ConvertAll(Enum.GetNames(typeof(E_SoundType)), n => new AudioClip(n));
		Build.Add<AdHandler>("AdHandler");

		SplashScreen splash = Build.Add<SplashScreen>("SplashScreen");
		splash.splashLogo = Build.Image("Logo", splash.transform);
		CanvasGroup panel = splash.warningPanel = Build.Group("WarningPanel", splash.transform);
		panel.alpha = 0f;
		panel.interactable = panel.blocksRaycasts = false;
		foreach (string name in new[] { "WARNING_TITLE", "WARNING_TEXT", "DONT_SHOW", "CONTINUE", "NAVIGATION_GUIDE", "FIREWALL_GUIDE" })
			Build.Text(name, panel.transform, "SPLASH_" + name);
		splash.langChanger = splash.gameObject.AddComponent<LanguageChanger>();
		splash.langChanger.texts = new List<LocalizationUIText>(panel.GetComponentsInChildren<LocalizationUIText>());
	}
}
