/*
 * Flickers a UI Text by inserting one random ASCII character at a random position, 2–4 times for
 * six frames each, then restoring the original string. A run starts only when none is in progress
 * and the GameObject is active, since Unity cannot start a coroutine on an inactive object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlikerItemText : FlickerAnimation
{
    private bool animRunning;

    void Start()
    {
    }
    void Update()
    {
        
    }

    public override void RunAnimation()
    {
        if(!animRunning && this.gameObject.active)
        {
            animRunning = true;            
            StartCoroutine(RunAnim());
        }
    }

    IEnumerator RunAnim()
    {
        Text text = GetComponent<Text>();
        var origText = text.text;
        int numOfFlickImgs = Random.Range(2, 5);
        var count = 0;
        while (count < numOfFlickImgs)
        {
            // Each step rebuilds from origText, so the shown string is always the original plus
            // exactly one character. For example, "ABC" with index 1 and char 'x' gives "AxBC". An
            // empty text gives index 0 and shows only the random character.
            int index = Random.Range(0, origText.Length);
            text.text = origText.Substring(0, index)+ (char)Random.Range(0, 128)+origText.Substring(index, origText.Length-index);
            // Each altered string stays on screen for six frames before the next one replaces it.
            var count2 = 6;
            while (count2 > 0)
            {
                count2--;
                yield return 0;
            }
            count++;
        }

        text.text = origText;

        animRunning = false;
    }
}
