using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic; 

/// <summary>
/// Used to conform text to a common size. Useful for lists of text objects
/// that need to be of a uniform size.
/// </summary>
public class ConformTextSize : MonoBehaviour {

	public List<Text> textList = new List<Text>();

	private bool updated;

	void Update() {
		if (!updated) {
			updated = ConformText ();
		}
	}

	private bool ConformText() {
		int? smallestText = null;
		for (int i = 0; i < textList.Count; i++) {
			var text = textList [i];

			// Best-fit size reads 0 until the text is laid out. Returning false makes Update retry
			// next frame.
			if (text.cachedTextGenerator.fontSizeUsedForBestFit == 0) {
				return false;
			}

			if (!smallestText.HasValue ||
			   (smallestText.HasValue && text.cachedTextGenerator.fontSizeUsedForBestFit < smallestText.GetValueOrDefault())){
				smallestText = text.cachedTextGenerator.fontSizeUsedForBestFit;
			}
		}

		// Pinning min and max makes every entry use the smallest size, e.g. 14, 12 and 16 all
		// become 12. An empty list counts as done.
		for (int i = 0; i < textList.Count; i++) {
			var text = textList [i];
			text.resizeTextMinSize = smallestText.Value;
			text.resizeTextMaxSize = smallestText.Value;
		}

		return true;
	}

	/// <summary>
	/// Add the specified text.
	/// </summary>
	/// <param name="text">Text.</param>
	public void Add(Text text) {
		textList.Add (text);
	}

	/// <summary>
	/// Remove the specified text.
	/// </summary>
	/// <param name="text">Text.</param>
	public void Remove(Text text) {
		textList.Remove (text);
	}

	/// <summary>
	/// Sizes are already capped, so recomputing can only keep or shrink them.
	/// </summary>
	public void UpdateText() {
		updated = ConformText ();
	}
}
