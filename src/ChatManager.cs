/*
 * Plays one conversation as a timed sequence of chat bubbles. RunChat starts a coroutine that, for
 * each message, loads the localized text and spawns a bubble through SpawnBubble. It then scrolls
 * the parent up by the height that bubble added and waits the message's showDuration. verticalDist
 * is the running total of bubble heights, shared by SpawnBubble and the scroll step. At the end,
 * the coroutine fades the sound and asks ChatUIHandler to leave the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatManager : MonoBehaviour
{
    public int conversationNum;
    public RectTransform parent;
    public GameObject bubblePrefab;
	public ChatDB chatDatabase;
    private Sprite textbox;
    private Sprite textboxReply;
    private float verticalDist;
    

    private void Start()
    {
        AudioHandler.ah.UpdateSounds();
        UpdateColors();
    }
    public void UpdateColors()
    {
        textbox = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath + "Menu/textbox");
        textboxReply = Resources.Load<Sprite>(PlayerPreferences.pp.texturesPath + "Menu/textboxreply");
    }

	public void RunChat()
	{
        StartCoroutine(Chatting());
	}

	IEnumerator Chatting()
	{
        yield return new WaitForSeconds(0.5f);
		var conversation = chatDatabase.conversations[PlayerPreferences.pp.conversationNumber].conversation;
		int i = 0;
        // Keys follow CHAT_CONV{n+1}_{i+1}, so conversation 0, message 3 reads CHAT_CONV1_3.
        string convKey = "CHAT_CONV" + (PlayerPreferences.pp.conversationNumber + 1) + "_";
        int chatSize = CampaignData.conversationLengths[PlayerPreferences.pp.conversationNumber];
		while (i < chatSize)
		{
            Message curMsg = conversation[i];
            // The localized text is written back into the shared Message object.
            curMsg.message = LanguageManager.Instance.GetText(convKey + (i+1));
            float distOld = verticalDist;
            if (curMsg.reply)
            {
                SpawnBubble(curMsg.message, true, textboxReply);
            }
            else
            {
                SpawnBubble(curMsg.message, false, textbox);
            }

            float curTime = 0;
            Vector2 curPos = parent.anchoredPosition;
            // The scroll target is raised by exactly the height the new bubble just added.
            Vector2 desPos = curPos + new Vector2(0, verticalDist - distOld);
            AudioHandler.ah.PlaySound(E_SoundType.Bubble);
            while (curTime < 1)
            {
                // Advancing five units per second makes the slide last about 0.2 seconds, and the
                // last step snaps exactly to the target.
                curTime += Time.deltaTime * 5;
                if (curTime > 1)
                {
                    parent.anchoredPosition = desPos;
                    break;
                }
                parent.anchoredPosition = curPos * (1 - curTime) + desPos * curTime;
                yield return null; 
            }
            yield return new WaitForSeconds(curMsg.showDuration);
			i++;
		}
        AudioHandler.ah.FadeSoundOut();
        ChatUIHandler.uiHandle.SwitchScene();
	}

    public void SpawnBubble(string text, bool reply, Sprite img)
    {
        GameObject bub = Instantiate(bubblePrefab, new Vector3(0, 0, 0), Quaternion.identity);
        bub.transform.SetParent(parent.transform);
        RectTransform bubRT = bub.GetComponent<RectTransform>();
        // Each bubble is placed below all earlier ones, and verticalDist then grows by the height
        // SetBubble returns.
        bubRT.anchoredPosition = Vector2.zero - new Vector2(0, verticalDist);
        bubRT.localScale = Vector3.one;
        verticalDist += bub.GetComponent<ChatBubble>().SetBubble(text, reply, img);
    }


}
