using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using MeltaTro.Data;

/// <summary>
/// Task to use an item that grants xp to a hero.
/// </summary>
public class UseHeroXpItemTask : UseItemTask
{  
    private readonly Hero hero;

    /// <summary>
    /// Task to use an item that grants xp to a hero.
    /// </summary>
    public UseHeroXpItemTask(Item item, Hero hero) : this(item.Subtype, hero)
    {
    }

    /// <summary>
    /// Task to use an item that grants xp to a hero.
    /// </summary>
    public UseHeroXpItemTask(string itemSubtype, Hero hero) : base(itemSubtype, 1)
    {
        this.hero = hero;
    }

    /// <summary>
    /// Called when this task is executed.
    /// </summary>
    protected override bool UseItem(Player player)
    {
        player.Inventory.TakeItem(itemSubtype, itemQuantity);

        // The subtype encodes the xp per item, multiplied by quantity: 1000 xp items used 5 times
        // grant 5000.
        long xp = ItemUtils.GetQuantityFromString(itemSubtype);
        player.Controller.GrantHeroXp(hero, xp * itemQuantity, false);
        return true;
    }

    /// <summary>
    /// Validate that this task can be executed.
    /// </summary>
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || hero == null)
            return false;

        // The base check adds a positive quantity and enough items for the whole quantity.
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

        if(itemQuantity > 1)
            postParams.AddParam("quantity", itemQuantity);

        NetCommand command = new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());

        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }

        return command;
    }
}
