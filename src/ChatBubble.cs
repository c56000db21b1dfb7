/*
 * Sizes and places one chat bubble. Awake caches the RectTransforms and Image that SetBubble fills
 * with text and sprite, and SetBubble returns the vertical space used so the caller can stack the
 * next bubble below.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatBubble : MonoBehaviour
{
    public GameObject bubble;
    public Text content;
    public RectTransform bubbleRT;
    public RectTransform contentRT;
    public Image bubbleImg;
    private float borderSize = 40f;

    private void Awake()
    {
        bubbleRT = bubble.GetComponent<RectTransform>();
        bubbleImg = bubble.GetComponent<Image>();
        contentRT = content.GetComponent<RectTransform>();
    }

    /// <summary>
    /// The height is at least 120, or the text's preferred height plus the 40 border. A preferred
    /// height of 100 gives 140, returned as 150 with 10 of spacing. Replies shift left by 40; other
    /// bubbles shift right by 40 and right-align their text.
    /// </summary>
    public float SetBubble(string text, bool reply, Sprite img)
    {
        content.text = text;
        bubbleImg.sprite = img;
        bubbleImg.type = Image.Type.Sliced;
        float contH = content.preferredHeight;
        float desH = 120;
        if (contH + borderSize > desH)
        {
            desH = contH + borderSize;
        }
        if (reply)
        {
            bubbleRT.anchoredPosition += new Vector2(-40, 0);
        }
        else
        {
            bubbleRT.anchoredPosition += new Vector2(40, 0);
            content.alignment = TextAnchor.MiddleRight;
        }
        bubbleRT.sizeDelta = new Vector2(bubbleRT.sizeDelta.x, desH);
        return desH + 10;
    }
}
