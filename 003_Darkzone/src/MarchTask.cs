/*
 * Sends a march from its staging city to a map destination. The constructor captures the staging
 * city and the applied item from the march, and Validate delegates the rules to
 * MarchValidationUtils. CreateNetCommand sends the city uid, destination, intent, carrier unless
 * the march is instant, paired currency and unit arrays, and any hero, item or chain count.
 * Nothing changes locally on execute. Only after the server accepts does the task add the march to
 * the player, set its location, apply and clear the item, send analytics and raise OnMarchCreated.
 */
using System.Collections.Generic;

using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Analytics;
using MeltaTro.Data;

using BelsaNex.ClientUnity.Data.Task;

using BelsaNex.ClientUnity.Data.Prerequisite;

public class MarchTask : BaseTask
{
	public delegate void OnMarchCreatedDelegate(March march);
	public event OnMarchCreatedDelegate OnMarchCreated;

	private readonly March march;
	private readonly City city;
	private readonly string itemSubtype;

	/// <summary>
	/// The city and item are read once here, so later changes to the march's applied item do not
	/// reach this task.
	/// </summary>
	public MarchTask(March march)
	{
		this.march = march;
		this.city = march.GetStagingCity();
		this.itemSubtype = march.GetAppliedItem();
	}

	public override bool Validate()
	{
		if (march == null)
		{
			return false;
		}

		if (city == null)
		{
			return false;
		}

		Player player = Player.GetCurrentPlayer();
		if (player == null)
		{
			return false;
		}

		#region March Validation Checks
		MarchValidationResult validationResult = MarchValidationUtils.Validate(player, city, march, itemSubtype);
		if (validationResult != MarchValidationResult.SUCCESS)
		{
			return false;
		}
		#endregion

		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder builder = new HttpPostParamBuilder();
		builder.AddParam("city_uid", city.UniqueIdObject.GetUniqueIdString());
		builder.AddParam("x", march.DestinationX);
		builder.AddParam("y", march.DestinationY);
		// The intent is sent as its integer enum value.
		builder.AddParam("intent", (int)march.Intent);

		// Don't add if free instant
		if (!march.IsInstant())
		{
			builder.AddParam("carrier_id", march.CarrierId.GetUniqueId());
		}

		// Currencies and units each use paired arrays matched by index, in list order.
		List<Currency> currencies = march.currencies;
		for (int i = 0; i < currencies.Count; ++i)
		{
			Currency currency = currencies[i];

			builder.AddParam("currency_subtypes[]", currency.Subtype);
			builder.AddParam("currency_quantities[]", currency.Quantity);
		}

		List<Unit> units = march.units;
		for (int i = 0; i < units.Count; ++i)
		{
			Unit unit = units[i];

			builder.AddParam("unit_subtypes[]", unit.Subtype);
			builder.AddParam("unit_quantities[]", unit.Quantity);
		}

		Hero hero = march.Hero;
		// A hero is sent only once it has a unique id; unlike the city, it gets no prerequisite.
		if (hero != null && hero.UniqueIdObject.HasUniqueId())
		{
			builder.AddParam("hero_uid", hero.UniqueIdObject.GetUniqueId());
		}

		// Apply Items
		if (!string.IsNullOrEmpty(itemSubtype))
		{
			builder.AddParam("item_subtype", itemSubtype);
		}

		// A chain count of zero or less is left out of the request.
		if (march.ChainAttack > 0)
		{
			builder.AddParam("chain", march.ChainAttack);
		}

		NetCommand netCommand = new NetCommand(CommandInterface.City + "march", builder.ToString(), false);
		if (!city.UniqueIdObject.HasUniqueId())
		{
			netCommand.Prerequisite = new UniqueIdPrerequisite(netCommand, city.UniqueIdObject);
		}

		return netCommand;
	}

	protected override bool OnExecute()
	{
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null)
		{
			return;
		}

		// The march enters the player's data only after the server answers, because OnExecute
		// makes no local change.
		player.AddMarch(march);
		march._location = MarchValidationUtils.GetDestinationLocation(march);

		// Use Item
		if (itemSubtype != null)
		{
			// Apply immediately
			UseMarchItemTask.UseMarchItem(player, march, itemSubtype);
			// Clearing the applied item after use keeps the same item from being applied to this
			// march again.
			march.SetAppliedItem(null);
		}

		AnalyticsEventsManager.Get().SendMarchDeployed(march.Intent.ToString(), march.GetTotalPower(), march.GetTotalUnitCount());

		// Notify the TerritoryWarTask we have created the march
		if (OnMarchCreated != null)
		{
			OnMarchCreated(march);
		}
	}
}
