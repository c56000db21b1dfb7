/*
 * Draws one expanding ring for the phone scan. It grows from 1×1, fades as it widens, and destroys
 * itself once it reaches the requested size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScanCircle : MonoBehaviour
{
    void Awake()
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(1f, 1f);
    }

    public void StartScan(float desSize, float speed)
    {
        GetComponent<Image>().color = PlayerPreferences.pp.themeColor;

        StartCoroutine(Scan(desSize, speed));
    }

    /// <summary>
    /// The ring grows by speed units per frame, regardless of frame time, with alpha 1 −
    /// width/desSize. For example, with desSize 800 and speed 8 the width passes 800 after 100
    /// frames, and then the object is destroyed.
    /// </summary>
    IEnumerator Scan(float desSize, float speed)
    {
        Image img = this.GetComponent<Image>();
        RectTransform size = this.GetComponent<RectTransform>();

        float alphaStep = 1f / desSize;
        while (size.sizeDelta.x < desSize)
        {
            size.sizeDelta += new Vector2(speed, speed);

            img.color = new Color(img.color.r, img.color.g, img.color.b, 1 - alphaStep * (size.sizeDelta.x));
            yield return null;
        }
        Destroy(this.gameObject);
        yield return null;
    }
}
