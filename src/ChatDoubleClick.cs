/*
 * Treats two starts of the first touch less than 0.2 seconds apart as a double tap, which asks the
 * chat screen to leave the scene.
 */
using UnityEngine;

public class ChatDoubleClick : MonoBehaviour
{
    private float clickTime;
    public ChatUIHandler chatUI;

    private void Start()
    {
        // Starting in the past means the very first tap can never complete a double tap.
        clickTime = -5;
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            var t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                var curTime = Time.time;
                if (curTime - clickTime < 0.2f)
                    Doubleclick();
                else
                    clickTime = curTime;
            }
        }
    }

    private void Doubleclick()
    {
        chatUI.SwitchScene();
    }
}
