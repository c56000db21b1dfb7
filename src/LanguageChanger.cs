/*
 * Refreshes every listed localized text after a language switch, calling each one's ChangeText in
 * turn.
 */
using UnityEngine;

using System.Collections.Generic;

public class LanguageChanger : MonoBehaviour {

    public List<LocalizationUIText> texts;

    public void ChangeLanguageOnTexts()
    {
        foreach (LocalizationUIText t in texts)
        {
            t.ChangeText();
        }
    }
}
