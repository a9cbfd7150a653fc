/*
 * A prefab collection that registers with a ResourceManager and also serves as an IResource,
 * giving prefabs by position.
 */
using System;
using UnityEngine;

public class SimpleResourceMap : AbstractResourceMap, IResource {
	public GameObject[] prefabs;

	public override int Count() {
		return prefabs.Length;
	}

	public GameObject GetByIndex(int index) {
		if (prefabs == null || index < 0 || index >= prefabs.Length) {
			return null;
		}

		return prefabs[index];
	}
	
	public GameObject GetByIndex(int index, bool clamp) {
		if (prefabs == null) {
			return null;
		}
		
		if (clamp) {
			// With 5 prefabs, index -2 becomes 0 and 8 becomes 4.
			index = Math.Max(Math.Min(index, prefabs.Length - 1), 0);
		}
		
		if (index < 0 || index >= prefabs.Length) {
			return null;
		}

		return prefabs[index];
	}
}
