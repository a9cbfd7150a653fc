/*
 * Raises one hero skill by quantity levels. If no skill was given, Validate resolves it, first
 * from the hero's own skills and then from the HeroSkillMold of that subtype, and stores it in
 * skill. Validate then checks the max level and the free points of the skill's category. OnExecute
 * depends on that stored skill: it adds the skill to the hero if the skill is new, levels it up
 * and sends an analytics event. CreateNetCommand sends the hero id, the subtype and the quantity.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Analytics;
using MeltaTro.Data;

/// <summary>
/// Spends skill points of the skill's category to raise a hero skill. A skill the hero has never
/// learned is made from its mold at level 0 first. The level rises locally before the server
/// confirms.
/// </summary>
public class HeroSkillLevelUpTask : BaseTask
{
    protected const string taskCommand = "skill_levelup";

    private readonly Hero hero;
    private readonly string skillSubtype;
    private readonly int quantity;
    private HeroSkill skill;

    /// <summary>
    /// This overload reads skill.Subtype, so skill must not be null here. The other overload
    /// accepts a null skill together with a subtype.
    /// </summary>
    public HeroSkillLevelUpTask(Hero hero, HeroSkill skill, int quantity) : this(hero, skill, skill.Subtype, quantity)
    {
    }

    public HeroSkillLevelUpTask(Hero hero, HeroSkill skill, string skillSubtype, int quantity)
    {
        this.hero = hero;
        this.skill = skill;
        this.skillSubtype = skillSubtype;
        this.quantity = quantity;
    }

    public override bool Validate()
    {
        if (Player.GetCurrentPlayer() == null || hero == null || skillSubtype == null || quantity <= 0)
            return false;

        if (skill == null)
        {
            skill = hero.GetSkills().Get(skillSubtype) ?? (HeroSkill)MoldManager.Get().GetMold<HeroSkillMold>(skillSubtype);
            if (skill == null)
                return false;
        }

        // For example, a skill at level 3 with a max of 5 accepts quantity 2 (3 + 2 = 5) but
        // refuses quantity 3.
        if (skill.Level + quantity > skill.GetMaxLevel())
            return false;

        HeroSkillCategoryType category = EnumUtils.GetHeroSkillCategoryTypeFromSubtype(skill.Category.Subtype);
        // Points are counted only in the skill's own category, taken from its category subtype.
        return hero.GetAvailableSkillPoints(category) >= quantity;
    }

    protected override bool OnExecute()
    {
        // The Contains check keeps a skill the hero already has from being added a second time.
        if (!hero.GetSkills().Contains(skill))
        {
            hero.GetSkills().Add(skill);
        }

        skill.LevelUp(quantity);
        AnalyticsEventsManager.Get().SendHeroSkill(skillSubtype, quantity);
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        UniqueIdObject uidObject = hero.UniqueIdObject;
        // Without a server id, the hero sends UniqueIdTag and the command gets a
        // UniqueIdPrerequisite below.
        postParams.AddParam("hero_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        postParams.AddParam("skill_subtype", skillSubtype);
        postParams.AddParam("quantity", quantity);

        NetCommand command = new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());
        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }
        return command;
    }
}
