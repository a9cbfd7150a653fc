using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using MeltaTro.Data;

/// <summary>
/// Task to use an item that regenerates a hero's health.
/// </summary>
public class UseHeroEnergyItemTask : UseItemTask
{
    private readonly Hero hero;

    /// <summary>
    /// Task to use an item that regenerates a hero's health.
    /// </summary>
    public UseHeroEnergyItemTask(Item item, Hero hero) : this(item.Subtype, hero)
    {
    }

    /// <summary>
    /// Task to use an item that regenerates a hero's health.
    /// </summary>
    public UseHeroEnergyItemTask(string itemSubtype, Hero hero) : base(itemSubtype, 1)
    {
        this.hero = hero;
    }

    /// <summary>
    /// Called when this task is executed.
    /// </summary>
    protected override bool UseItem(Player player)
    {
        player.Inventory.TakeItem(itemSubtype, itemQuantity);

        // The item's subtype encodes the energy amount; with quantity 2 and an amount of 50, the
        // hero gains 100.
        int health = (int) ItemUtils.GetQuantityFromString(itemSubtype);
        player.Controller.AdjustHeroEnergy(hero, health * itemQuantity);
        return true;
    }

    /// <summary>
    /// Validate that this task can be executed.
    /// </summary>
    public override bool Validate()
    {
        // The base validation checks the quantity and item count.
        Player player = Player.GetCurrentPlayer();
        if (player == null || hero == null)
            return false;
        return base.Validate();
    }

    /// <summary>
    /// Creates the net command used by this task.
    /// </summary>
    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        UniqueIdObject uidObject = hero.UniqueIdObject;
        postParams.AddParam("hero_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        postParams.AddParam("item_subtype", itemSubtype);

        if (itemQuantity > 1)
            postParams.AddParam("quantity", itemQuantity);

        NetCommand command = new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());

        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }

        return command;
    }
}
