/// <summary>
/// World is 0 and the default HUD state.
/// </summary>
public enum HudState
{
    World,
    City,
    RegionMap,
    RegionView,
    NuclearWorldView
}
