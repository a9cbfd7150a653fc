/*
 * Validate accepts only a structure that allows ally upgrades and already has a server id, so the
 * command sends that id directly with no placeholder or prerequisite. StartUpgradeTask records the
 * premium price first and then starts the upgrade locally. The command also names the owner
 * through ownerUid.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;

/// <summary>
/// Upgrades a structure of an ally's outpost that allows ally upgrades; the player pays, over time
/// or at once for premium currency, and the upgrade starts before the server answers.
/// </summary>
public class UpgradeAllyStructureTask : UpgradeTask
{
    private readonly Structure structure;
    /// <summary>
    /// The structure owner's uid, sent as player_uid.
    /// </summary>
    private readonly long ownerUid;
    /// <summary>
    /// Set only for an instant upgrade. Otherwise it stays 0 and is not sent.
    /// </summary>
    private long premiumCost;

    public UpgradeAllyStructureTask(Structure structure, long ownerUid, bool instantUpgrade) : base(instantUpgrade)
    {
        this.structure = structure;
        this.ownerUid = ownerUid;
    }

    protected override string GetInterface()
    {
        return CommandInterface.Structure;
    }

    public override bool Validate()
    {
        // A missing id is rejected here because CreateNetCommand reads the id without a fallback.
        if (structure == null || !structure.AllowAllyUpgrade || !structure.GetUidObject().HasUniqueId())
        {
            return false;
        }

        return StructureUtils.ValidateUpgrade(structure.City, structure, instantUpgrade, false) == StructureValidationResult.Success;
    }

    protected override bool StartUpgradeTask()
    {
        if (instantUpgrade)
        {
            // Priced before BeginUpgrade. An instant upgrade raises the level inside that call,
            // and pricing afterwards would quote the level after next.
            premiumCost = UpgradeUtils.GetPremiumCurrencyUpgrade(structure);
        }

        UpgradeUtils.BeginUpgrade(structure, instantUpgrade);
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("structure_uid", structure.GetUidObject().GetUniqueId());
        builder.AddParam("player_uid", ownerUid);
        if (instantUpgrade)
        {
            builder.AddParam("premium_cost", premiumCost);
        }

        return new NetCommand(GetCommandString(), builder.ToString());
    }
}
