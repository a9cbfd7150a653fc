using BelsaNex.ClientFramework.Net.Command;

using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;

/// <summary>
/// Task to apply a fake army item to the specified city.
/// </summary>
public class UseFakeArmyItemTask : UseItemTask
{
    private readonly City city;

    /// <summary>
    /// Task to apply a fake army item to the specified city.
    /// </summary>
    public UseFakeArmyItemTask(Item item) : this(item.Subtype, Player.GetCurrentHome())
    {
        
    }

    /// <summary>
    /// Task to apply a fake army item to the specified city.
    /// </summary>
    public UseFakeArmyItemTask(Item item, City city) : this(item.Subtype, city)
    {

    }

    /// <summary>
    /// Task to apply a fake army item to the specified city.
    /// </summary>
    public UseFakeArmyItemTask(string itemSubtype, City city) : base(itemSubtype, 1)
    {
        this.city = city;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();

        // Outposts cannot take a fake army; only a non-outpost city passes.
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
        // Always one item is used, whatever the quantity is set to.
        player.Inventory.TakeItem(itemSubtype, 1);

        // The item's subtype encodes how long the fake army lasts in seconds.
        long seconds = ItemUtils.GetSecondsFromSubtype(itemSubtype);
        city.ApplyFakeArmy(seconds);
        return true;
    }
}
