/*
 * Straight pipe of random length. AlignWith attaches it to the end of the previous pipe with no
 * roll. SetVertices places rings of vertices evenly along x through the base class ring helpers.
 */
using UnityEngine;

public class PipeStraight : Pipe
{

    void Awake()
    {
        pipeType = E_PipeType.Straight;

        // The float Random.Range includes both ends, so the length falls between minLenght and
        // maxLenght + 1.
        pipeLength = Random.Range(minLenght, maxLenght + 1f);

        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
		mesh.name = "PipeStraight";
    }

    public override void AlignWith(Pipe pipe)
    {
        relativeRotation = 0f;
        if (pipe.pipeType == E_PipeType.Straight)
        {
            transform.SetParent(pipe.transform, false);
            // After a straight pipe, this one starts at that pipe's end along its x axis.
            transform.localPosition = Vector3.right * pipe.pipeLength;
            transform.localRotation = Quaternion.identity;

            transform.SetParent(pipe.transform.parent);
            transform.localScale = Vector3.one;
        }
        else
        {


            transform.SetParent(pipe.transform, false);
            transform.localPosition = Vector3.zero;
            // After a curve it turns back by the curve's angle and moves out to its radius. That
            // lands on the end of the arc, where this pipe's axis at y = 0 meets the curve's
            // centreline.
            transform.localRotation = Quaternion.Euler(0f, 0f, -pipe.curveAngle);
            transform.Translate(0f, pipe.curveRadius, 0f);
            transform.Rotate(relativeRotation, 0f, 0f);

            transform.SetParent(pipe.transform.parent);
            transform.localScale = Vector3.one;

        }

        // Copies the previous pipe's curve angle.
        curveAngle = pipe.curveAngle;
    }

    /// <summary>
    /// u is distance along the pipe and v the angle around it: v = 0 gives (u, pipeRadius, 0).
    /// </summary>
    public override Vector3 GetPointOnTorus(float u, float v)
    {
        Vector3 p;
        p.x = u;
        p.y = pipeRadius * Mathf.Cos(v);
        p.z = pipeRadius * Mathf.Sin(v);
        return p;
    }

    public override void SetVertices()
    {
        vertices = new Vector3[pipeSegmentCount * curveSegmentCount * 4];
        // Rings are evenly spaced: length 10 with 5 segments puts one every 2 units.
        float ringLenght = pipeLength / curveSegmentCount;

        CreateFirstQuadRing(ringLenght);

        int ringStride = pipeSegmentCount * 4;
        int t = 2, v = ringStride;
        while (t <= curveSegmentCount)
        {
            CreateQuadRing(t * ringLenght, v);
            t += 1;
            v += ringStride;
        }
        mesh.vertices = vertices;
    }
}
