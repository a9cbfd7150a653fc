/*
 * Removes one item from the current player's hero before the server confirms it, then returns the
 * item to the inventory as a single item of the same subtype and level. Validate both checks the
 * request and stores the hero, and OnExecute and CreateNetCommand then use that stored hero.
 * Validate must therefore run before either of them.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Takes one equipped gear item off the player's hero and puts it back in the inventory at its
/// level. The item is moved locally before the server confirms.
/// </summary>
public class UnequipItemTask : BaseTask
{
    protected const string taskCommand = "unequip";

    private readonly Item gear;
    /// <summary>
    /// Set only by Validate. OnExecute and CreateNetCommand read it and do not look the hero up
    /// again.
    /// </summary>
    private Hero hero;

    public UnequipItemTask(Item gear)
    {
        this.gear = gear;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || gear == null)
            return false;

        hero = player.GetHero();
        if (hero == null || hero.IsCapturedOrDead())
            return false;

        // Only an item found in the hero's equipped list can be removed. A captured or dead hero
        // never reaches this check.
        return hero.equipped.Contains(gear);
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        hero.UnequipItem(gear);
        player.Inventory.AddItem(gear.Subtype, 1, gear.Level);
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        UniqueIdObject uidObject = hero.UniqueIdObject;
        // A hero that has no server id yet is sent as the UniqueIdTag placeholder.
        postParams.AddParam("hero_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        postParams.AddParam("item_subtype", gear.Subtype);
        postParams.AddParam("item_level", gear.Level);

        NetCommand command = new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());
        if (!uidObject.HasUniqueId())
        {
            // The placeholder is paired with a UniqueIdPrerequisite on the hero's id object.
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }
        return command;
    }
}
