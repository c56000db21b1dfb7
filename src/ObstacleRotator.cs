/*
 * Spins an obstacle's first child, and its second child if present, around local z. Each starts at
 * a random angle and turns at 63 to 90 degrees per second times CampaignData.ObstacleRotSpeed().
 * The direction is random, and the second part turns the opposite way.
 */
using UnityEngine;

public class ObstacleRotator : MonoBehaviour
{
    Vector3 dirrection;
    float velocity;
    float velocity2;

    bool twoPartGame;

    Transform gateTrans;
    Transform gateTrans2;

    void Awake()
    {
        gateTrans = transform.GetChild(0);
        gateTrans.Rotate(Vector3.forward * Random.Range(0f, 360f));

        if (transform.childCount > 1)
        {
            twoPartGame = true;
            gateTrans2 = transform.GetChild(1);
            velocity2 = Random.Range(0.7f, 1f) * 90f * CampaignData.ObstacleRotSpeed();
            gateTrans2.Rotate(Vector3.forward * Random.Range(0f, 360f));
        }
        else
        {
            twoPartGame = false;
        }

        // The integer Random.Range excludes its maximum, so this gives 0 or 1 with equal chance.
        int random = Random.Range(0, 2);

        velocity = Random.Range(0.7f, 1f) * 90f * CampaignData.ObstacleRotSpeed();
        if (random == 0)
        {
            dirrection = Vector3.forward;
        }
        else
        {
            dirrection = Vector3.back;
        }

    }

    void Update()
    {
        gateTrans.Rotate(dirrection * Time.deltaTime * velocity);
        if (twoPartGame)
        {
            // Negated direction makes the second gate counter-rotate against the first.
            gateTrans2.Rotate(-dirrection * Time.deltaTime * velocity2);
        }

    }
}
