/*
 * Keeps the finish line's segment mesh black until AnimateFinishLine is called. The call then
 * starts the AccessGrantedAnimation on a child and fades the segments to white on HVT missions, or
 * to the theme colour otherwise.
 */
using UnityEngine;
using System.Collections;

public class FinishLineAnim : MonoBehaviour {


    public GameObject segments;
    bool rotating;

    // Use this for initialization
    void Start()
    {
        // Depends on a fixed child hierarchy four levels deep; a prefab without those children
        // throws here.
        segments = transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        segments.GetComponent<Renderer>().material.color = Color.black;
        rotating = false;
    }

    public void AnimateFinishLine()
    {
        transform.GetChild(0).GetChild(1).GetComponent<AccessGrantedAnimation>().StartAnim();
        StartCoroutine(LightUpSegments());
    }

    IEnumerator LightUpSegments()
    {
        Color desCol = Color.black;
        if (PlayerPreferences.pp.lastMissionType == E_MissionType.HVT)
        {
            desCol = Color.white;
        }
        else
        {
            desCol = PlayerPreferences.pp.themeColor;
        }
        float time = 0f;
        while (time < 1)
        {
            // At three times frame time the fade lasts about a third of a second. time can pass 1
            // on the last frame, so the exact colour is set after the loop.
            time += Time.deltaTime * 3;

            segments.GetComponent<Renderer>().material.color = Color.black * (1 - time) + desCol * time;
            yield return null;
        }
        segments.GetComponent<Renderer>().material.color = desCol;
    }
}
