using UnityEngine;

/// <summary>
/// Territory mesh object wrapper to be maintained by the territory mesh manager
/// </summary>
public class TerritoryMeshObject {
	public readonly GameObject gameObject;
	public int chunkX;
	public int chunkZ;

	// Cached mesh filter
	private MeshFilter meshFilter;

	public TerritoryMeshObject(GameObject gameObject, int chunkX, int chunkZ) {
		this.gameObject = gameObject;
		this.chunkX = chunkX;
		this.chunkZ = chunkZ;
	}

	/// <summary>
	/// Gets the mesh filter cached ref
	/// </summary>
	/// <returns></returns>
	public MeshFilter GetMeshFilter() {
		// GetComponent runs only until a filter has been found; the result is cached after that.
		if (meshFilter == null) {
			if (gameObject == null) {
				return null;
			}

			// A null result is not cached, so the lookup is retried on the next call.
			meshFilter = gameObject.GetComponent<MeshFilter>();
		}

		return meshFilter;
	}

	/// <summary>
	/// Sets the position of the mesh, updates chunk X and Z
	/// </summary>
	/// <param name="chunkX"></param>
	/// <param name="chunkZ"></param>
	public void SetPosition(int chunkX, int chunkZ) {
		// Only the chunk coordinates change. The caller moves the transform itself.
		this.chunkX = chunkX;
		this.chunkZ = chunkZ;
	}
}
