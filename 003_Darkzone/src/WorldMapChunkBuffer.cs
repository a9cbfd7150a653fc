using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the ground tiles of one world map chunk: a diamond for each tile, its texture taken
/// from an atlas cell, its triangles in the submesh of the atlas page. ApplyToMesh writes them to a
/// chunk's mesh; Reset empties the buffer for the next chunk.
/// </summary>
public class WorldMapChunkBuffer {
	private readonly List<Vector3> vertices;
	private readonly List<Vector2> uvs;
	private readonly List<int>[] triangles;

	public WorldMapChunkBuffer(int chunkWidth, int chunkHeight, int subMeshCount) {
		int tiles = chunkWidth * chunkHeight;
		vertices = new List<Vector3>(tiles * 4);
		uvs = new List<Vector2>(tiles * 4);
		triangles = new List<int>[System.Math.Max(1, subMeshCount)];
		for (int i = 0; i < triangles.Length; i++) {
			triangles[i] = new List<int>();
		}
	}

	/// <summary>
	/// Adds the tile whose isometric position is (isoColumn, isoRow): its corners are those of
	/// WorldMapBuilder's GetTileBottom, GetTileLeft, GetTileTop and GetTileRight.
	/// </summary>
	public void Build(int isoColumn, int isoRow, int textureIndex, float tileWidth, float tileHeight, float textureTileSize, Vector2 textureCoord) {
		int first = vertices.Count;
		vertices.Add(new Vector3(isoColumn * tileWidth, 0, isoRow * tileHeight));
		vertices.Add(new Vector3((isoColumn - 1) * tileWidth, 0, (isoRow + 1) * tileHeight));
		vertices.Add(new Vector3(isoColumn * tileWidth, 0, (isoRow + 2) * tileHeight));
		vertices.Add(new Vector3((isoColumn + 1) * tileWidth, 0, (isoRow + 1) * tileHeight));

		uvs.Add(textureCoord);
		uvs.Add(new Vector2(textureCoord.x, textureCoord.y + textureTileSize));
		uvs.Add(new Vector2(textureCoord.x + textureTileSize, textureCoord.y + textureTileSize));
		uvs.Add(new Vector2(textureCoord.x + textureTileSize, textureCoord.y));

		List<int> subMesh = triangles[Mathf.Clamp(textureIndex, 0, triangles.Length - 1)];
		subMesh.Add(first);
		subMesh.Add(first + 1);
		subMesh.Add(first + 2);
		subMesh.Add(first);
		subMesh.Add(first + 2);
		subMesh.Add(first + 3);
	}

	public void ApplyToMesh(Mesh mesh, MeshRenderer meshRenderer) {
		mesh.Clear();
		mesh.SetVertices(vertices);
		mesh.SetUVs(0, uvs);
		mesh.subMeshCount = triangles.Length;
		for (int i = 0; i < triangles.Length; i++) {
			mesh.SetTriangles(triangles[i], i);
		}
	}

	public void Reset() {
		vertices.Clear();
		uvs.Clear();
		for (int i = 0; i < triangles.Length; i++) {
			triangles[i].Clear();
		}
	}
}
