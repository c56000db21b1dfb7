/*
 * Each frame spins four assigned transforms around local x at 45, 55, 35 and 60 degrees per
 * second. outside turns opposite to the other three, since Vector3.left is negative x.
 */
using UnityEngine;

public class SwitchRotator : MonoBehaviour
{

    public Transform outside;
    public Transform outside2;

    public Transform middle;

    public Transform center;



	void Update()
	{
        float dt = Time.deltaTime;
        outside.Rotate(Vector3.left * dt * 45f);
        outside2.Rotate(Vector3.right * dt * 55f);

        

        middle.Rotate(Vector3.right * dt * 35f);
        center.Rotate(Vector3.right * dt * 60f);
	}
}
