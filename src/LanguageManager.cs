using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Gives the texts of the current language, read from Resources/Languages/&lt;id&gt;. Until a
/// language is set, the first text asked for loads the saved one.
/// </summary>
public class LanguageManager {

	private static LanguageManager instance;
	public static LanguageManager Instance {
		get {
			if (instance == null)
				instance = new LanguageManager();
			return instance;
		}
	}

	private Dictionary<string, string> texts;

	public void SetLanguage(int id) {
		TextAsset asset = Resources.Load<TextAsset>("Languages/" + id);
		Language language = JsonUtility.FromJson<Language>(asset.text);
		texts = new Dictionary<string, string>();
		foreach (TextKeyValue kv in language.textKeyValueList) {
			texts[kv.key] = kv.value;
		}
	}

	/// <summary>
	/// A key the language lacks comes back as it is.
	/// </summary>
	public string GetText(string key) {
		if (texts == null)
			SetLanguage(PlayerPreferences.pp != null ? PlayerPreferences.pp.curLanguageID : 0);
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>
	/// The contact's line on the results screen, by the last mission's type and outcome.
	/// </summary>
	public string GetMessageText() {
		PlayerPreferences pp = PlayerPreferences.pp;
		return GetText("RESULT_MSG_" + pp.lastMissionType + (pp.lastMissionSucceeded ? "_SUCCESS" : "_FAIL"));
	}
}
