/*
 * One entry in an upgrade list. Start tints the background and version label with the saved theme
 * color, and SetupUpgrade fills the icon and texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour
{
    public Text name;
    public Text version;
    public Text desc;

    public Image icon;

    private void Start()
    {
        UpdateColors();
    }

    private void UpdateColors()
    {
        GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
        version.color = PlayerPreferences.pp.themeColor;
        // The description uses a fixed light gray, regardless of theme.
        desc.color = new Color(0.7f, 0.7f, 0.7f);
    }

    public void SetupUpgrade(Sprite ico, string n, string ver, string d)
    {
        icon.sprite = ico;
        // Resizes the icon to the sprite's own pixel size.
        icon.SetNativeSize();
        name.text = n;
        version.text = ver;
        desc.text = d;
    }
}
