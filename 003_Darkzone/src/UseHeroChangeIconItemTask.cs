using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Config.Server;
using MeltaTro.Data;

/// <summary>
/// Task to use an item to change a hero's icon.
/// </summary>
public class UseHeroChangeIconItemTask : UseItemTask
{
    private readonly Hero hero;
    private readonly int iconId;

    /// <summary>
    /// Task to use an item to change a hero's icon.
    /// </summary>
    public UseHeroChangeIconItemTask(Item item, Hero hero, int iconId) : this(item.Subtype, hero, iconId)
    {
    }

    /// <summary>
    /// Task to use an item to change a hero's icon.
    /// </summary>
    public UseHeroChangeIconItemTask(string itemSubtype, Hero hero, int iconId) : base(itemSubtype, 1)
    {
        this.hero = hero;
        this.iconId = iconId;
    }

    /// <summary>
    /// Validate that this task can be executed.
    /// </summary>
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || hero == null)
            return false;

        // Icon ids run from zero up to the configured count minus one; with no config or no
        // "hero_icons" entry the limit is zero or -1, so every id is rejected.
        if(iconId < 0 || iconId >= GetMaxHeroIcons())
            return false;
        return true;
    }

    private int GetMaxHeroIcons()
    {
        ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
        return serverConfig != null ? serverConfig.GetInteger("hero_icons", -1) : 0;
    }

    /// <summary>
    /// Creates the net command used by this task.
    /// </summary>
    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        UniqueIdObject uidObject = hero.UniqueIdObject;
        // A hero not yet given a server id sends the placeholder tag and waits on the prerequisite
        // below.
        postParams.AddParam("hero_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        postParams.AddParam("item_subtype", itemSubtype);
        postParams.AddParam("hero_icon", iconId);

        NetCommand command = new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());

        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }

        return command;
    }

    /// <summary>
    /// Called when this task is executed.
    /// </summary>
    protected override bool UseItem(Player player)
    {
        player.Inventory.TakeItem(itemSubtype, 1);
        // The icon changes locally before the server replies, and the event lets views refresh the
        // avatar.
        hero.Icon = iconId;
        PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.AvatarUpdate));
        return true;
    }
}
