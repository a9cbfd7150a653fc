/*
 * Renames the current player by spending one item of the rename subtype. Validate rejects a null
 * or empty name, and the command posts the subtype and the name. Only when the server's reply
 * arrives is one item taken from the inventory, the name set and a PlayerRequest update event
 * fired.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;

/// <summary>
/// Uses a player rename item to give the current player a new name.
/// </summary>
public class PlayerRenameTask : UseItemTask
{
    public const string RenameItemSubtype = "player_rename";

    private readonly string playerName;

    public PlayerRenameTask(string playerName) : base(RenameItemSubtype, 1)
    {
        this.playerName = playerName;
    }

    public override bool Validate()
    {
        // The name check runs first, so base.Validate is skipped for an empty name.
        return !string.IsNullOrEmpty(playerName) && base.Validate();
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("item_subtype", itemSubtype);
        postParams.AddParam("player_name", playerName);
        return new NetCommand(CommandInterface.Player + taskCommand, postParams.ToString());
    }

    /// <summary>
    /// Nothing changes locally before the server accepts the name.
    /// </summary>
    protected override bool UseItem(Player player)
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();
        // With no current player at reply time, neither the item count nor the name changes
        // locally.
        if (player == null)
            return;

        player.Inventory.TakeItem(itemSubtype, 1);
        player.Name = playerName;
        PlayerEvents.FirePlayerUpdateEvent(new PlayerUpdateEventArgs(player, PlayerUpdateEventType.PlayerRequest));
    }
}
