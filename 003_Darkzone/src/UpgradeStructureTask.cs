using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using MeltaTro.Data;

/// <summary>
/// Upgrades a built structure of the player's city to its next level, over time or at once for
/// premium currency; the costs are taken and the upgrade starts before the server answers.
/// </summary>
public class UpgradeStructureTask : UpgradeTask
{
    private readonly Structure structure;
    private long premiumCost;

    public UpgradeStructureTask(Structure structure, bool instantUpgrade) : base(instantUpgrade)
    {
        this.structure = structure;
    }

    protected override string GetInterface()
    {
        return CommandInterface.Structure;
    }

    public override bool Validate()
    {
        if (structure == null)
        {
            return false;
        }

        return StructureUtils.ValidateUpgrade(structure.City, structure, instantUpgrade, false) == StructureValidationResult.Success;
    }

    protected override bool StartUpgradeTask()
    {
        // The price is taken before the level changes, so the command carries what was paid.
        if (instantUpgrade)
        {
            premiumCost = UpgradeUtils.GetPremiumCurrencyUpgrade(structure);
        }

        PlayerEvents.FireStructureEvent(new StructureEventArgs(structure, instantUpgrade ? StructureEventType.StructureInstantCompleted : StructureEventType.StructureUpgradeStarted));
        UpgradeUtils.BeginUpgrade(structure, instantUpgrade);
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        UniqueIdObject uidObject = structure.GetUidObject();
        builder.AddParam("structure_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        if (instantUpgrade)
        {
            builder.AddParam("premium_cost", premiumCost);
        }

        NetCommand command = new NetCommand(GetCommandString(), builder.ToString());
        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }

        return command;
    }
}
