/*
 * Shows six per-category counts as theme-coloured text labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultItems : MonoBehaviour
{
    public Text smsText;
    public Text docText;
    public Text mailText;
    public Text picText;
    public Text mp3Text;
    public Text passText;

    public ResultItems()
    {}

    public void ChangeColor()
    {
        smsText.color = PlayerPreferences.pp.themeColor;
        docText.color = PlayerPreferences.pp.themeColor;
        mailText.color = PlayerPreferences.pp.themeColor;
        picText.color = PlayerPreferences.pp.themeColor;
        mp3Text.color = PlayerPreferences.pp.themeColor;
        passText.color = PlayerPreferences.pp.themeColor;
    }
    /// <summary>
    /// Reads indexes 0 to 5, so the array needs at least six entries. Appending string.Empty turns
    /// each int into its decimal text.
    /// </summary>
    public void SetText(int[] cat)
    {
        smsText.text = cat[0] + string.Empty;
        docText.text = cat[1] + string.Empty;
        mailText.text = cat[2] + string.Empty;
        picText.text = cat[3] + string.Empty;
        mp3Text.text = cat[4] + string.Empty;
        passText.text = cat[5] + string.Empty;
    }
}
