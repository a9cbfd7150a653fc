/// <summary>
/// Challenge kinds are numbered straight through all three groups: regular 0 to 14, alliance 15 to
/// 23 and sustained 24 to 30. The group comments set no values, so adding a member to an earlier
/// group shifts every later value. AllianceSustainedDefeatAliens sits in the sustained group at 30.
/// </summary>
public enum ChallengeType
{
    // Regular type
    GainCurrency,
    GainPower,
    GainHeroXP,
    RaidCurrency,    
    DamageCitiesOrOutposts,
    GainUnitPower,
    DefeatAliens,    
    CasinoSpinsEvent,    
    DestroyOutpostEvent,    
    DefeatEnemyTroops,    
    GainResearchPower,
    MissionEvent,
    DefeatInvaders,
    MegaEvent,
    ExecuteHeroes,

    // Alliance type
    AllianceDefeatEnemyTroops,
    AllianceGainPower,
    AllianceGainResources,
    AllianceCasinoSpinsEvent,
    AllianceGainHeroXP,
    AllianceGainNeutroniumEvent,
    AllianceDefeatAliens,
    AllianceDefeatInvaders,
    AllianceDefeatOutposts,

    // SUSTAINED EVENTS
    SustainedGainUnitPower,
    SustainedRaidCurrency,
    SustainedGainHeroXP,
    SustainedGainResources,
    SustainedDefeatTroops,
    SustainedDefeatInvaders,
    AllianceSustainedDefeatAliens,

}
