/*
 * Renames a hero by spending one rename item, after checking the new name against a length and
 * spacing pattern. Other item tasks change state in UseItem, but here UseItem does nothing. Both
 * the inventory deduction and the new name are applied in OnRequestReceived, once the server call
 * has returned.
 */
using System.Text.RegularExpressions;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using MeltaTro.Data;

/// <summary>
/// Task to use an item to rename a hero.
/// </summary>
public class UseHeroRenameItemTask : UseItemTask
{
    private readonly Hero hero;
    private readonly string heroName;

    /// <summary>
    /// Task to use an item to rename a hero
    /// </summary>
    public UseHeroRenameItemTask(Item item, Hero hero, string heroName) : this(item.Subtype, hero, heroName)
    {
    }

    /// <summary>
    /// Task to use an item to rename a hero
    /// </summary>
    public UseHeroRenameItemTask(string itemSubtype, Hero hero, string heroName) : base(itemSubtype, 1)
    {
        this.hero = hero;
        this.heroName = heroName;
    }

    /// <summary>
    /// Validation only checks that the item is held and skips the quantity check of the base
    /// Validate, which is not called.
    /// </summary>
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || hero == null)
            return false;

        if (heroName == null)
            return false;

        if (!player.Inventory.HasItem(itemSubtype))
            return false;

        // The lookahead limits the whole name to 3–16 characters, and the rest allows one or two
        // non-space runs joined by a single whitespace character: "Red Fox" passes, while "Al" and
        // "Red  Fox" fail.
        string pattern = @"^(?=.{3,16}$)\S+(\s\S+)?$";
        if (!Regex.IsMatch(heroName, pattern))
            return false;

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        UniqueIdObject uidObject = hero.UniqueIdObject;
        postParams.AddParam("hero_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        postParams.AddParam("item_subtype", itemSubtype);
        postParams.AddParam("hero_name", heroName);

        NetCommand command = new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());

        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }

        return command;
    }

    protected override bool UseItem(Player player)
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
            return;

        // Effects are applied here rather than in UseItem, so the hero keeps its old name until
        // the response arrives.
        player.Inventory.TakeItem(itemSubtype, 1);
        hero.Name = heroName;

        PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.Rename));
    }
}
