/*
 * Holds sprites that can be looked up by name or by position, and swaps SD and HD versions in
 * place. When indexed is set, Awake builds a case-insensitive name dictionary; names that repeat
 * are logged, and the first one is kept. The swap handlers rewrite the array slots whose sprite
 * matches, so position lookups reflect each swap right away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteMap : AbstractResourceMap, ISpriteSwapHandler {
	public Sprite[] sprites;

	private Dictionary<string, Sprite> spriteMap;
	public bool indexed = true;

	public override void Awake() {
		base.Awake();

		if (indexed) {
			spriteMap = new Dictionary<string, Sprite>(sprites.Length, StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < sprites.Length; i++) {
				Sprite sprite = sprites[i];
				if (sprite != null) {
					// The check runs first, so a repeated name is logged and skipped, not thrown;
					// "Icon" and "icon" count as the same name.
					if (spriteMap.ContainsKey(sprite.name)) {
						LogUtils.LogError("Sprite map already contains a key for this sprite: " + sprite.name + " for resource: " + resourceName);
					}
					else {
						try {
							spriteMap.Add(sprite.name, sprite);
						}
						catch (ArgumentException e) {
							LogUtils.LogError("Exception trying to add sprite to SpriteMap [exception=" + e.Message + ", sprite=" + sprite.name + ", resource=" + resourceName + "]");
						}
					}
				}
			}
		}
	}

	public bool HasSprite(Sprite checkSprite) {
		return Utils.SpriteSwap.HasSprite(checkSprite, sprites);
	}

	public bool HasHdSprite(UISpriteSwap spriteSwapDetails) {
		return Utils.SpriteSwap.HasHdSprite(spriteSwapDetails.hdTextureName, sprites);
	}

	public void OnSpriteSwap(UISpriteSwap swapDetails, Sprite sprite) {
		for (int i = 0; i < sprites.Length; i++) {
			Sprite currentImage = sprites[i];
			// Every slot holding the SD sprite is replaced, not only the first.
			if (swapDetails.sdSprite == currentImage) {
				Utils.SpriteSwap.ReplaceLog(currentImage, sprite);
				
				if (indexed && spriteMap != null) {
					// The indexer overwrites any entry with that name without throwing; the entry
					// under the replaced sprite's name is left in place.
					spriteMap[sprite.name] = sprite;
				}

				sprites[i] = sprite;
			}	
		}
	}
	
	/// <summary>
	/// Puts the SD sprite back into every slot that holds the HD one, and returns true if at least
	/// one slot changed. Only the array is rewritten; spriteMap is left as it is.
	/// </summary>
	public bool EnsureSdSpriteUsed(UISpriteSwap spriteSwapDetails, Sprite hdSprite) {
		bool found = false;
		for (int i = 0; i < sprites.Length; i++) {
			Sprite currentSprite = sprites[i];
			if (hdSprite == currentSprite) {
				Utils.SpriteSwap.ReplaceEditorLog(hdSprite, spriteSwapDetails.sdSprite);
				
				sprites[i] = spriteSwapDetails.sdSprite;
				found = true;
			}	
		}
		
		return found;
	}

	/// <summary>
	/// Does the reverse of EnsureSdSpriteUsed: each slot holding the SD sprite gets the HD one, and
	/// it returns true if any slot matched.
	/// </summary>
	public bool EnsureHdSpriteUsed(UISpriteSwap spriteSwapDetails, Sprite hdSprite) {
		bool found = false;
		for (int i = 0; i < sprites.Length; i++) {
			Sprite currentSprite = sprites[i];
			if (spriteSwapDetails.sdSprite == currentSprite) {
				Utils.SpriteSwap.ReplaceEditorLog(spriteSwapDetails.sdSprite, hdSprite);
				
				sprites[i] = hdSprite;
				found = true;
			}	
		}
		
		return found;
	}

	public Sprite GetSprite(string name) {
		if (indexed) {
			return GetSpriteIndexed(name);
		}
		
		return GetSpriteSlow(name);
	}

	private Sprite GetSpriteIndexed(string name) {
		Sprite sprite = null;
		spriteMap.TryGetValue(name, out sprite);
		
		return sprite;
	}
	
	private Sprite GetSpriteSlow(string name) {
		for (int i = 0; i < sprites.Length; i++) {
			Sprite sprite = sprites[i];
			// Equals is case-sensitive, unlike the indexed lookup.
			if (sprite != null && sprite.name.Equals(name)) {
				return sprite;
			}
		}
		
		return null;
	}

	public Sprite GetSprite(int index) {
		if (sprites == null || index < 0 || index >= sprites.Length) {
			return null;
		}

		return sprites[index];
	}

	public override int Count() {
		return sprites.Length;
	}
}
