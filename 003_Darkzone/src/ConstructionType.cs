/// <summary>
/// Construction kinds; None is last at 9, so a default value means Headquarters.
/// </summary>
public enum ConstructionType
{
    Headquarters,
    Interior,
    Exterior,
    Barracks,
    Walls,
    Airstrip,
    Turret,
    Network,
    HeroArmory,
    None,
}
