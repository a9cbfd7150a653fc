/*
 * Teleports the current player's home city to given coordinates by spending a teleport item.
 * Validate requires the item and a Success result from WorldMapUtils.IsTeleportDestinationValid
 * for the coordinates and realm. The posted command carries the city uid, item and coordinates but
 * not the realm. The item is taken and the city moved only in OnRequestReceived, and the newbie
 * teleport item also caps health and cancels the shield.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;
using System;
using LitJson;

public class CityTeleportTask : UseItemTask
{
	int x;
	int y;
    readonly long realmUid;
	
    public CityTeleportTask(string itemSubtype, int x, int y, long realmUid) : base(itemSubtype, 1)
	{
		this.x = x;
		this.y = y;
        this.realmUid = realmUid;
	}

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        if (!player.Inventory.HasItem(itemSubtype))
        {
            return false;
        }

        WorldMapUtils.TeleportValidation status = WorldMapUtils.IsTeleportDestinationValid(player, x, y, realmUid);
        if (status != WorldMapUtils.TeleportValidation.Success)
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
	{
        City city = Player.GetCurrentHome();
        var postData = new HttpPostParamBuilder();
        postData.AddParam("city_uid", city.UniqueIdObject.GetUniqueId());
        postData.AddParam("item_subtype", itemSubtype);
        postData.AddParam("x", x);
        postData.AddParam("y", y);

        var command = new NetCommand(CommandInterface.City + taskCommand, postData.ToString());
		return command;
	}

    /// <summary>
    /// Leaves the inventory untouched; the item is removed when the response arrives.
    /// </summary>
    protected override bool UseItem( Player player )
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
	{
        Player player = Player.GetCurrentPlayer();
        if( player == null || player.Controller == null )
        {
            return;
        }

        player.Inventory.TakeItem( itemSubtype, 1, 0 );

        City city = player.GetHome();
        player.Controller.TeleportCity( city, x, y );

        if(itemSubtype.Equals("city_teleport_newbie"))
        {
            // The newbie teleport drops the city to at most ten percent health and removes its shield
            int maxHealthTenPercent = (int)Math.Floor(city.MaxHealth * 0.1f);
            int newHealth = maxHealthTenPercent > city.Health ? city.Health : maxHealthTenPercent;
            city.Health = newHealth;
            city.LastDamagedTime = TimerManager.GetServerTimeSeconds();

            city.CancelShield();
        }
    }
}
