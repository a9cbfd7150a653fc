using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// The combat report of a march that attacked the player: where a destroyed home city was moved to,
/// what a raid took from the city's structures ("structure_currency_&lt;subtype&gt;") and from the player
/// ("player_currency_&lt;subtype&gt;"), and the city a captured hero is held at.
/// </summary>
public class AttackedNotification : CombatMarchNotification
{
	public int? cityTeleportX;
	public int? cityTeleportY;
	public List<Currency> structureCurrencies;
	public List<Currency> playerCurrencies;
	public int? capturedHeroCityX;
	public int? capturedHeroCityY;

	public AttackedNotification(Notification notification) : base(notification)
	{
		cityTeleportX = ParseIntAllowNull("city_teleport_x");
		cityTeleportY = ParseIntAllowNull("city_teleport_y");
		structureCurrencies = ParseCurrencies("structure_currency_");
		playerCurrencies = ParseCurrencies("player_currency_");
		capturedHeroCityX = ParseIntAllowNull("captured_hero_city_x");
		capturedHeroCityY = ParseIntAllowNull("captured_hero_city_y");
	}
}
