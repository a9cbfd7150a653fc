/// <summary>
/// Challenge point sources run from 0 (GainCurrencies) to 18 (ExecuteHero). Mega is pinned at 99,
/// so any member added after it would continue at 100.
/// </summary>
public enum ChallengePoint
{
    GainCurrencies,
    GainCurrency3,
    GainCurrency4,
    GainCurrency5,
    GainCurrency6,
    GainCurrency7,
    GainPower,
    GainPowerResearch,
    GainPowerUnits,
    SpinCurrency,
    HeroXp,
    KillLocationUnits,
    StealCurrencies,
    DamageCities,
    DestroyCities,
    KillPlayerUnits,
    CollectMissions,
    HuntLocation,
    ExecuteHero,
    Mega = 99,
}
