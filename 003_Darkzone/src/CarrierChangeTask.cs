/*
 * Changes a carrier to another carrier's subtype by spending one carrier_change inventory item.
 * Validate needs both carriers and the item. OnExecute takes the item and copies the target's mold
 * locally, CreateNetCommand sends the carrier id and target subtype, and the reply only triggers
 * an analytics event from the old subtype to the new one.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Analytics;
using MeltaTro.Data;

public class CarrierChangeTask : BaseTask
{
    protected const string ItemCommand = "item";
    protected const string ItemSubtype = "carrier_change";
    private Carrier carrier;
    private Carrier targetCarrier;
    /// <summary>
    /// Captured in the constructor, before OnExecute replaces the mold, so the analytics call can
    /// still report the subtype the carrier had before the change.
    /// </summary>
    private string previousSubtype;

    public CarrierChangeTask(Carrier carrier, Carrier targetCarrier)
    {
        this.carrier = carrier;
        this.targetCarrier = targetCarrier;
        previousSubtype = carrier.Subtype;
    }

    protected string GetCommandString()
    {
        return CommandInterface.Carrier + ItemCommand;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder param_builder = new HttpPostParamBuilder();
        param_builder.AddParam("carrier_id", carrier.Id);
        param_builder.AddParam("carrier_subtype", targetCarrier.Subtype);
        param_builder.AddParam("item_subtype", ItemSubtype);

        var command = new NetCommand(GetCommandString(), param_builder.ToString());
        return command;
    }

    public override bool Validate()
    {
        if (carrier == null || targetCarrier == null)
        {
            return false;
        }

        Player player = Player.GetCurrentPlayer();

        if (!player.Inventory.HasItem(ItemSubtype))
        {
            return false;
        }

        return true;
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        player.Inventory.TakeItem(ItemSubtype, 1);
        // The mold is copied only when the subtypes differ; the item is consumed either way.
        if (!carrier.Subtype.Equals(targetCarrier.Subtype))
        {
            carrier.Mold = targetCarrier.Mold;
        }
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        AnalyticsEventsManager.Get().SendDropshipChange(previousSubtype, targetCarrier.Subtype);
    }
}
