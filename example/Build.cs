// Small helpers the scene builders share: objects set up as an inspector would leave them.
using UnityEngine;
using UnityEngine.UI;

public static class Build {
	public static GameObject Go(string name, Transform parent = null) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	// A new object named name under parent, holding a T (and what T requires).
	public static T Add<T>(string name, Transform parent = null) where T : Component => Go(name, parent).AddComponent<T>();

	// A Text; with a key, also the LocalizationUIText that fills it in the current language.
	public static Text Text(string name, Transform parent, string key = null) {
		Text t = Add<Text>(name, parent);
		if (key != null) t.gameObject.AddComponent<LocalizationUIText>().key = key;
		return t;
	}

	public static Image Image(string name, Transform parent) => Add<Image>(name, parent);

	// A panel: a CanvasGroup over an Image.
	public static CanvasGroup Group(string name, Transform parent) {
		CanvasGroup g = Add<CanvasGroup>(name, parent);
		g.gameObject.AddComponent<Image>();
		return g;
	}
}
