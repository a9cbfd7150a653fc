/*
 * Resets a hero's skills with one reset item, building on UseItemTask with a quantity of 1.
 * Validate adds the hero check in front of the base checks. UseItem takes the item, sets each
 * skill of the chosen category to level 0 and fires HeroSkillsReset for each one. CreateNetCommand
 * sends the hero and the item subtype.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using MeltaTro.Data;

/// <summary>
/// Task to use a skill reset item on a hero: every skill of the item's category goes back to
/// level 0, which frees the points spent on it.
/// </summary>
public class HeroItemUseTask : UseItemTask
{
    public const string MonsterSkillResetItem = "hero_monster_skill_reset";

    private readonly Hero hero;

    public HeroItemUseTask(string itemSubtype, Hero hero) : base(itemSubtype, 1)
    {
        this.hero = hero;
    }

    public override bool Validate()
    {
        if (hero == null)
            return false;

        return base.Validate();
    }

    protected override bool UseItem(Player player)
    {
        player.Inventory.TakeItem(itemSubtype, 1);

        // Only the monster reset item picks the Invader category; every other subtype resets
        // General skills.
        HeroSkillCategoryType category = itemSubtype == MonsterSkillResetItem ? HeroSkillCategoryType.Invader : HeroSkillCategoryType.General;
        foreach (HeroSkill skill in hero.GetSkillsInCategory(category))
        {
            skill.SetLevel(0);
            PlayerEvents.FireHeroSkillEvent(new HeroSkillEventArgs(skill, HeroSkillEventType.HeroSkillsReset));
        }
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        UniqueIdObject uidObject = hero.UniqueIdObject;
        // A hero without a server id sends UniqueIdTag in place of the id, and the
        // UniqueIdPrerequisite attached below ties the command to the hero's id object.
        postParams.AddParam("hero_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        postParams.AddParam("item_subtype", itemSubtype);

        NetCommand command = new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());
        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }
        return command;
    }
}
