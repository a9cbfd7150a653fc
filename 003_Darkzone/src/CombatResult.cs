using System;
using MeltaTro.Data;

/// <summary>
/// Both armies of a combat as a notification reports them. Each side ("attacker_", "defender_")
/// sends, for every player in it, "&lt;side&gt;unit_&lt;unit subtype&gt;_&lt;player uid&gt;" (units that fought),
/// "&lt;side&gt;dead_&lt;unit subtype&gt;_&lt;player uid&gt;" (units lost) and "&lt;side&gt;player_name_&lt;player uid&gt;",
/// and its hero as "&lt;side&gt;hero_uid", _name, _xp, _icon, _health and _max_health.
/// </summary>
public class CombatResult
{
	public const string AttackerPrefix = "attacker_";
	public const string DefenderPrefix = "defender_";

	public MarchArmy attacker;
	public MarchArmy defender;

	public CombatResult()
	{
		attacker = new MarchArmy();
		defender = new MarchArmy();
	}

	public static CombatResult ParseNotification(BaseNotification notification)
	{
		CombatResult result = new CombatResult();
		ParseArmy(notification, AttackerPrefix, result.attacker);
		ParseArmy(notification, DefenderPrefix, result.defender);
		return result;
	}

	private static void ParseArmy(BaseNotification notification, string side, MarchArmy army)
	{
		if (notification.ParseString(side + "hero_uid") != null)
		{
			army.hero = new MarchHero(notification.ParseLong(side + "hero_uid"), notification.ParseString(side + "hero_name"),
				notification.ParseLong(side + "hero_xp"), notification.ParseInt(side + "hero_icon"));
			army.heroHealth = notification.ParseInt(side + "hero_health");
			army.heroMaxHealth = notification.ParseInt(side + "hero_max_health");
		}

		int count = notification.notification.Count();
		for (int i = 0; i < count; i++)
		{
			string key = notification.notification[i];
			bool dead = key.StartsWith(side + "dead_", StringComparison.Ordinal);
			if (!dead && !key.StartsWith(side + "unit_", StringComparison.Ordinal))
			{
				continue;
			}

			// The player uid follows the last '_'; the unit subtype, which may hold '_', comes before.
			string unitAndPlayer = key.Substring(side.Length + (dead ? "dead_" : "unit_").Length);
			int separator = unitAndPlayer.LastIndexOf('_');
			string unitSubtype = unitAndPlayer.Substring(0, separator);
			long playerUid = long.Parse(unitAndPlayer.Substring(separator + 1));

			MarchTroopCombatData troop = army.GetByOwner(playerUid);
			if (troop == null)
			{
				troop = new MarchTroopCombatData(playerUid);
				troop.playerName = notification.ParseString(side + "player_name_" + playerUid);
				army.troopData.Add(troop);
			}

			Unit unit = Unit.Create(unitSubtype, playerUid, notification.ParseLong(key));
			if (unit != null)
			{
				(dead ? troop.deadUnits : troop.units).Add(unit);
			}
		}
	}
}
