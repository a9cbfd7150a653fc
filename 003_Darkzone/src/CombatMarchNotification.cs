using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// A march notification with a combat: its outcome, both armies, the city fought over, and the
/// heroes captured or rescued. Rescued heroes come as "rescued_hero_name_&lt;uid&gt;" (with _xp_, _icon_,
/// _owner_uid_ and _owner_name_ keys of the same uid), units the server saved for the defender as
/// "saved_unit_&lt;subtype&gt;".
/// </summary>
public class CombatMarchNotification : MarchNotification
{
	public string subtype;
	public CombatOutcome outcome;
	public CombatResult combatResult;
	public long? targetMarchId;

	public long cityUid;
	public string citySubtype;
	public double? cityAttack;
	public int? cityDamage;
	public long? cityLifeRemaining;
	public string cityCoreSubtype;
	public int? cityCoreLevel;

	public MarchHero capturedHero;
	public List<MarchHero> rescuedHeroes;
	public List<Unit> savedDefenderUnits;

	public CombatMarchNotification(Notification notification) : base(notification)
	{
		subtype = ParseString("subtype");
		outcome = (CombatOutcome)ParseInt("outcome");
		combatResult = CombatResult.ParseNotification(this);
		targetMarchId = ParseLongAllowNull("target_march_id");

		cityUid = ParseLong("city_uid");
		citySubtype = ParseString("city_subtype");
		cityAttack = ParseDoubleAllowNull("city_attack");
		cityDamage = ParseIntAllowNull("city_damage");
		cityLifeRemaining = ParseLongAllowNull("city_life_remaining");
		cityCoreSubtype = ParseString("city_core_subtype");
		cityCoreLevel = ParseIntAllowNull("city_core_level");

		capturedHero = ParseHero("captured_hero_");
		savedDefenderUnits = ParseUnits("saved_unit_", targetOwnerUid);

		rescuedHeroes = new List<MarchHero>(0);
		int count = notification.Count();
		for (int i = 0; i < count; i++)
		{
			string key = notification[i];
			if (key.StartsWith("rescued_hero_name_", StringComparison.Ordinal))
			{
				long heroUid = long.Parse(key.Substring("rescued_hero_name_".Length));
				rescuedHeroes.Add(new MarchHero(heroUid, ParseString(key), ParseLong("rescued_hero_xp_" + heroUid), ParseInt("rescued_hero_icon_" + heroUid),
					ParseLong("rescued_hero_owner_uid_" + heroUid), ParseString("rescued_hero_owner_name_" + heroUid)));
			}
		}
	}

	/// <summary>
	/// The sum of the currencies the march carries away.
	/// </summary>
	public long GetTotalResourcesStolen()
	{
		long total = 0;
		for (int i = 0; i < currencies.Count; i++)
		{
			total += currencies[i].Quantity;
		}
		return total;
	}
}
