/*
 * Slowly turns the attached UI element, but only after a successful mission. It rotates at 10
 * degrees per second in a random direction. Once it has turned past its limit (20 degrees at
 * first, then a random 5 to 19), it resets the distance and picks a new direction and limit.
 */
using UnityEngine;

public class CircleMovement : MonoBehaviour
{
	RectTransform circleRT;
	int dirrection;
	float rotDist;
	float rotLimit;
	// Use this for initialization
	void Start()
	{
		circleRT = GetComponent<RectTransform>();
		// Range(0, 2) returns 0 or 1. A 0 is mapped to -1, so the direction is always ±1.
		dirrection = UnityEngine.Random.Range(0, 2);
		if(dirrection == 0) {
			dirrection = -1;
		}

		rotDist = 0;
		rotLimit = 20f;
	}

	private void UpdateColors() {
		transform.GetComponent<UnityEngine.UI.Image>().color = PlayerPreferences.pp.themeColor;
	}

	// Update is called once per frame
	void Update()
	{
		if(PlayerPreferences.pp.lastMissionSucceeded) {
			if(rotDist > rotLimit) {
				rotDist = 0;
				dirrection = UnityEngine.Random.Range(0, 2);
				rotLimit = UnityEngine.Random.Range(5, 20);
				if(dirrection == 0) {
					dirrection = -1;
				}
			}
			circleRT.Rotate(new Vector3(0, 0, dirrection * Time.deltaTime * 10f));
			rotDist += Time.deltaTime * 10f;
		}
	}


}
