using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dropdown entry for a march intent: its description and icon.
/// </summary>
public class MarchIntentOptionData : Dropdown.OptionData
{
	public readonly MarchIntent intent;

	public MarchIntentOptionData(MarchIntent intent, string text, Sprite image) : base(text)
	{
		this.intent = intent;
		this.image = image;
	}
}
