/*
 * Shows the collected-data score and keeps its unit label positioned beside the number as the text
 * width changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreHandler : MonoBehaviour
{
    public Text scoreText;
    public RectTransform unitText;

	void Start()
	{
        scoreText.text = PlayerPreferences.pp.dataCollected + string.Empty;
        UpdateTextPosition();      
	}

	public void ChangeColor()
    {
        scoreText.color = PlayerPreferences.pp.themeColor;
    }

    /// <summary>
    /// Parses the displayed text back to a number, so it returns whatever Start or SetData last
    /// wrote.
    /// </summary>
    public int GetData()
    {
        return int.Parse(scoreText.text);
    }
    public void SetData(long ammount)
    {
        scoreText.text = string.Empty + ammount;
        UpdateTextPosition();
    }

    public void HideScore()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the unit label's y to the score text's y plus its preferred width plus 2, keeping the
    /// label's x. For example, y 10 with width 50 gives 62.
    /// </summary>
    private void UpdateTextPosition()
    {
        RectTransform rt = scoreText.gameObject.GetComponent<RectTransform>();
        float width = rt.gameObject.GetComponent<Text>().preferredWidth;
        unitText.anchoredPosition = new Vector2(unitText.anchoredPosition.x, rt.anchoredPosition.y + width + 2f);
    }
}
