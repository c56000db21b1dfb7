/*
 * When it starts, tints its material white on HVT missions or the theme colour otherwise, keeping
 * the material's own alpha. Accessing Renderer.material gives this object its own material
 * instance.
 */
using UnityEngine;

public class SwitchColorChanger : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (PlayerPreferences.pp.lastMissionType == E_MissionType.HVT)
        {
            float alpha = GetComponent<Renderer>().material.color.a;
            GetComponent<Renderer>().material.color = new Color(1, 1, 1, alpha);
        }
        else
        {
            Color c = PlayerPreferences.pp.themeColor;
            float alpha = GetComponent<Renderer>().material.color.a;
            GetComponent<Renderer>().material.color = new Color(c.r, c.g, c.b, alpha);
        }

    }
}
