/// <summary>
/// HUD states are valued 0 to 6. Every alias names World at 0 except Normal, which is City.
/// </summary>
public enum HudState
{
    World,
    City,
    RegionMap,
    RegionView,
    NuclearWorldView,
    closed,
    ConstructionState,
    Normal = City,
    TopView = World,
    WorldView = World,
    Main = World,
    AboveGround = World,
    WORLD_MAP = World,
    Map = World
}
