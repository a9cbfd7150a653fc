/*
 * Collects vertices and one triangle-index list per submesh for diamond-shaped quadrants, and can
 * be cleared and refilled for the next build through Reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshData
{
    public List<Vector3> vertices = new List<Vector3>(32);
    public List<Vector2> uvs = new List<Vector2>(32);
    public int vertexCount;
    public List<int>[] groups;

    private byte subMeshCount;

    public MeshData(byte subMeshCount)
    {
        this.subMeshCount = subMeshCount;
        
        groups = new List<int>[subMeshCount];

        for (byte i = 0; i < subMeshCount; i++)
        {
            groups[i] = new List<int>(16);
        }
    }

    /// <summary>
    /// Call this before AddQuadrantVertices, because the indices start at the current vertexCount.
    /// For example, the second quadrant gets 4,5,6 and 4,6,7.
    /// </summary>
    public void AddQuadrantTriangles(byte submesh)
    {
        List<int> arr = groups[submesh];

        arr.Add(vertexCount);
        arr.Add(vertexCount + 1);
        arr.Add(vertexCount + 2);

        arr.Add(vertexCount);
        arr.Add(vertexCount + 2);
        arr.Add(vertexCount + 3);
    }

    public void AddQuadrantVertices(Vector3 position, Vector2 quadrantSize)
    {
        vertices.Add(position); // center
        // Left and right sit quadrantSize.y above the centre and the top sits at twice that. These
        // three take y 0, and only the centre keeps position.y.
        vertices.Add(new Vector3(position.x - quadrantSize.x, 0, position.z + quadrantSize.y)); //left
        vertices.Add(new Vector3(position.x, 0, position.z + (quadrantSize.y * 2))); // top
        vertices.Add(new Vector3(position.x + quadrantSize.x, 0, position.z + quadrantSize.y)); // right

        vertexCount += 4;
    }

    /// <summary>
    /// The lists are cleared, not replaced, so the submesh array stays in place for reuse.
    /// </summary>
    public void Reset()
    {
        vertexCount = 0;
        vertices.Clear();
        uvs.Clear();

        for (int i = 0; i < subMeshCount; i++)
        {
            groups[i].Clear();
        }
    }
}
