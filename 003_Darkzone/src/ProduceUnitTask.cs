/*
 * Produces units in a structure. Validate checks the request through UnitUtils, and
 * CreateNetCommand builds a produce_multi or instant_produce_multi structure command. OnExecute
 * applies the costs and queue change locally, and OnRequestReceived reports the production to
 * analytics. The Unit built in the constructor is shared by these steps, and premiumCosts carries
 * the instant price from OnExecute to the analytics call.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Analytics;
using MeltaTro.Data;

public class ProduceUnitTask : BaseTask
{
    public static readonly string InstantProduceCommand = "instant_produce_multi";
    public static readonly string ProduceCommand = "produce_multi";

    private readonly Structure structure;
    private readonly string unitSubtype;
    private readonly long quantity;
    private readonly bool instant;

    private Unit unit;

    // Used for analytics reporting.
    private long premiumCosts;

    public ProduceUnitTask(Structure structure, string unitSubtype, long quantity, bool instant)
    {
        this.structure = structure;
        this.unitSubtype = unitSubtype;
        this.quantity = quantity;
        this.instant = instant;

        Player player = Player.GetCurrentPlayer();
        // Needs a current player. This single Unit, holding the full quantity, is what Validate
        // checks and OnExecute queues or produces.
        unit = Unit.Create(unitSubtype, player.UniqueId, quantity);
    }

    // Overriden from BaseTask.
    public override bool Validate()
    {
        UnitValidationResult result = UnitUtils.ValidateProduction(structure, unit, quantity, instant, true);
        return result == UnitValidationResult.Success;
    }

    // Overriden from BaseTask.
    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();

        // Build command.
        UniqueIdObject uidObj = structure.GetUidObject();
        // When the structure has no server uid yet, the placeholder tag is sent and the
        // prerequisite below is attached.
        paramBuilder.AddParam("structure_uid", uidObj.HasUniqueId() ? uidObj.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        // Array-style parameters that carry a single subtype and quantity pair.
        paramBuilder.AddParam("unit_subtypes[]", unitSubtype);
        paramBuilder.AddParam("unit_quantities[]", quantity);

        string command = CommandInterface.Structure + (instant ? InstantProduceCommand : ProduceCommand);
        NetCommand netCommand = new NetCommand(command, paramBuilder.ToString());

        // Add unique id prerequisite if necessary.
        if (!uidObj.HasUniqueId())
        {
            netCommand.Prerequisite = new UniqueIdPrerequisite(netCommand, uidObj);
        }

        return netCommand;
    }

    // Overriden from BaseTask.
    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        City city = structure.City;

        ProductionQueue queue = city.GetProductionQueue(structure.ProductionQueue);
        if (!instant)
        {
            // Non-instant units require resources.
            UpgradeUtils.DeductCosts(player, unit.GetProductionCosts(false), 1);

            // If the total unit production time is less than the refresh interval, produce directly.
            if (Unit.CalculateProductionTimeSeconds(unit.UnitType, unit.BuildCost, false, 1, false) <= 0)
            {
                // A production time of zero or less means the unit finishes at once instead of
                // waiting in the queue.
                queue.Produce(unit);
            }
            else
            {
                queue.Add(unit);
            }
        }
        else
        {
            // Instant units require premium.
            premiumCosts = unit.GetPremiumCosts(false);
            // Stored so the analytics report in OnRequestReceived can include it.
            player.CurrencySet.Subtract(Currency.PremiumCurrency.GetCurrencyKey(), premiumCosts);

            // Instant production will try utilizing resources when they are available.
            UpgradeUtils.TakeCostsUntilEmpty(unit.GetProductionCosts(false), player);
  
            // Instant production always skips the queue, whatever the unit's production time.
            queue.Produce(unit);
        }

        return true;
    }

    // Overriden from BaseTask.
    protected override void OnRequestReceived(NetCommandRequest request)
    {
        // Non-instant production reports a premium cost of 0.
        AnalyticsEventsManager.Get().SendUnitProduction(unitSubtype, quantity, instant ? premiumCosts : 0);
    }
}
