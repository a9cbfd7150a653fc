/*
 * Flattens one combat notification into a single object that the battle screens read. A
 * CombatMarchNotification fills the shared fields through the first constructor. The
 * AttackedNotification and InteractAttackNpcMarchNotification constructors chain to it and then
 * add currencies or rewards. InteractRallyAllianceNotification copies the shared fields itself.
 * Fields a source does not carry keep their defaults (null for references and nullable values).
 * GetCombatDisplay builds its view from the stored CombatResult.
 */
using System.Collections.Generic;
using MeltaTro.Data;

/// <summary>
/// What the battle screens (combat, results, battle report) show of one combat, taken from the
/// notification that reported it: both sides, the outcome and armies, the city fought over, the
/// heroes, and what was won or taken.
/// </summary>
public class CombatDisplayData
{
	public NotificationSource source;
	public MarchIntent intent;
	public CombatOutcome outcome;
	public CombatResult combatResult;

	public long ownerUid;
	public string ownerName;
	public string allianceTag;
	public long targetOwnerUid;
	public string targetOwnerName;
	public string targetAllianceTag;

	public int startX;
	public int startY;
	public int destinationX;
	public int destinationY;
	public string locationSubtype;

	public MarchHero hero;
	public MarchHero defenderHero;
	public MarchHero capturedHero;
	/// <summary>
	/// Holds the notification's own list object, not a copy, so a change made through either
	/// reference shows in both.
	/// </summary>
	public List<MarchHero> rescuedHeroes;

	/// <summary>
	/// The city values are nullable. A march notification's plain long city uid converts to long?
	/// implicitly.
	/// </summary>
	public long? cityUid;
	public string citySubtype;
	public double? cityAttack;
	public int? cityDamage;
	public long? cityLifeRemaining;
	public string cityCoreSubtype;

	/// <summary>
	/// Set only by the AttackedNotification constructor; null for every other source.
	/// </summary>
	public List<Currency> playerCurrencies;
	public List<Currency> structureCurrencies;

	/// <summary>
	/// Set only by the InteractAttackNpcMarchNotification constructor; null for every other source.
	/// </summary>
	public Reward reward;
	public long? rewardQuantity;
	public Reward heroReward;
	public long? heroRewardQuantity;

	public CombatDisplayData(CombatMarchNotification notification)
	{
		source = notification.source;
		intent = notification.intent;
		outcome = notification.outcome;
		combatResult = notification.combatResult;

		ownerUid = notification.ownerUid;
		ownerName = notification.ownerName;
		allianceTag = notification.allianceTag;
		targetOwnerUid = notification.targetOwnerUid;
		targetOwnerName = notification.targetOwnerName;
		targetAllianceTag = notification.targetAllianceTag;

		startX = notification.startX;
		startY = notification.startY;
		destinationX = notification.destinationX;
		destinationY = notification.destinationY;
		locationSubtype = notification.locationSubtype;

		hero = notification.hero;
		// Read from the parsed defender army. CombatResult's constructor always creates both
		// armies, so defender is not null when the result came from ParseNotification.
		defenderHero = combatResult.defender.GetHero();
		capturedHero = notification.capturedHero;
		rescuedHeroes = notification.rescuedHeroes;

		cityUid = notification.cityUid;
		citySubtype = notification.citySubtype;
		cityAttack = notification.cityAttack;
		cityDamage = notification.cityDamage;
		cityLifeRemaining = notification.cityLifeRemaining;
		cityCoreSubtype = notification.cityCoreSubtype;
	}

	/// <summary>
	/// The cast picks the CombatMarchNotification overload. The shared fields are filled first, and
	/// this body then adds the currencies.
	/// </summary>
	public CombatDisplayData(AttackedNotification notification) : this((CombatMarchNotification)notification)
	{
		playerCurrencies = notification.playerCurrencies;
		structureCurrencies = notification.structureCurrencies;
	}

	public CombatDisplayData(InteractAttackNpcMarchNotification notification) : this((CombatMarchNotification)notification)
	{
		reward = notification.reward;
		rewardQuantity = notification.rewardQuantity;
		heroReward = notification.heroReward;
		heroRewardQuantity = notification.heroRewardQuantity;
	}

	/// <summary>
	/// Does not chain to the march constructor. It copies the shared fields itself and leaves
	/// capturedHero, the currencies and the rewards null.
	/// </summary>
	public CombatDisplayData(InteractRallyAllianceNotification notification)
	{
		source = notification.source;
		intent = notification.intent;
		outcome = notification.outcome;
		combatResult = notification.combatResult;

		ownerUid = notification.ownerUid;
		ownerName = notification.ownerName;
		allianceTag = notification.allianceTag;
		targetOwnerUid = notification.targetOwnerUid;
		targetOwnerName = notification.targetOwnerName;
		targetAllianceTag = notification.targetAllianceTag;

		startX = notification.startX;
		startY = notification.startY;
		destinationX = notification.destinationX;
		destinationY = notification.destinationY;
		// The location subtype comes from the rally notification's subtype field.
		locationSubtype = notification.subtype;

		// The attacking hero is taken from the parsed attacker army, not from a notification
		// field.
		hero = combatResult.attacker.GetHero();
		defenderHero = combatResult.defender.GetHero();
		rescuedHeroes = notification.rescuedHeroes;

		cityUid = notification.cityUid;
		citySubtype = notification.citySubtype;
		cityAttack = notification.cityAttack;
		cityDamage = notification.cityDamage;
		cityLifeRemaining = notification.cityLifeRemaining;
		cityCoreSubtype = notification.cityCoreSubtype;
	}

	public CombatResultDisplay GetCombatDisplay()
	{
		// Builds a new CombatResultDisplay on every call, so callers do not share one instance.
		return new CombatResultDisplay(combatResult);
	}
}
