/// <summary>
/// Eight currency kinds, from Shards at 0 through Alliance at 7.
/// </summary>
public enum CurrencyType {
    Shards,
    CasinoChips,
    Tech,
    Food,
    Oil,
    Alloy,
    Neutronium,
    Alliance
}
