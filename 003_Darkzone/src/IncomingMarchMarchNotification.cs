using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// A march on its way to the player, as far as the player's radar level reveals it: stats
/// ("stat_&lt;subtype&gt;"), unit counts a unit type ("unit_type_&lt;subtype&gt;"), power, units and hero.
/// A value the radar does not reveal is not sent and stays null.
/// </summary>
public class IncomingMarchMarchNotification : MarchNotification
{
	public int radarLevel;
	public long? secondsToArrival;
	public long? totalUnits;
	public long? estimateTotalUnits;
	public long? totalPower;
	public bool? heroPresent;
	public List<Stat> stats;
	public Dictionary<UnitType, long> unitTypes;

	public IncomingMarchMarchNotification(Notification notification) : base(notification)
	{
		radarLevel = ParseInt("radar_level");
		secondsToArrival = ParseLongAllowNull("seconds_to_arrival");
		totalUnits = ParseLongAllowNull("total_units");
		estimateTotalUnits = ParseLongAllowNull("estimate_total_units");
		totalPower = ParseLongAllowNull("total_power");
		if (ParseString("hero_present") != null)
		{
			heroPresent = ParseBoolean("hero_present");
		}

		stats = new List<Stat>();
		unitTypes = new Dictionary<UnitType, long>();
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
				unitTypes.Add(UnitType.Create(key.Substring("unit_type_".Length)), ParseLong(key));
			}
		}
	}
}
