/*
 * Places obstacles spaced obstacleDistance apart along a pipe. The gap before the first one is
 * ItemManager.im.remainingDistance. Whatever distance is left past the pipe's end is written back
 * there, so spacing continues into the next pipe.
 */
using UnityEngine;

public class RandomObstacle : PipeItemGenerator
{

	public PipeItem[] itemPrefabs;
    


	public override void GenerateItems(Pipe pipe)
	{
			if (pipe.pipeType == E_PipeType.Curved)
			{
                float remainingDistance = ItemManager.im.remainingDistance;
                float curveRotation = 0f;
				while (curveRotation < pipe.CurveAngle)
				{
                    // Converts a distance along the centreline to degrees of curve, 180 * d / (pi
                    // * R). With R = 4 and d = 8 that is about 114.6 degrees.
                    curveRotation += ((180f * remainingDistance) / (Mathf.PI * pipe.curveRadius));
                    if (curveRotation < pipe.CurveAngle)
                    {
                        PipeItem newPipeItem = Instantiate(itemPrefabs[Random.Range(0, itemPrefabs.Length)]);
                        float ringAngle = (Random.Range(0, pipe.pipeSegmentCount) + 0.5f) * 360f / pipe.pipeSegmentCount;
                        newPipeItem.Position(pipe, curveRotation, ringAngle);
                        remainingDistance = ItemManager.im.obstacleDistance;
                    } else
                    {
                        // Converts the overshoot angle back to arc length: 30 degrees past the end
                        // with R = 4 stores about 2.09. The loop then ends because curveRotation
                        // is past the curve angle.
                        ItemManager.im.remainingDistance = ((Mathf.PI * 2 *  pipe.curveRadius) * ((curveRotation-pipe.CurveAngle)/360));
                    }
                }
			}
			else
			{
                float remainingDistance = ItemManager.im.remainingDistance;
                float curveRotation = 0f;
                while (curveRotation < pipe.pipeLength)
				{
                    curveRotation += remainingDistance;
                    if (curveRotation < pipe.pipeLength)
                    {
                        PipeItem newPipeItem = Instantiate(itemPrefabs[Random.Range(0, itemPrefabs.Length)]);
                        float ringAngle = (Random.Range(0, pipe.pipeSegmentCount) + 0.5f) * 360f / pipe.pipeSegmentCount;
                        newPipeItem.Position(pipe, curveRotation, ringAngle);
                        // Every obstacle after the first uses the regular spacing.
                        remainingDistance = ItemManager.im.obstacleDistance;
                    } else
                    {
                        // With length 10, obstacles at 3 and then a step to 11 store 1 as the gap
                        // for the next pipe.
                        ItemManager.im.remainingDistance = curveRotation - pipe.pipeLength;
                    }
                    
                }

			}
		

	}
}
