/*
 * Maps each TitleType value to a localization key and resolves that key to display text on
 * request. The constructor fills a per-instance dictionary from the key constants declared in the
 * class. Get reads that dictionary through GetTagFromMap, which passes a found key to
 * LanguageContext.GetScriptLanguageEntry and returns its result, or returns null when the title
 * has no entry. The map is written only during construction, so every lookup after that sees the
 * same pairs.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class TitleDescriptions {
	/// <summary>
	/// Each constant's string value is the key used for lookup, and the attribute attaches English
	/// wording to that key. Here each value equals its field name, but the dictionary stores the
	/// value, so changing the string changes the key handed to LanguageContext.
	/// </summary>
	[Translate("The Defender of MeltaTro is a great all-rounder in terms of unit attack, defense and speed.")]
	public const string title_defender_of_meltatro_description = "title_defender_of_meltatro_description";
	[Translate("The Commando specalises in unit attack and defense.")]
	public const string title_the_commando_description = "title_the_commando_description";
	[Translate("The Strategist has bulkier units, making for a strong defense.")]
	public const string title_the_strategist_description = "title_the_strategist_description";
	[Translate("The Economist has their eye on the prize, adept at gathering resources quickly.")]
	public const string title_the_economist_description = "title_the_economist_description";
	[Translate("The Scientist excels in researching quickly.")]
	public const string title_the_scientist_description = "title_the_scientist_description";
	[Translate("The Exterminator has units with boosted attack, making them formidable in combat.")]
	public const string title_the_exterminator_description = "title_the_exterminator_description";
	[Translate("The Motivator is able to get things done quickly, with buffs to construction and gathering speed.")]
	public const string title_the_motivator_description = "title_the_motivator_description";
	[Translate("The Drill Sergeant is able to motivate all trainable units and can make them battle ready sooner than most.")]
	public const string title_the_drill_sergeant_description = "title_the_drill_sergeant_description";
	[Translate("The Traitor suffers from a debuff to unit defense.")]
	public const string title_the_traitor_description = "title_the_traitor_description";
	[Translate("The Injured has units with less health, making them easier to kill in combat.")]
	public const string title_the_injured_description = "title_the_injured_description";
	[Translate("The Slow suffers from a debuff to deployment speed.")]
	public const string title_the_slow_description = "title_the_slow_description";
	[Translate("The Wasteful sees a much slower generation of resources.")]
	public const string title_the_wasteful_description = "title_the_wasteful_description";
	[Translate("The Weak suffers from a debuff to unit attack values, meaning they should probably avoid conflict where possible.")]
	public const string title_the_weak_description = "title_the_weak_description";
	[Translate("The Simple is not able to research new techniques as quickly as other.")]
	public const string title_the_simple_description = "title_the_simple_description";
	[Translate("The Feeble has slower hospital times than others, meaning their destroyed units are out of the battle for longer.")]
	public const string title_the_feeble_description = "title_the_feeble_description";

	/// <summary>
	/// The constructor fills this and GetTagFromMap reads it, and no other code shown here writes
	/// to it. Each instance builds its own copy.
	/// </summary>
	private Dictionary<TitleType, string> descriptionMap = new Dictionary<TitleType, string> ();

	/// <summary>
	/// Dictionary.Add throws ArgumentException on a repeated key, so listing a TitleType twice
	/// makes construction fail instead of overwriting. Any TitleType left out here makes Get return
	/// null.
	/// </summary>
	public TitleDescriptions () {

		descriptionMap.Add (TitleType.DefenderOfMeltaTro, title_defender_of_meltatro_description);
		descriptionMap.Add (TitleType.TheCommando, title_the_commando_description);
		descriptionMap.Add (TitleType.TheStrategist, title_the_strategist_description);
		descriptionMap.Add (TitleType.TheEconomist, title_the_economist_description);
		descriptionMap.Add (TitleType.TheScientist, title_the_scientist_description);
		descriptionMap.Add (TitleType.TheExterminator, title_the_exterminator_description);
		descriptionMap.Add (TitleType.TheMotivator, title_the_motivator_description);
		descriptionMap.Add (TitleType.TheDrillSergeant, title_the_drill_sergeant_description);
		descriptionMap.Add (TitleType.TheTraitor, title_the_traitor_description);
		descriptionMap.Add (TitleType.TheInjured, title_the_injured_description);
		descriptionMap.Add (TitleType.TheSlow, title_the_slow_description);
		descriptionMap.Add (TitleType.TheWasteful, title_the_wasteful_description);
		descriptionMap.Add (TitleType.TheWeak, title_the_weak_description);
		descriptionMap.Add (TitleType.TheSimple, title_the_simple_description);
		descriptionMap.Add (TitleType.TheFeeble, title_the_feeble_description);

	}

	public string Get (TitleType titleType) {
		return GetTagFromMap(titleType, descriptionMap);
	}

	/// <summary>
	/// Takes the dictionary as a parameter, and Get passes descriptionMap.
	/// </summary>
	private string GetTagFromMap (TitleType titleType, Dictionary<TitleType, string> dictionary) {

		string tag = null;

		// TryGetValue leaves tag null when the key is absent. Its bool result can be ignored
		// because every stored value is a non-null constant, so null means only that the title has
		// no entry.
		dictionary.TryGetValue (titleType, out tag);

		if (tag != null) {
			return LanguageContext.GetScriptLanguageEntry (tag);
		}

		// A missing title returns null without calling LanguageContext, so callers of Get must
		// handle null.
		return null;

	}

}
