/*
 * Drives random flicker bursts on a list of FlickerAnimation targets for as long as the object
 * lives. Start launches an endless coroutine. It waits 2 seconds, then repeatedly pauses 1–9
 * seconds and fires a burst of randomly chosen targets spaced 0.1–0.5 seconds apart. On the scene
 * named Menu_Main, each burst also plays the flick sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FlickerHandler : MonoBehaviour
{
    public List<FlickerAnimation> flickers;
    public int maxFlickItems;

    private int flickerListLength;

    void Start()
    {
        // The coroutine runs here only up to its first 2-second wait, so flickerListLength is set
        // before any target is picked.
        StartCoroutine(Flick());
        flickerListLength = flickers.Count;
    }

    System.Collections.IEnumerator Flick()
    {
        yield return new WaitForSeconds(2);

        while (true)
        {
            yield return new WaitForSeconds(Random.Range(1, 10));

            // Integer Random.Range excludes the maximum, so a burst has 1 to maxFlickItems − 1
            // targets; with maxFlickItems 4 that is 1–3.
            int flickCount = Random.Range(1, maxFlickItems);

            if(SceneManager.GetActiveScene().name == "Menu_Main")
            {
                AudioHandler.ah.PlaySound(E_SoundType.Flick);
            }

            for (int i = 0; i < flickCount; i++)
            {
                // The same target can be picked more than once; FlickerItem and FlikerItemText
                // ignore a call while their own animation is still running.
                flickers[Random.Range(0, flickerListLength)].RunAnimation();
                yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
            }
        }
    }

    /// <summary>
    /// Fires a whole burst in one frame and always plays the sound, with no delay between targets.
    /// </summary>
    void FlickSome()
    {
        AudioHandler.ah.PlaySound(E_SoundType.Flick);
        int flickCount = Random.Range(1, maxFlickItems);

        for (int i = 0; i < flickCount; i++)
        {
            flickers[Random.Range(0, flickerListLength)].RunAnimation();
        }
    }
}
