using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;

/// <summary>
/// Task to use the alliance rename item to give the alliance a new name and tag.
/// </summary>
public class UseAllianceRenameTask : UseItemTask
{
    private readonly Alliance alliance;
    private readonly string allianceName;
    private readonly string allianceTag;

    public UseAllianceRenameTask(Alliance alliance, Item item, string allianceName, string allianceTag) : base(item.Subtype, 1)
    {
        this.alliance = alliance;
        this.allianceName = allianceName;
        this.allianceTag = allianceTag;
    }

    public override bool Validate()
    {
        if (!base.Validate())
            return false;

        if (alliance == null || !Alliance.CheckPermission(Player.GetCurrentPlayer(), "edit"))
            return false;

        if (!Alliance.IsValidName(allianceName) || !Alliance.IsValidTag(allianceTag))
            return false;

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("item_subtype", itemSubtype);
        postParams.AddParam("alliance_name", allianceName);
        postParams.AddParam("alliance_tag", allianceTag);

        return new NetCommand(CommandInterface.Alliance + taskCommand, postParams.ToString());
    }

    /// <summary>
    /// Nothing changes locally here; the item is taken and the alliance renamed once the server
    /// accepts the request.
    /// </summary>
    protected override bool UseItem(Player player)
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
            return;

        player.Inventory.TakeItem(itemSubtype, 1);
        alliance.Name = allianceName;
        alliance.Tag = allianceTag;

        PlayerEvents.FireAllianceEvent(new AllianceEventArgs(alliance, AllianceEventType.NameChanged));
    }
}
