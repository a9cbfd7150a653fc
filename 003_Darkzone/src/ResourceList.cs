/*
 * Holds prefabs looked up by position and registers itself in Awake with the nearest ResourceMap,
 * by default under the next free count.
 */
using System;
using UnityEngine;

public class ResourceList : MonoBehaviour, IResource {
	public GameObject[] prefabs;

	public GameObject GetByIndex(int index) {
		if (prefabs == null || index < 0 || index >= prefabs.Length) {
			return null;
		}

		return prefabs[index];
	}

	public void Awake() {
		RegisterResources();
	}
	
	protected virtual void RegisterResources() {
		ResourceMap map = GetComponentInParent<ResourceMap>();
		if (map != null) {
			// The first list that registers gets id 0, the next gets 1, and so on, following Awake
			// order.
			map.Add(map.Count(), this);
		}
	}

	public GameObject GetByIndex(int index, bool clamp) {
		if (prefabs == null) {
			return null;
		}
		
		if (clamp) {
			// For example, with 4 prefabs, index 9 clamps to 3.
			index = Math.Max(Math.Min(index, prefabs.Length - 1), 0);
		}
		
		if (index < 0 || index >= prefabs.Length) {
			return null;
		}

		return prefabs[index];
	}
}
