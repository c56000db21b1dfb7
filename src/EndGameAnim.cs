/*
 * Plays a timed end-of-game sequence on UI elements. Six child texts each rise, fade in and fade
 * out one after another. Then a CanvasGroup named breacher, the top text, the bottom text and the
 * button group fade in one at a time. Start hides all of these, and RunEndAnim, called from
 * outside, runs the whole chain as coroutines and lets the buttons take clicks only at the very
 * end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndGameAnim : MonoBehaviour
{
    public Text topMsg;
    public CanvasGroup breacher;
    public Text botMsg;
    public CanvasGroup buttons;
    [SerializeField]
    public List<Text> msgs = new List<Text>();

    int dist = 30;

    // Start is called before the first frame update
    void Start()
    {
        // Takes the first six children as the message texts, so this object needs at least six
        // children, each with a Text. msgs[i] is the child just added only when the list starts
        // empty.
        for (int i = 0; i < 6; ++i)
        {
            msgs.Add(transform.GetChild(i).GetComponent<Text>());
            msgs[i].color = Color.clear; 

        }
        topMsg.color = Color.clear;
        botMsg.color = Color.clear;
        breacher.alpha = 0;
        buttons.alpha = 0;
    }

    public void RunEndAnim()
    {
        StartCoroutine(RunAnim());
    }

    IEnumerator RunAnim()
    {
        yield return null;
        for(int i=0; i < 6; ++i)
        {
            // Waiting on each nested coroutine plays the messages strictly in turn. Each message
            // lasts about five seconds, so the six take about thirty before the fades begin.
            yield return StartCoroutine(RunMessage(msgs[i]));
        }
        float curTime = 0.0f;
        // Each fade clamps its time to 1 so its last frame lands on full opacity exactly. The four
        // fades run one after another, about a second each.
        while(curTime < 1)
        {
            curTime += Time.deltaTime;
            if (curTime > 1)
            {
                curTime = 1;
            }
            breacher.alpha = curTime;
            yield return null;
        }

        curTime = 0.0f;
        while (curTime < 1)
        {
            curTime += Time.deltaTime;
            if (curTime > 1)
            {
                curTime = 1;
            }
            topMsg.color = new Color(1,1,1, curTime);
            yield return null;


        }

        curTime = 0.0f;
        while (curTime < 1)
        {
            curTime += Time.deltaTime;
            if (curTime > 1)
            {
                curTime = 1;
            }
            botMsg.color = new Color(1, 1, 1, curTime);
            yield return null;

        }
        curTime = 0.0f;
        while (curTime < 1)
        {
            curTime += Time.deltaTime;
            if (curTime > 1)
            {
                curTime = 1;
            }
            buttons.alpha = curTime;
            yield return null;

        }

        buttons.blocksRaycasts = true;
        buttons.interactable = true;
    }


    IEnumerator RunMessage(Text msg)
    {
        RectTransform rt = msg.GetComponent<RectTransform>();
        // With dist at 30, the text moves in three phases that join up: it rises from -340 to -310
        // while fading in over 1 s, drifts to -220 over 3 s, then reaches -190 while fading out
        // over 1 s. Each phase starts where the last one ended; at the start of the second, -340 +
        // 0 + 30 = -310.
        rt.anchoredPosition = new Vector3(0, -340);

        float curTime = 0.0f;
        while(curTime < 1.0f)
        {
            curTime += Time.deltaTime;
            if (curTime > 1)
            {
                curTime = 1;
            }
            rt.anchoredPosition = new Vector3(0, -340 + dist * curTime);
            msg.color = new Color(1,1,1, curTime);
            yield return null;
        }
        msg.color = Color.white;

        curTime = 0.0f;
        while(curTime < 3.0f)
        {
            curTime += Time.deltaTime;
            if (curTime > 3.0f)
            {
                curTime = 3.0f;
            }
            rt.anchoredPosition = new Vector3(0, -340 + dist * curTime + dist);
            yield return null;
        }


        curTime = 0.0f;
        while (curTime < 1.0f)
        {
            curTime += Time.deltaTime;
            if (curTime > 1)
            {
                curTime = 1;
            }
            rt.anchoredPosition = new Vector3(0, -340 + 4 * dist + dist * curTime);
            msg.color = new Color(1, 1, 1, 1 - curTime); 
            yield return null;
        }
        msg.color = Color.clear;
    }
   
}
