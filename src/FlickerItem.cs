/*
 * Flickers a UI Image by swapping its sprite for 2–4 random picks from flickers, each held for
 * five frames, then restoring the original sprite. animRunning blocks a second run from starting
 * while one is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlickerItem : FlickerAnimation
{
    public List<Sprite> flickers;

    private bool animRunning;

    void Start()
    {
        animRunning = false;
    }

    public override void RunAnimation()
    {
        if(!animRunning)
        {
            animRunning = true;
            StartCoroutine(RunAnim());
        }
    }

    IEnumerator RunAnim()
    {
        Image im = GetComponent<Image>();
        // Captured before the swaps, so the image returns to the sprite it had when this run
        // started.
        Sprite origImg = im.sprite;
        // The integer range excludes 5, so there are 2 to 4 swaps, about 10–20 frames in all.
        int numOfFlickImgs = Random.Range(2, 5);
        var count = 0;
        while(count < numOfFlickImgs)
        {
            im.sprite = flickers[Random.Range(0, flickers.Count)];
            var count2 = 5;
            // yield return 0 waits one frame, so each chosen sprite stays visible for five frames.
            while(count2>0)
            {
                count2--;
                yield return 0;
            }
            count++;
        }

        im.sprite = origImg;

        animRunning = false;
    }
}
