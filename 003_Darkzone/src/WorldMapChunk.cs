using UnityEngine;

/// <summary>
/// A world map chunk whose ground is built into its own buffer and applied to its mesh at once.
/// </summary>
public class WorldMapChunk {
	private readonly Mesh mesh;
	private readonly WorldMapChunkBuffer buffer;

	public WorldMapChunk(Mesh mesh, int chunkWidth, int chunkHeight, int subMeshCount) {
		this.mesh = mesh;
		this.buffer = new WorldMapChunkBuffer(chunkWidth, chunkHeight, subMeshCount);
	}

	public void ApplyMesh() {
		buffer.ApplyToMesh(mesh, null);
	}
}
