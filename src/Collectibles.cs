/*
 * Spawns a row of three collectibles on one pipe. Each is a random prefab placed through
 * PipeItem.Position. The row starts at a random point along the pipe and a random ring slot, and
 * each next item sits one step further along and two ring slots further around. A step is one
 * curve segment's angle on curved pipes and one length unit on straight pipes.
 */
using UnityEngine;

public class Collectibles : PipeItemGenerator
{

    public PipeItem[] itemPrefabs;

    public override void GenerateItems(Pipe pipe) {


        if (pipe.pipeType == E_PipeType.Curved)
        {
            // Curves of five or fewer segments get nothing. For six segments, Random.Range(2, 4)
            // gives 2 or 3, so the three items land on segments 2 to 5, inside the curve.
            if (pipe.CurveSegmentCount <= 5)
            {
                return;
            }
            float deltaAngle = pipe.CurveAngle / pipe.CurveSegmentCount;
            int randomIndex = Random.Range(2, pipe.CurveSegmentCount-2);//Curve Progress
            // The 0.5 centres the item in its ring slot: with 16 slots, slot 3 gives 3.5 * 22.5 =
            // 78.75 degrees.
            float ringAngle = (Random.Range(0, pipe.pipeSegmentCount)+0.5f) * 360f / pipe.pipeSegmentCount;//Position in Ring

            for (int i = 0; i < 3; i++)
            {
                PipeItem newPipeItem = Instantiate(itemPrefabs[Random.Range(0,itemPrefabs.Length)]);
                newPipeItem.Position(pipe, (randomIndex + i) * deltaAngle, ringAngle + i * 2 * (360f / pipe.pipeSegmentCount));
            }

        } else
		{
            if (pipe.pipeLength <= 5)
			{
				return;
			}
			float curveRotation = Random.Range(2f, pipe.pipeLength-2);//Curve Progress
			float ringAngle = (Random.Range(0, pipe.pipeSegmentCount) + 0.5f) * 360f / pipe.pipeSegmentCount;//Position in Ring

            for (int i = 0; i < 3; i++)
            {
                PipeItem newPipeItem = Instantiate(itemPrefabs[Random.Range(0, itemPrefabs.Length)]);
                newPipeItem.Position(pipe, curveRotation + i, ringAngle + i * 2 * (360f / pipe.pipeSegmentCount));
            }
		}

		}
}
