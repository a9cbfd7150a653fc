using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;

/// <summary>
/// Task to apply an anti-scout item to the specified city.
/// </summary>
public class UseAntiScoutItemTask : UseItemTask
{
    private readonly City city;

    /// <summary>
    /// Task to apply an anti-scout item to the player's home city.
    /// </summary>
    public UseAntiScoutItemTask(Item item) : this(item.Subtype, Player.GetCurrentHome())
    {
    }

    public UseAntiScoutItemTask(string itemSubtype, City city) : base(itemSubtype, 1)
    {
        this.city = city;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();

        if (player == null || city == null || city.IsOutpost())
            return false;

        if (!player.Inventory.HasItem(itemSubtype))
            return false;
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("city_uid", city.UniqueIdObject.GetUniqueId());
        postParams.AddParam("item_subtype", itemSubtype);

        NetCommand command = new NetCommand(CommandInterface.City + taskCommand, postParams.ToString());
        return command;
    }

    protected override bool UseItem(Player player)
    {
        player.Inventory.TakeItem(itemSubtype, 1);

        // The item's subtype encodes how long the city stays hidden from scouts, in seconds.
        long seconds = ItemUtils.GetSecondsFromSubtype(itemSubtype);
        city.ApplyAntiScout(seconds);
        return true;
    }
}
