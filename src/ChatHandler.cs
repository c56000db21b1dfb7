/*
 * Defines the serializable data for scripted chats: each Message is one bubble, and ChatDB lists
 * the conversations that ChatManager plays by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class Message
{
	[TextArea(4, 4)]
	public string message;
	public bool reply;
    /// <summary>
    /// ChatManager waits this many seconds after the bubble has scrolled in before showing the next
    /// one.
    /// </summary>
    public float showDuration;
}

[System.Serializable]
public class Conversation
{
	public List<Message> conversation = new List<Message>();
}

public class ChatDB : MonoBehaviour
{
	public List<Conversation> conversations;
}
