/*
 * Maps each dropship carrier type to a localization key and resolves that key in the current
 * script language when asked. Each instance fills its own map in the constructor. Get returns null
 * for a carrier type with no entry.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// Holds one localization key per dropship class and looks up its text in the current script language;
/// a class not listed gets null.
/// </summary>
public class DropshipDescriptions
{
	/// <summary>
	/// Each Translate attribute gives the source text for the key constant below it.
	/// </summary>
	[Translate("Generic Dropship")]
	public const string generic_description = "dropship_generic_description";

	[Translate("Combat Dropship")]
	public const string combat_description = "dropship_combat_description";

	[Translate("Speed Dropship")]
	public const string speed_description = "dropship_speed_description";

	[Translate("Contest Dropship")]
	public const string contest_description = "dropship_contest_description";

	[Translate("Cargo Dropship")]
	public const string cargo_description = "dropship_cargo_description";

	[Translate("Build Dropship")]
	public const string build_description = "dropship_build_description";

	[Translate("Peace Dropship")]
	public const string peace_description = "dropship_peace_description";

	private Dictionary<CarrierType, string> descriptionMap = new Dictionary<CarrierType, string>();

	public DropshipDescriptions()
	{
		// Dictionary.Add throws on a duplicate key, so each carrier type can be listed only once.
		descriptionMap.Add(CarrierType.Generic, generic_description);
		descriptionMap.Add(CarrierType.Combat, combat_description);
		descriptionMap.Add(CarrierType.Speed, speed_description);
		descriptionMap.Add(CarrierType.Contest, contest_description);
		descriptionMap.Add(CarrierType.Cargo, cargo_description);
		descriptionMap.Add(CarrierType.Build, build_description);
		descriptionMap.Add(CarrierType.Peace, peace_description);
	}

	public string Get(CarrierType dropshipType)
	{
		string key;
		// The text is looked up on every call, so a change of script language shows up on the next
		// Get.
		return descriptionMap.TryGetValue(dropshipType, out key) ? LanguageContext.GetScriptLanguageEntry(key) : null;
	}
}
