/*
 * Holds materials that can be found by name or by position. When indexed is true, Awake builds a
 * case-insensitive dictionary from names to materials and skips null entries. Otherwise
 * GetMaterial scans the array in order and returns the first exact, case-sensitive match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaterialMap : AbstractResourceMap {
	public Material[] materials;

	private Dictionary<string, Material> materialMap;
	public bool indexed = true;

	public override void Awake() {
		base.Awake();

		if (indexed) {
			materialMap = new Dictionary<string, Material>(materials.Length, StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < materials.Length; i++) {
				Material material = materials[i];
				if (material != null) {
					// Two materials whose names differ only by case are treated as the same key,
					// so Add throws on the second one.
					materialMap.Add(material.name, material);
				}
			}
		}
	}
	
	public bool HasMaterial(Material checkMaterial) {
		return true;
	}
	
	public bool HasHdSprite(UISpriteSwap spriteSwapDetails) {
		return false;
	}

	public Material GetMaterial(string name) {
		if (indexed) {
			return GetMaterialIndexed(name);
		}
		
		return GetMaterialSlow(name);
	}

	private Material GetMaterialIndexed(string name) {
		Material material = null;
		// TryGetValue leaves the material null for an unknown name.
		materialMap.TryGetValue(name, out material);

		return material;
	}
	
	private Material GetMaterialSlow(string name) {
		for (int i = 0; i < materials.Length; i++) {
			Material material = materials[i];
			if (material != null && material.name.Equals(name)) {
				return material;
			}
		}
		
		return null;
	}

	public Material Getmaterial(int index) {
		// An index that is negative or past the end gives null.
		if (materials == null || index < 0 || index >= materials.Length) {
			return null;
		}

		return materials[index];
	}

	public override int Count() {
		return materials.Length;
	}
}
