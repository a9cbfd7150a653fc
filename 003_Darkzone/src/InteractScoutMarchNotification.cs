/*
 * Turns the keyed values of a scout notification into typed fields by reading each fixed key
 * through the parse helpers inherited from MarchNotification. Nullable fields use the AllowNull
 * parsers, so a value the scout level withheld can be told apart from zero. Prefixed currency and
 * unit keys go through ParseCurrencies and ParseUnits. Stats and unit-type counts come from one
 * final pass over every key. All the work happens in the constructor.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// The scout report of the player's scout march, as much as its scout level reveals: the city
/// ("city_subtype") or location scouted, the target's alliance, power, hero, stats ("stat_&lt;subtype&gt;"),
/// units ("target_unit_&lt;subtype&gt;") or unit counts a unit type ("unit_type_&lt;subtype&gt;"), the
/// currencies of the city ("city_currency_&lt;subtype&gt;") or location ("location_currency_&lt;subtype&gt;"), and
/// the tile's territory. A value the level does not reveal is not sent and stays null.
/// </summary>
public class InteractScoutMarchNotification : MarchNotification
{
	public int scoutLevel;
	public City city;
	public Location location;

	public long? targetAllianceUid;
	public string targetAllianceName;
	public long? targetPower;
	public MarchIntent marchIntent;

	public string cityCoreSubtype;
	public int? cityCoreLevel;
	public long? cityHealth;
	public double? cityAttack;
	public List<Currency> cityCurrencies;
	public List<Currency> locationCurrencies;

	public long? territoryAllianceUid;
	public string territoryAllianceName;
	public string territoryAllianceTag;
	public int territoryPoints;

	public string heroName;
	public int heroIcon;
	public long? heroXp;
	public bool? heroPresent;
	public long? totalUnits;
	public long? estimateTotalUnits;
	public List<Stat> stats;
	public List<Unit> targetUnits;
	public Dictionary<UnitType, long> targetUnitTypes;

	public InteractScoutMarchNotification(Notification notification) : base(notification)
	{
		scoutLevel = ParseInt("scout_level");

		string citySubtype = ParseString("city_subtype");
		// A city subtype wins over the inherited location subtype, and only the city is given the
		// march's destination tile as its position.
		if (citySubtype != null)
		{
			city = City.Create(citySubtype);
			city.X = destinationX;
			city.Y = destinationY;
		}
		else if (locationSubtype != null)
		{
			location = Location.Create(locationSubtype);
		}

		targetAllianceUid = ParseLongAllowNull("target_alliance_uid");
		targetAllianceName = ParseString("target_alliance_name");
		targetPower = ParseLongAllowNull("target_power");
		marchIntent = (MarchIntent)ParseInt("march_intent");

		cityCoreSubtype = ParseString("city_core_subtype");
		cityCoreLevel = ParseIntAllowNull("city_core_level");
		cityHealth = ParseLongAllowNull("city_health");
		cityAttack = ParseDoubleAllowNull("city_attack");
		cityCurrencies = ParseCurrencies("city_currency_");
		locationCurrencies = ParseCurrencies("location_currency_");

		territoryAllianceUid = ParseLongAllowNull("territory_alliance_uid");
		territoryAllianceName = ParseString("territory_alliance_name");
		territoryAllianceTag = ParseString("territory_alliance_tag");
		territoryPoints = ParseInt("territory_points");

		heroName = ParseString("target_hero_name");
		heroIcon = ParseInt("target_hero_icon");
		heroXp = ParseLongAllowNull("target_hero_xp");
		// Parsed only when the key is sent, so heroPresent stays null rather than false when the
		// scout level hides it.
		if (ParseString("hero_present") != null)
		{
			heroPresent = ParseBoolean("hero_present");
		}
		totalUnits = ParseLongAllowNull("total_units");
		estimateTotalUnits = ParseLongAllowNull("estimate_total_units");
		// The units are attributed to the target's owner id, which comes from the base class.
		targetUnits = ParseUnits("target_unit_", targetOwnerUid);

		stats = new List<Stat>();
		targetUnitTypes = new Dictionary<UnitType, long>();
		// Walks the notification's keys by index and strips the prefix to get the subtype. For
		// example, "stat_x" becomes a Stat of subtype "x" holding that key's double value. Ordinal
		// matching keeps the prefix test independent of culture.
		int count = notification.Count();
		for (int i = 0; i < count; i++)
		{
			string key = notification[i];
			if (key.StartsWith("stat_", StringComparison.Ordinal))
			{
				stats.Add(Stat.Create(key.Substring("stat_".Length), ParseDouble(key)));
			}
			else if (key.StartsWith("unit_type_", StringComparison.Ordinal))
			{
				// Dictionary.Add throws if two keys give an equal unit type.
				targetUnitTypes.Add(UnitType.Create(key.Substring("unit_type_".Length)), ParseLong(key));
			}
		}
	}
}
