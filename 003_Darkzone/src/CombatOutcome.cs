/// <summary>
/// Combat outcomes by annihilation or by power, with Error and None last at 6 and 7.
/// </summary>
public enum CombatOutcome
{
    DrawAnnihilation,
    VictoryAnnihilation,
    DefeatAnnihilation,
    DrawPower,
    VictoryPower,
    DefeatPower,
    Error,
    None
}
