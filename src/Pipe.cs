using UnityEngine;

/// <summary>
/// One tube piece: a ring of pipeSegmentCount quads repeated along its length. The sizes are field
/// defaults, so a prefab can change them. Generate rebuilds the mesh and hands the pipe to
/// ItemManager for its content.
/// </summary>
public abstract class Pipe : MonoBehaviour {

	public E_PipeType pipeType;
	public int id;

	// Wider than the player's 1.6 steering radius.
	public float pipeRadius = 2f;
	public int pipeSegmentCount = 8;
	public float ringDistance = 1f;

	public float minCurveRadius = 4f, maxCurveRadius = 6f;
	public int minCurveSegmentCount = 6, maxCurveSegmentCount = 10;
	public float minLenght = 8f, maxLenght = 12f;

	public float curveRadius;
	public float curveAngle;
	public float pipeLength;

	// A straight pipe keeps this default: its length is split into 5 rings.
	protected int curveSegmentCount = 5;
	protected float relativeRotation;

	protected Mesh mesh;
	protected Vector3[] vertices;

	public float CurveRadius { get { return curveRadius; } }
	public float CurveAngle { get { return curveAngle; } }
	public float RelativeRotation { get { return relativeRotation; } }
	public int CurveSegmentCount { get { return curveSegmentCount; } }

	public abstract void AlignWith(Pipe pipe);
	public abstract Vector3 GetPointOnTorus(float u, float v);
	public abstract void SetVertices();

	public void Generate(int pipeNumber) {
		id = pipeNumber;
		SetVertices();
		SetUVsAndTriangles();
		ItemManager.im.GenerateContent(this);
	}

	/// <summary>
	/// Each quad holds its own four vertices: two on the ring before, two on this one.
	/// </summary>
	private void SetUVsAndTriangles() {
		Vector2[] uv = new Vector2[vertices.Length];
		int[] triangles = new int[vertices.Length / 4 * 6];
		for (int i = 0, t = 0; i < vertices.Length; i += 4, t += 6) {
			uv[i] = new Vector2(0f, 0f);
			uv[i + 1] = new Vector2(1f, 0f);
			uv[i + 2] = new Vector2(0f, 1f);
			uv[i + 3] = new Vector2(1f, 1f);
			triangles[t] = i;
			triangles[t + 1] = triangles[t + 4] = i + 2;
			triangles[t + 2] = triangles[t + 3] = i + 1;
			triangles[t + 5] = i + 3;
		}
		mesh.uv = uv;
		mesh.triangles = triangles;
	}

	/// <summary>
	/// The quads between the start ring (u = 0) and the ring at u.
	/// </summary>
	protected void CreateFirstQuadRing(float u) {
		float vStep = 2f * Mathf.PI / pipeSegmentCount;
		Vector3 vertexA = GetPointOnTorus(0f, 0f);
		Vector3 vertexB = GetPointOnTorus(u, 0f);
		for (int v = 1, i = 0; v <= pipeSegmentCount; v++, i += 4) {
			vertices[i] = vertexA;
			vertices[i + 1] = vertexA = GetPointOnTorus(0f, v * vStep);
			vertices[i + 2] = vertexB;
			vertices[i + 3] = vertexB = GetPointOnTorus(u, v * vStep);
		}
	}

	/// <summary>
	/// The quads from the previous ring to the ring at u, written from vertex index i on.
	/// </summary>
	protected void CreateQuadRing(float u, int i) {
		float vStep = 2f * Mathf.PI / pipeSegmentCount;
		int ringOffset = pipeSegmentCount * 4;
		Vector3 vertex = GetPointOnTorus(u, 0f);
		for (int v = 1; v <= pipeSegmentCount; v++, i += 4) {
			vertices[i] = vertices[i - ringOffset + 2];
			vertices[i + 1] = vertices[i - ringOffset + 3];
			vertices[i + 2] = vertex;
			vertices[i + 3] = vertex = GetPointOnTorus(u, v * vStep);
		}
	}
}
