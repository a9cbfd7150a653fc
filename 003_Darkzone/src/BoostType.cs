/// <summary>
/// Kinds an IBoost reports from GetBoostType: research, structure, production queue and mission.
/// </summary>
public enum BoostType
{
    Research,
    Structure,
    ProductionQueue,
    Mission
}
