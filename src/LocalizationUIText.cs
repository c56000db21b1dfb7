/*
 * Sets its Text to the current language's string for the key, both on Start and on request.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizationUIText : MonoBehaviour {

    public string key;

    void Start()
    {
        ChangeText();
    }

    public void ChangeText()
    {
        GetComponent<Text>().text = LanguageManager.Instance.GetText(key);
    }
}
