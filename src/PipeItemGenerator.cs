/*
 * Common base that ItemManager calls to spawn items on one pipe.
 */
using UnityEngine;

public abstract class PipeItemGenerator : MonoBehaviour
{

    public abstract void GenerateItems(Pipe pipe);

}
