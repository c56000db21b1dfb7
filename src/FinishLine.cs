/*
 * Places one random finish-line prefab at the very end of the pipe, at ring angle zero, and stores
 * it in ItemManager.im.finishLine so ItemManager.AnimateFinishLine can reach it later.
 */
using UnityEngine;

public class FinishLine : PipeItemGenerator
{

    public PipeItem[] itemPrefabs;
    public PipeSystem ps;


    public override void GenerateItems(Pipe pipe)
    {
        PipeItem newPipeItem = Instantiate(itemPrefabs[Random.Range(0, itemPrefabs.Length)]);
        float ringAngle = 0;

        if (pipe.pipeType == E_PipeType.Curved)
        {
            newPipeItem.Position(pipe, pipe.CurveAngle, ringAngle);
        }
        else
        {
            newPipeItem.Position(pipe, pipe.pipeLength, ringAngle);
        }

        ItemManager.im.finishLine = newPipeItem;

    }
}
