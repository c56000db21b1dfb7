/*
 * Places a spawned item on a pipe. The item's root is parented to the pipe, and its first child is
 * offset by the pipe's curve radius and rolled around the pipe axis by ringRotation. curveRotation
 * means degrees along a curved pipe and distance along x on a straight one.
 */
using UnityEngine;


public class PipeItem : MonoBehaviour
{

    Transform rotater;

	void Awake()
	{
		rotater = transform.GetChild(0);
	}




	public void Position(Pipe pipe, float curveRotation,float ringRotation)
	{
        if (pipe.pipeType == E_PipeType.Curved)
		{
			transform.SetParent(pipe.transform, false);
            // On curves the root turns about z by the curve angle, which carries the offset child
            // along the arc.
            transform.localRotation = Quaternion.Euler(0f, 0f, -curveRotation);
		    rotater.localPosition = new Vector3(0f, pipe.CurveRadius);
		    rotater.localRotation = Quaternion.Euler(ringRotation, 0f, 0f);
		}
		else
		{
		    transform.SetParent(pipe.transform, false);
            // On straight pipes the root is not rotated; the child is moved curveRotation units
            // along x instead.
            rotater.localPosition = new Vector3(curveRotation, pipe.CurveRadius);
		    rotater.localRotation = Quaternion.Euler(ringRotation, 0f, 0f);
            
		}
	}

}
