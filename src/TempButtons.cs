/*
 * Button callbacks that each switch the saved theme through PlayerPreferences.ChangeTheme.
 * SwitchToWhite selects the Green theme.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class TempButtons : MonoBehaviour {

    public TempButtons() { }

    public void SwitchToRed()
    {
        PlayerPreferences.pp.ChangeTheme(E_Theme.Red);
    }
    public void SwitchToBlue()
    {
        PlayerPreferences.pp.ChangeTheme(E_Theme.Blue);
    }
    public void SwitchToOrange()
    {
        PlayerPreferences.pp.ChangeTheme(E_Theme.Orange);
    }
    public void SwitchToWhite()
    {
        PlayerPreferences.pp.ChangeTheme(E_Theme.Green);
    }
}
