// The Chat scene: the story conversation for pp.conversationNumber, bubble by bubble (ChatManager with
// its ChatDB and bubble prefab), the background/bubbles/fade children ChatUIHandler indexes, ChatDoubleClick.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class ChatScene {
	public static void Create() {
		ChatUIHandler ui = Build.Add<ChatUIHandler>("ChatUI");
		Build.Image("Background", ui.transform);
		RectTransform bubbles = Build.Add<RectTransform>("Bubbles", ui.transform);
		Build.Image("Fade", ui.transform).color = Color.clear;

		ChatManager chat = ui.chatManager = Build.Add<ChatManager>("ChatManager");
		chat.parent = bubbles;
		chat.bubblePrefab = BubblePrefab();
		// Scene data: each conversation's lines alternate between the contact and the player's reply
		// (as the CHAT_CONV texts are written); a contact line stays 1.5 s, a reply 1 s.
		chat.chatDatabase = chat.gameObject.AddComponent<ChatDB>();
		chat.chatDatabase.conversations = new List<Conversation>();
		foreach (int length in CampaignData.conversationLengths) {
			Conversation c = new Conversation();
			for (int i = 0; i < length; i++)
				c.conversation.Add(new Message { reply = i % 2 == 1, showDuration = i % 2 == 1 ? 1f : 1.5f });
			chat.chatDatabase.conversations.Add(c);
		}
		ui.gameObject.AddComponent<ChatDoubleClick>().chatUI = ui;
	}

	// ChatBubble: its bubble Image (sized by SetBubble) holding the content Text.
	static GameObject BubblePrefab() {
		ChatBubble b = Build.Add<ChatBubble>("ChatBubble");
		b.gameObject.AddComponent<RectTransform>();
		Image bubble = Build.Image("Bubble", b.transform);
		bubble.rectTransform.sizeDelta = new Vector2(600, 120);
		b.bubble = bubble.gameObject;
		b.content = Build.Text("Content", bubble.transform);
		((RectTransform)b.content.transform).sizeDelta = new Vector2(560, 100);
		b.content.fontSize = 32;
		return Engine.Prefab(b.gameObject);
	}
}
