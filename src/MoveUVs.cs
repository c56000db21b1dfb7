/*
 * Scrolls the mesh's texture upward by 0.05 every 0.1 seconds, forever. It starts from a random
 * offset so copies of the object do not move in step. Reading MeshFilter.mesh gives this object
 * its own mesh instance.
 */
using UnityEngine;
using System.Collections;

public class MoveUVs : MonoBehaviour {
    Vector2[] uvs;
    Mesh mesh;

    // Use this for initialization
    void Awake() {
        mesh = GetComponent<MeshFilter>().mesh;
        uvs = mesh.uv;

        // Horizontal offset is a multiple of 0.05 from 0 to 4.95; vertical offset is anywhere from
        // 0 to 1.
        float noiseScale = Random.Range(0f, 1f);
        int randomOffset = Random.Range(0, 100);
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] += new Vector2(randomOffset * 0.05f, noiseScale);
        }

        StartCoroutine(AnimateUVs());
    }

    // Update is called once per frame
    void Update() {

    }

    IEnumerator AnimateUVs()
    {
        while (true)
        {
            for (int i = 0; i < uvs.Length; i++)
            {
                uvs[i] += Vector2.up * 0.05f;
            }
            mesh.uv = uvs;
            yield return new WaitForSeconds(.1f);
        }
    }
}
