/*
 * Curved pipe shaped as a torus segment. Awake picks a random radius and segment count and creates
 * a fresh mesh. AlignWith attaches this pipe to the end of the previous one. SetVertices lays
 * rings of vertices along the arc through the base class helpers CreateFirstQuadRing and
 * CreateQuadRing.
 */
using UnityEngine;

public class PipeCurved : Pipe
{

    void Awake()
    {
        pipeType = E_PipeType.Curved;


        curveRadius = Random.Range(minCurveRadius, maxCurveRadius);
        // The +1 lets maxCurveSegmentCount itself be drawn, since the integer Random.Range
        // excludes its maximum.
        curveSegmentCount = Random.Range(minCurveSegmentCount, maxCurveSegmentCount + 1);

		GetComponent<MeshFilter>().mesh = mesh = new Mesh();
		mesh.name = "PipeCurved";
    }

    public override void AlignWith(Pipe pipe) {
        // After a straight pipe any ring slot is a possible roll. After a curve it is narrowed to
        // -1, 0 or +1 slot.
        relativeRotation = Random.Range(0, pipeSegmentCount) * 360f / pipeSegmentCount;

        if (pipe.pipeType == E_PipeType.Curved)
        {
            relativeRotation = Random.Range(-1, 2) * 360f / pipeSegmentCount;

            // Parents into the previous curve to work in its local space, then turns back by its
            // curve angle to reach its end. It moves out to that curve's radius, rolls, and moves
            // in by its own radius so the two arcs share a centreline. Finally it reparents to the
            // shared parent.
            transform.SetParent(pipe.transform, false);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.Euler(0f, 0f, -pipe.curveAngle);
            transform.Translate(0f, pipe.curveRadius, 0f);
            transform.Rotate(relativeRotation, 0f, 0f);
            transform.Translate(0f, -curveRadius, 0f);

            transform.SetParent(pipe.transform.parent);
            transform.localScale = Vector3.one;
        }
        else
        {

            // After a straight pipe the roll comes first, then the drop by this curve's radius,
            // then the move to the straight pipe's end at x = pipeLength.
            transform.SetParent(pipe.transform, false);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            transform.Rotate(relativeRotation, 0f, 0f);
            transform.Translate(0f, -curveRadius, 0f);
            transform.Translate(pipe.pipeLength, 0f, 0f);

            transform.SetParent(pipe.transform.parent);
            transform.localScale = Vector3.one;
        }
    }




    /// <summary>
    /// u is the angle along the curve in radians and v the angle around the tube. For u = 0 and v =
    /// 0 the point is (0, curveRadius + pipeRadius, 0).
    /// </summary>
    public override Vector3 GetPointOnTorus(float u, float v) {
        Vector3 p;
        float r = curveRadius + pipeRadius * Mathf.Cos(v);
        p.x = r * Mathf.Sin(u);
        p.y = r * Mathf.Cos(u);
        p.z = pipeRadius * Mathf.Sin(v);
        return p;
    }

    public override void SetVertices() {
        vertices = new Vector3[pipeSegmentCount * curveSegmentCount * 4];
        // Ring spacing as an arc angle in radians. With ringDistance 1, radius 4 and 8 segments,
        // each ring is 0.25 rad apart, and curveAngle is 2 rad, about 114.6 degrees.
        float ringLenght = ringDistance / curveRadius;


        curveAngle = ringLenght * curveSegmentCount * Mathf.Rad2Deg;
        CreateFirstQuadRing(ringLenght);


        // Each ring takes pipeSegmentCount * 4 vertices. The first ring is built separately, so
        // the loop covers rings 2 to curveSegmentCount and fills the array exactly.
        int ringStride = pipeSegmentCount * 4;
        int t = 2, v = ringStride;
        while (t <= curveSegmentCount) {
            CreateQuadRing(t * ringLenght, v);
            t += 1;
            v += ringStride;
        }
        mesh.vertices = vertices;
    }

}
