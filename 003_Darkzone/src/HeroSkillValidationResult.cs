/// <summary>
/// Skill validation results; Success and Valid are both 0, and the failure results follow.
/// </summary>
public enum HeroSkillValidationResult
{
    Success,
    UpgradeLevelReached,
    RequirementsNotMet,
    NotEnoughSkillPoints,
    Error,
    Valid = Success
}
