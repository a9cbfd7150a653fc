/*
 * Upgrades a carrier to a target carrier's subtype, either normally or instantly with premium
 * currency, inside the UpgradeTask flow. The request uses the carrier interface and sends the
 * carrier id and target subtype. StartUpgradeTask applies the mold and the upgrade locally, and
 * the reply bumps the carriers_upgraded counter and sends an analytics event.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using MeltaTro.Analytics;

public class CarrierUpgradeTask : UpgradeTask
{
    private Carrier carrier;
    private Carrier targetCarrier;

    public CarrierUpgradeTask(Carrier carrier, Carrier targetCarrier, bool usePremium)
        : base(usePremium)
    {
        this.carrier = carrier;
        this.targetCarrier = targetCarrier;
    }

    protected override string GetInterface()
    {
        return CommandInterface.Carrier;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder param_builder = new HttpPostParamBuilder();
        param_builder.AddParam("carrier_id", carrier.Id);
        param_builder.AddParam("carrier_subtype", targetCarrier.Subtype);
        
        NetCommand command = new NetCommand(GetCommandString(), param_builder.ToString());
        return command;
    }

    public override bool Validate()
    {
        if (carrier == null || targetCarrier == null)
        {
            return false;
        }

        // Validation runs against the target carrier; any result other than Success rejects the
        // task.
        UnitValidationResult result = UnitUtils.ValidateCarrierUpgrade(targetCarrier, instantUpgrade, false);
        if (result != UnitValidationResult.Success)
        {
            return false;
        }

        return true;
    }

    protected override bool StartUpgradeTask()
    {
        // The mold swap happens before UpgradeCarrier, so the upgrade works on the carrier after
        // it has taken the target's mold.
        if (!carrier.Subtype.Equals(targetCarrier.Subtype))
        {
            carrier.Mold = targetCarrier.Mold;
        }

        UpgradeUtils.UpgradeCarrier(carrier, instantUpgrade);
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();
        if (player != null)
        {
            player.AdjustCounter("carriers_upgraded", 1);
        }

        // The level is reported as GetLevel() + 1, so level 3 is sent as 4. The premium amount is
        // 0 unless the upgrade was instant.
        AnalyticsEventsManager.Get().SendDropshipUpgrade( carrier.GetLevel() + 1, instantUpgrade ? UpgradeUtils.GetPremiumCurrencyUpgrade(carrier) : 0);
    }
}
