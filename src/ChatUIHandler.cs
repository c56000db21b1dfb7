/*
 * Drives the chat scene. Awake registers this instance in the static uiHandle and takes the
 * background, bubble container and fade image from children 0, 1 and 2, so the hierarchy must keep
 * that order. Start loads the background and starts the chat. SwitchScene can be reached from the
 * end of the chat, a double tap or Escape, and it fades the screen to black and loads
 * Menu_Campaign.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChatUIHandler : MonoBehaviour
{
    public static ChatUIHandler uiHandle;

    private Image bgImage;
    private Image fadeOut;
    private RectTransform bubbles;

    private float moveDelta = 120;
    
    public ChatManager chatManager;

    void Awake()
    {
        uiHandle = this;
        bgImage = transform.GetChild(0).GetComponent<Image>();
        bubbles = transform.GetChild(1).GetComponent<RectTransform>();
        fadeOut = transform.GetChild(2).GetComponent<Image>();
    }

    void Start()
    {
        AdHandler.ah.ShowBannerAd();
        // Before the first mission ever played, one tutorial mission is set up: an Easy SMS
        // mission.
        if (PlayerPreferences.pp.missionsTotal == 0)
        {
            GenerateTutMission();
        }
        UpdateColors();
        chatManager.RunChat();
    }

    private void Update()
    {
        // On Android, Unity reports the back button as Escape, so that button also leaves the
        // chat.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SwitchScene();
        }
    }

    void GenerateTutMission()
    {
        int[] diffs = new int[1] { (int)E_MissionDifficulty.Easy };
        int[] types = new int[] { (int)E_MissionType.SMS };
        PlayerPreferences.pp.generatedMissionDifficulties = diffs;
        PlayerPreferences.pp.generatedMissionTypes = types;
        PlayerPreferences.pp.SaveData();
    }

    void UpdateColors()
    {
        bgImage.sprite = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath + "Menu/BG");
    }

    public void SwitchScene()
    {
        StartCoroutine(FadeOutFunc());
    }

    IEnumerator FadeOutFunc()
    {
        AudioHandler.ah.FadeSoundOut();
        fadeOut.color = new Color(0, 0, 0, 0);
        yield return new WaitForSeconds(0.2f);
        float curTime = 0;
        // After a 0.2 second pause, alpha rises with elapsed time for about one second, and it is
        // then set to exactly 1 because the last step can overshoot.
        while (curTime < 1)
        {
            curTime += Time.deltaTime;
            fadeOut.color = new Color(0, 0, 0, curTime);
            yield return null;
        }
        fadeOut.color = new Color(0, 0, 0, 1);
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("Menu_Campaign");
    }
}
