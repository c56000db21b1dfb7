/*
 * Places one switch near the start of a pipe: one unit in on straight pipes, and on curves the
 * angle of one unit of arc, 180 / (pi * R) degrees. The ring angle (n + 0.5) * 360 / n is half a
 * slot past a full turn: with 16 slots it is 371.25, the same as 11.25 degrees.
 */
using UnityEngine;

public class Switch : PipeItemGenerator
{
    public PipeItem[] itemPrefabs;

    public override void GenerateItems(Pipe pipe)
    {
        if (pipe.pipeType == E_PipeType.Curved)
        {
            PipeItem newPipeItem = Instantiate(itemPrefabs[Random.Range(0, itemPrefabs.Length)]);
            float ringAngle = (pipe.pipeSegmentCount+0.5f) * 360f / pipe.pipeSegmentCount;
            float curveRotation = 180 / (Mathf.PI * pipe.curveRadius);
            newPipeItem.Position(pipe, curveRotation, ringAngle);
        }
        else
        {
            PipeItem newPipeItem = Instantiate(itemPrefabs[Random.Range(0, itemPrefabs.Length)]);
            float ringAngle = (pipe.pipeSegmentCount + 0.5f) * 360f / pipe.pipeSegmentCount;
            float curveRotation = 1;
            newPipeItem.Position(pipe, curveRotation, ringAngle);
        }
    }
}
