using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;

/// <summary>
/// Task to apply a shield item to the specified city.
/// </summary>
public class UseShieldItemTask : UseItemTask
{
    private readonly City city;

    /// <summary>
    /// Task to apply a shield item to the specified city.
    /// </summary>
    public UseShieldItemTask(Item item) : this(item.Subtype, Player.GetCurrentHome())
    {
        
    }

    /// <summary>
    /// Task to apply a shield item to the specified city.
    /// </summary>
    public UseShieldItemTask(Item item, City city) : this(item.Subtype, city)
    {

    }

    /// <summary>
    /// Task to apply a shield item to the specified city.
    /// </summary>
    public UseShieldItemTask(string itemSubtype, City city) : base(itemSubtype, 1)
    {
        this.city = city;
    }

    /// <summary>
    /// Called when this task is executed.
    /// </summary>
    protected override bool UseItem(Player player)
    {
        // One item is taken per use, whatever the quantity is set to.
        player.Inventory.TakeItem(itemSubtype, 1);

        long seconds = ItemUtils.GetSecondsFromSubtype(itemSubtype);
        city.ApplyShield(seconds);
        
        // Hostile marches against the player are recalled when the shield goes up.
        player.RecallHostileMarches();
        RealmCache realmCache = RealmController.Get().GetRealmCache(player.realmUID.GetUniqueId());
        // The territory around the city is refreshed so the map shows the shield at once.
        realmCache.UpdateSurroundingTerritory(city.X, city.Y, -1, true);
        return true;
    }

    /// <summary>
    /// Validate that this task can be executed.
    /// </summary>
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();

        // Outposts cannot be shielded; only a non-outpost city passes.
        if (player == null || city == null || city.IsOutpost())
            return false;

        if (!player.Inventory.HasItem(itemSubtype))
            return false;

        return true;
    }

    /// <summary>
    /// Creates the net command used by this task.
    /// </summary>
    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("city_uid", city.UniqueIdObject.GetUniqueId());
        postParams.AddParam("item_subtype", itemSubtype);

        NetCommand command = new NetCommand(CommandInterface.City + taskCommand, postParams.ToString());
        return command;
    }
}
