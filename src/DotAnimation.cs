/*
 * Makes a dot blink by cycling its Image alpha in the theme colour every frame until disabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class DotAnimation : MonoBehaviour {

    Coroutine curCoroutine;

    void Start()
    {
        curCoroutine = StartCoroutine(Blink());
    }

    IEnumerator Blink()
    {
        float curTime = 0;
        // The colour is read once, so a later theme change is not picked up.
        Color curCol = PlayerPreferences.pp.themeColor;
        Color normCol;
        Image im = gameObject.GetComponent<Image>();

        while (true)
        {
            curTime += Time.deltaTime * 4f;
            
            // Alpha follows a sine wave, one cycle about every 1.57 seconds. For half of each
            // cycle the value is below zero.
            float alpha = Mathf.Sin(curTime);

            normCol = new Color(curCol.r, curCol.g, curCol.b, alpha);
            im.color = normCol;

            yield return null;
        }
    }

    void OnDisable()
    {
        if(curCoroutine != null)
        {
            StopCoroutine(curCoroutine);
        }
    }
}
