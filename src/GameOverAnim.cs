/*
 * Plays the game-over reveal. Awake shrinks the skull to zero and makes the three texts
 * transparent. PlayAnim starts a coroutine that pops the skull in with an elastic ease over about
 * one second. It then fades the three texts in one after another, each over about a second, with
 * 0.2-second pauses between them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOverAnim : MonoBehaviour {

	public RectTransform skull;
	public Text text1;
	public Text text2;
	public Text text3;

	void Awake() {
		skull.localScale =  Vector3.zero;
		text1.color = Color.clear;
		text2.color = Color.clear;
		text3.color = Color.clear;
	}

	public void PlayAnim() {
		StartCoroutine(ShowAnim());
	}

	private IEnumerator ShowAnim() {
		// Waits one frame before animating, so the first scaling happens after the object has been
		// activated.
		yield return null;
		float imgSize = skull.sizeDelta.x;
		float p = 0.3f;
		float curTime = 0;
		while(curTime < 1) {
			curTime += Time.deltaTime;

			// Same elastic curve as the rank image: it starts at 0, overshoots, and settles toward
			// 1, after which scale 1 is set exactly.
			float res = Mathf.Pow(2f, -10f * curTime) * Mathf.Sin((curTime - p / 4f) * (2f * Mathf.PI) / p) + 1f;
			skull.localScale = Vector3.one * res;

			yield return null;
		}
		skull.localScale = Vector3.one;

		yield return new WaitForSeconds(0.2f);

		curTime = 0;
		while(curTime < 1) {
			curTime += Time.deltaTime;
			text1.color = new Color(1, 1, 1, curTime);
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);
		curTime = 0;
		while(curTime < 1) {
			curTime += Time.deltaTime;
			text2.color = new Color(1, 1, 1, curTime);
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);
		curTime = 0;
		while(curTime < 1) {
			curTime += Time.deltaTime;
			text3.color = new Color(1, 1, 1, curTime);
			yield return null;
		}
	}
}
