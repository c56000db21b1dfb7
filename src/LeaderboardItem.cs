/*
 * Fills one leaderboard row. Children 0 to 3 show the rank, the name, a rank label derived from
 * the score, and the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardItem : MonoBehaviour {

	public void SetItem(int rank, string playerName, long score)
	{
		transform.GetChild(0).GetComponent<Text>().text = rank+"";
		transform.GetChild(1).GetComponent<Text>().text = playerName;
		transform.GetChild(2).GetComponent<Text>().text = CampaignData.GetRankBasedOnData(score);
		transform.GetChild(3).GetComponent<Text>().text = score+"";
	}
}
