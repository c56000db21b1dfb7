/*
 * Fades a full-screen black Image from opaque to clear: after 0.2 seconds, alpha falls over one
 * second measured with Time.time, and a final step sets it to exactly 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(FadeOutFunc());
    }

    IEnumerator FadeOutFunc()
    {
        GetComponent<Image>().color = new Color(0, 0, 0, 1);
        yield return new WaitForSeconds(0.2f);
        float startTime = Time.time;
        float curTime = 0;
        while (curTime < 1)
        {
            curTime = Time.time - startTime;
            GetComponent<Image>().color = new Color(0, 0, 0, 1-curTime);
            yield return null;
        }
        GetComponent<Image>().color = new Color(0, 0, 0, 0);
    }
}
