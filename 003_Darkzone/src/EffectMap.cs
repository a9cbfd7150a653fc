/*
 * Holds effect prefabs that can be found by name or by position. When indexed, Awake builds a
 * case-insensitive name dictionary once, skipping null slots. Otherwise lookups scan the array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectMap : AbstractResourceMap {
	public GameObject[] effects;

	private Dictionary<string, GameObject> effectMap;
	public bool indexed = true;

	public override void Awake() {
		base.Awake();

		if (indexed) {
			effectMap = new Dictionary<string, GameObject>(effects.Length, StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < effects.Length; i++) {
				GameObject effect = effects[i];
				if (effect != null) {
					// A duplicate name, including one that differs only in case, makes Add throw
					// and ends the loop.
					effectMap.Add(effect.name, effect);
				}
			}
		}
	}

	public GameObject GetEffect(string name) {
		if (indexed) {
			return GetEffectIndexed(name);
		}
		
		return GetEffectSlow(name);
	}

	private GameObject GetEffectIndexed(string name) {
		GameObject effect = null;
		effectMap.TryGetValue(name, out effect);

		return effect;
	}
	
	private GameObject GetEffectSlow(string name) {
		for (int i = 0; i < effects.Length; i++) {
			GameObject effect = effects[i];
			// Equals is case-sensitive here, unlike the indexed dictionary, so "Fire" and "fire"
			// match only in indexed mode.
			if (effect != null && effect.name.Equals(name)) {
				return effect;
			}
		}
		
		return null;
	}

	public GameObject GetEffect(int index) {
		// An out-of-range index returns null instead of throwing.
		if (effects == null || index < 0 || index >= effects.Length) {
			return null;
		}

		return effects[index];
	}

	public override int Count() {
		return effects.Length;
	}
}
