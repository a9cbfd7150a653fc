/*
 * Holds meshes that are looked up by position, with optional clamping of the index.
 */
using System;
using UnityEngine;

public class MeshMap : AbstractResourceMap {
	public Mesh[] meshes;

	public override int Count() {
		return meshes.Length;
	}

	public Mesh GetByIndex(int index) {
		if (meshes == null || index < 0 || index >= meshes.Length) {
			return null;
		}

		return meshes[index];
	}
	
	public Mesh GetByIndex(int index, bool clamp) {
		if (meshes == null) {
			return null;
		}
		
		if (clamp) {
			// With 3 meshes, index 7 becomes 2 and -4 becomes 0; with an empty array it becomes 0,
			// which the next check rejects.
			index = Math.Max(Math.Min(index, meshes.Length - 1), 0);
		}
		
		if (index < 0 || index >= meshes.Length) {
			return null;
		}

		return meshes[index];
	}
}
