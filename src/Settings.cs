/*
 * Mirrors stored preferences from PlayerPreferences.pp onto the settings screen. It sets sprites
 * for the sound and tip buttons and localized labels for language, theme and sensitivity, each
 * fetched by key from LanguageManager. Start fills everything once, and the public setters can be
 * called again to refresh one widget after its preference changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public Image musicButton;
    public Image tipButton;

    public Text languageText;
    public Text themeText;
    public Text sensitivityText;

    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite tipOn;
    public Sprite tipOff;

    public GameObject restorePurch;

    private void Start()
    {
        if (PlayerPreferences.pp.soundOn)
        {
            musicButton.sprite = soundOn;
        }
        else
        {
            musicButton.sprite = soundOff;
        }

        // The tip sprite set here is replaced by SetTipText at the end of Start, which picks
        // tipOff or tipOn from the same flag.
        if (PlayerPreferences.pp.dontShowWarning)
        {
            tipButton.sprite = tipOff;
        }
        else
        {
            tipButton.sprite = tipOff;
        }

        SetLanguageText();
        SetThemeText();
        SetSensitivityText();
        SetTipText();
    }

    /// <summary>
    /// Language ids 0–4 map to keys MM_SET_LANG1 through MM_SET_LANG5; any other id leaves the
    /// label's current text unchanged.
    /// </summary>
    public void SetLanguageText()
    {
        switch(PlayerPreferences.pp.curLanguageID)
        {
            case 0:
                languageText.text = LanguageManager.Instance.GetText("MM_SET_LANG1");
                break;
            case 1:
                languageText.text = LanguageManager.Instance.GetText("MM_SET_LANG2");
                break;
            case 2:
                languageText.text = LanguageManager.Instance.GetText("MM_SET_LANG3");
                break;
            case 3:
                languageText.text = LanguageManager.Instance.GetText("MM_SET_LANG4");
                break;
            case 4:
                languageText.text = LanguageManager.Instance.GetText("MM_SET_LANG5");
                break;
        }
    }

    /// <summary>
    /// Each listed theme has its own key, with Green using MM_SET_THEME5; a theme not listed here
    /// leaves the label unchanged.
    /// </summary>
    public void SetThemeText()
    {
        switch(PlayerPreferences.pp.theme)
        {
            case E_Theme.Blue:
                themeText.text = LanguageManager.Instance.GetText("MM_SET_THEME1");
                break;
            case E_Theme.Orange:
                themeText.text = LanguageManager.Instance.GetText("MM_SET_THEME2");
                break;
            case E_Theme.Red:
                themeText.text = LanguageManager.Instance.GetText("MM_SET_THEME3");
                break;
            case E_Theme.Green:
                themeText.text = LanguageManager.Instance.GetText("MM_SET_THEME5");
                break;
        }
    }

    /// <summary>
    /// Values 0 and 1 share the SENSITIVITY1 label, 2 shows SENSITIVITY3 and 3 shows SENSITIVITY2.
    /// Any other value leaves the text as it was.
    /// </summary>
    public void SetSensitivityText()
    {
        switch(PlayerPreferences.pp.joystickSensitivity)
        {
            case 0:
            case 1:
                sensitivityText.text = LanguageManager.Instance.GetText("MM_SET_SENSITIVITY1");
                break;
            case 2:
                sensitivityText.text = LanguageManager.Instance.GetText("MM_SET_SENSITIVITY3");
                break;
            case 3:
                sensitivityText.text = LanguageManager.Instance.GetText("MM_SET_SENSITIVITY2");
                break;
        }
    }

    /// <summary>
    /// The button shows tipOn while warnings are still shown and tipOff once dontShowWarning is
    /// set.
    /// </summary>
    public void SetTipText()
    {
        if(PlayerPreferences.pp.dontShowWarning)
        {
            tipButton.sprite = tipOff;
        }
        else
        {
            tipButton.sprite = tipOn;
        }
    }

    /// <summary>
    /// Reads soundOn at call time, so call it after the preference has been changed.
    /// </summary>
    public void UpdateSoundButton()
    {
        if(PlayerPreferences.pp.soundOn)
        {
            musicButton.sprite = soundOn;
        }
        else
        {
            musicButton.sprite = soundOff;
        }
    }
}
