/// <summary>
/// Hero skill categories; Saviors and Normal are other names for General at 0.
/// </summary>
public enum HeroSkillCategoryType
{
    General,
    Invader,
    Saviors = General,
    Normal = General
}
