/// <summary>
/// Hero skill events: a full reset or one point spent.
/// </summary>
public enum HeroSkillEventType
{
    HeroSkillsReset,
    HeroSkillPointSpent,
}
