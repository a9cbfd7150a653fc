/*
 * Maps challenge kinds and reward tiers to localized display text. Each public string constant is
 * a lookup tag paired, through its Translate attribute, with English text. The constructor fills
 * two dictionaries that map enum values to those tags, and the public getters look up a tag and
 * pass it to LanguageContext.GetScriptLanguageEntry. Callers normally go through the lazily
 * created Instance, so both maps are built once, on first access. A missing key yields null rather
 * than an exception, while a duplicate key in the constructor would throw.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;

/// <summary>
/// Holds the tag constants, the two lookup maps and the shared instance; the maps are written only
/// in the constructor.
/// </summary>
public class ChallengeDescriptions {


    /// <summary>
    /// Tags for challenges scored by a single player's own actions. The constant's value, not its
    /// name, is what the maps store and what reaches the localization lookup.
    /// </summary>
    [Translate("Earn challenge points by gaining resources! Resources gained from using items, collecting from resource structures or gathering from sectors will contribute to your score.", false)]
    public const string gainCurrencyEvent = "gain_currency_event";

    [Translate("Earn challenge points by gaining power! Power can be gained from constructing buildings, researching technology, completing objectives, training units, building defenses, building outposts, upgrading dropships and leveling up your hero.", false)]
    public const string gainPowerEvent = "gain_power_event";

    [Translate("Earn challenge points by gaining Hero XP from any source!", false)]
    public const string gainHeroXPEvent = "gain_heroxp_event";

    [Translate("Earn challenge points by raiding enemy players resources! Resources obtained from enemy facilities will contribute to your score.", false)]
    public const string raidCurrencyEvent = "raid_currency_event";

    [Translate("Earn challenge points by damaging enemy facilities! Initiating destroy attacks on enemy Outposts or Facilities and dealing damage to their Health bar will contribute to your score.", false)]
    public const string damageFacilityEvent = "damage_facilities_event";

    [Translate("Earn challenge points by gaining power from newly produced units! Training Units in the Barracks, Producing Units in Factory or Building Defenses will contribute to your score, higher tier units provide more points due to their higher power.", false)]
    public const string trainUnitsEvent = "train_units_event";

    [Translate("Earn challenge points by attacking Alien Locations! Every Alien unit defeated will provide challenge points, with higher tier units being worth more challenge points.", false)]
    public const string defeatAliensEvent = "defeat_aliens_event";

    [Translate("Earn challenge points by spending chips in the Gambling Den! Your free spin will give you points towards this challenge as well.", false)]
    public const string gamblingDenEvent = "gambling_den_event";

    [Translate("Earn challenge points by destroying Enemy Outposts! Each Outpost belonging to an enemy player you destroy (reduce to zero health) will contribute to your score.", false)]
    public const string outpostEliminationEvent = "outpost_elimination_event";

    [Translate("Earn challenge points by defeating enemy units! Every unit defeated will provide challenge points, with higher tier units being worth more challenge points due to their higher power.", false)]
    public const string defeatTroopsEvent = "defeat_troops_event";

    /// <summary>
    /// Field names and tag values do not follow one pattern: researchEvent holds
    /// "gain_research_event" and damageFacilityEvent holds "damage_facilities_event", so search by
    /// value when tracing a tag.
    /// </summary>
    [Translate("Earn challenge points by completing research projects! Every completed research will add challenge points equivalent to the power granted for completing the research project.", false)]
    public const string researchEvent = "gain_research_event";

    [Translate("Earn challenge points by completing daily and alliance missions! Every completed mission will add challenge points equivalent to the time of the missions.", false)]
    public const string missionsEvent = "complete_mission_event";

    [Translate("Earn challenge points by defeating Invaders! Every killing blow will add challenge points and higher level Invaders will be more rewarding!", false)]
    public const string defeatInvadersEvent = "defeat_invaders_event";

    [Translate("Earn challenge points by completing many different actions! Note actions have varying contributions towards the challenge points.", false)]
    public const string megaEvent = "complete_mega_event";

    [Translate("Earn challenge points by executing captured enemy heroes. Executing a hero grants points based on the executed heroes level.", false)]
    public const string executeHeroEvent = "execute_heroes_event";


    /// <summary>
    /// Alliance counterparts have their own tags and text even where the wording matches the
    /// single-player version, so in descriptionMap no alliance challenge type points at a personal
    /// tag.
    /// </summary>
    [Translate("Earn challenge points with your Alliance by defeating enemy units! Every unit defeated will provide challenge points, with higher tier units being worth more challenge points due to their higher power.", false)]
    public const string allianceDefeatTroopsEvent = "alliance_defeat_troops_event";

    [Translate("Earn challenge points with your Alliance by gaining power! Power can be gained from constructing buildings, researching technology, completing objectives, training units, building defenses, building outposts, upgrading dropships and leveling up your hero.", false)]
    public const string allianceGainPowerEvent = "alliance_gain_power_event";

    [Translate("Earn challenge points with your Alliance by gaining resources! Resources gained from using items, collecting from resource structures or gathering from sectors will contribute to your score.", false)]
    public const string allianceGainCurrencyEvent = "alliance_gain_currency_event";

    [Translate("Earn challenge points with your Alliance by spending chips in the Gambling Den! Your free spin will give you points towards this challenge as well.", false)]
    public const string allianceGamblingDenEvent = "alliance_gambling_den_event";

    [Translate("Earn challenge points with your Alliance by gaining Hero XP from any source!", false)]
    public const string allianceGainHeroXPEvent = "alliance_gain_heroxp_event";

    [Translate("Earn challenge points with your Alliance by gaining Neutronium! Neutronium gained from using items, collecting from Outposts or gathering from Neutronium sectors will contribute to your score.", false)]
    public const string allianceGainNeutroniumEvent = "alliance_gain_neutronium_event";

    [Translate("Earn challenge points with your Alliance by attacking Alien Locations! Every Alien unit defeated will provide challenge points, with higher tier Alien Secto being worth more challenge points.", false)]
    public const string allianceDefeatAliensEvent = "alliance_defeat_aliens_event";

    [Translate("Earn challenge points with your Alliance by defeating Invaders! Every killing blow will add challenge points and higher level Invaders will be more rewarding!", false)]
    public const string allianceDefeatInvadersEvent = "alliance_defeat_invaders_event";

    [Translate("Earn challenge points with your Alliance by destroying Enemy Outposts! Each Outpost belonging to an enemy player you destroy (reduce to zero health) will contribute to your score.", false)]
    public const string allianceOutpostEliminationEvent = "alliance_outpost_elimination_event";


    /// <summary>
    /// Ten tiers: the first five name a reward and the last five the matching rank-achieved
    /// message, in the same order, so each base tier and its achieved form are five positions apart
    /// (Bronze is 1, BronzeAchieved is 6).
    /// </summary>
    public enum RewardTiers {
        Recruit,
        Bronze,
        Silver,
        Gold,
        Platinum,
        RecruitAchieved,
        BronzeAchieved,
        SilverAchieved,
        GoldAchieved,
        PlatinumAchieved
    }

    /// <summary>
    /// Reward captions, one per base tier; the constructor pairs each with the RewardTiers value of
    /// the same name.
    /// </summary>
    [Translate("Recruit Reward", false)]
    public const string recruitText = "recruit_text";

    [Translate("Bronze Reward", false)]
    public const string bronzeText = "bronze_text";

    [Translate("Silver Reward", false)]
    public const string silverText = "silver_text";

    [Translate("Gold Reward", false)]
    public const string goldText = "gold_text";

    [Translate("Platinum Reward", false)]
    public const string platinumText = "platinum_text";

    /// <summary>
    /// Rank-achieved captions, matched in the constructor to the Achieved tiers.
    /// </summary>
    [Translate("Recruit Rank Achieved!", false)]
    public const string recruitAchievedText = "recruit_achieved_text";

    [Translate("Bronze Rank Achieved!", false)]
    public const string bronzeAchievedText = "bronze_achieved_text";

    [Translate("Silver Rank Achieved!", false)]
    public const string silverAchievedText = "silver_achieved_text";

    [Translate("Gold Rank Achieved!", false)]
    public const string goldAchievedText = "gold_achieved_text";

    [Translate("Platinum Rank Achieved!", false)]
    public const string platinumAchievedText = "platinum_achieved_text";

    /// <summary>
    /// Keyed by ChallengeType. Each value is one of the tag constants above and never null, so a
    /// null from TryGetValue means the key is absent. Several keys share one value.
    /// </summary>
    Dictionary<ChallengeType, string> descriptionMap = new Dictionary<ChallengeType, string>();
    /// <summary>
    /// Has an entry for all ten RewardTiers values, so a lookup misses only for an integer cast to
    /// RewardTiers outside 0 to 9.
    /// </summary>
    Dictionary<RewardTiers, string> rewardMap = new Dictionary<RewardTiers, string>();
    /// <summary>
    /// Backing field for Instance; stays null until Instance is first read.
    /// </summary>
    static ChallengeDescriptions instance;



    public static ChallengeDescriptions Instance {

        get {
            // Lazy creation: the maps are built on the first read of Instance rather than when the
            // type loads.
            if (instance == null) {
                instance = new ChallengeDescriptions();
            }
            return instance;
        }
    }

    /// <summary>
    /// Public, so code can create extra instances, each building its own pair of maps.
    /// Dictionary.Add throws ArgumentException if the same key is added twice, so each
    /// ChallengeType or tier may appear only once below, although a tag may repeat.
    /// </summary>
    public ChallengeDescriptions() {
        descriptionMap.Add(ChallengeType.GainCurrency, gainCurrencyEvent);
        descriptionMap.Add(ChallengeType.GainPower, gainPowerEvent);
        descriptionMap.Add(ChallengeType.GainHeroXP, gainHeroXPEvent);
        descriptionMap.Add(ChallengeType.RaidCurrency, raidCurrencyEvent);
        descriptionMap.Add(ChallengeType.DamageCitiesOrOutposts, damageFacilityEvent);
        descriptionMap.Add(ChallengeType.GainUnitPower, trainUnitsEvent);
        descriptionMap.Add(ChallengeType.DefeatAliens, defeatAliensEvent);
        descriptionMap.Add(ChallengeType.CasinoSpinsEvent, gamblingDenEvent);
        descriptionMap.Add(ChallengeType.DestroyOutpostEvent, outpostEliminationEvent);
        descriptionMap.Add(ChallengeType.DefeatEnemyTroops, defeatTroopsEvent);
        descriptionMap.Add(ChallengeType.GainResearchPower, researchEvent);
        descriptionMap.Add(ChallengeType.MissionEvent, missionsEvent);
        descriptionMap.Add(ChallengeType.DefeatInvaders, defeatInvadersEvent);
        descriptionMap.Add(ChallengeType.MegaEvent, megaEvent);
        descriptionMap.Add(ChallengeType.ExecuteHeroes, executeHeroEvent);
        descriptionMap.Add(ChallengeType.AllianceDefeatEnemyTroops, allianceDefeatTroopsEvent);
        descriptionMap.Add(ChallengeType.AllianceGainPower, allianceGainPowerEvent);
        descriptionMap.Add(ChallengeType.AllianceGainResources, allianceGainCurrencyEvent);
        descriptionMap.Add(ChallengeType.AllianceCasinoSpinsEvent, allianceGamblingDenEvent);
        descriptionMap.Add(ChallengeType.AllianceGainHeroXP, allianceGainHeroXPEvent);
        descriptionMap.Add(ChallengeType.AllianceGainNeutroniumEvent, allianceGainNeutroniumEvent);
        descriptionMap.Add(ChallengeType.AllianceDefeatAliens, allianceDefeatAliensEvent);
        descriptionMap.Add(ChallengeType.AllianceDefeatInvaders, allianceDefeatInvadersEvent);
        descriptionMap.Add(ChallengeType.AllianceDefeatOutposts, allianceOutpostEliminationEvent);
        // The Sustained variants add no tags of their own; each reuses the description of its
        // ordinary counterpart. For example, SustainedGainHeroXP resolves to "gain_heroxp_event",
        // the same text GainHeroXP shows. SustainedGainResources maps to the currency tag.
        descriptionMap.Add(ChallengeType.SustainedGainUnitPower, trainUnitsEvent);
        descriptionMap.Add(ChallengeType.SustainedRaidCurrency, raidCurrencyEvent);
        descriptionMap.Add(ChallengeType.SustainedGainHeroXP, gainHeroXPEvent);
        descriptionMap.Add(ChallengeType.SustainedGainResources, gainCurrencyEvent);
        descriptionMap.Add(ChallengeType.SustainedDefeatTroops, defeatTroopsEvent);
        descriptionMap.Add(ChallengeType.SustainedDefeatInvaders, defeatInvadersEvent);
        // The alliance sustained variant likewise reuses the alliance alien-defeat tag. Any
        // ChallengeType value not added here makes GetChallengeType return null.
        descriptionMap.Add(ChallengeType.AllianceSustainedDefeatAliens, allianceDefeatAliensEvent);

        // Each RewardTiers value maps to the constant of the matching name.
        rewardMap.Add(RewardTiers.Recruit, recruitText);
        rewardMap.Add(RewardTiers.Bronze, bronzeText);
        rewardMap.Add(RewardTiers.Silver, silverText);
        rewardMap.Add(RewardTiers.Gold, goldText);
        rewardMap.Add(RewardTiers.Platinum, platinumText);
        rewardMap.Add(RewardTiers.RecruitAchieved, recruitAchievedText);
        rewardMap.Add(RewardTiers.BronzeAchieved, bronzeAchievedText);
        rewardMap.Add(RewardTiers.SilverAchieved, silverAchievedText);
        rewardMap.Add(RewardTiers.GoldAchieved, goldAchievedText);
        rewardMap.Add(RewardTiers.PlatinumAchieved, platinumAchievedText);
    }

    /// <summary>
    /// Despite the name, returns the localized description text for the challenge, not a type.
    /// Returns null when the challenge has no entry in descriptionMap.
    /// </summary>
    public string GetChallengeType(ChallengeType challengeType) {
        return GetTagFromChallengeMap(challengeType, descriptionMap);
    }

    /// <summary>
    /// Takes the dictionary as a parameter, but in this class it is only called with
    /// descriptionMap. The lookup has two steps: find the tag, then resolve it through
    /// LanguageContext. An unknown key skips the second step.
    /// </summary>
    string GetTagFromChallengeMap(ChallengeType challengeType, Dictionary<ChallengeType, string> dictionary) {

        string tag = null;
        // TryGetValue sets tag to null on a miss. Its bool result is not needed, because no stored
        // value is null.
        dictionary.TryGetValue(challengeType, out tag);
        if (tag != null) {
            // The second argument is passed as null, and whatever GetScriptLanguageEntry returns
            // for the tag is returned unchanged.
            return LanguageContext.GetScriptLanguageEntry(tag, null);
        }
        return null;
    }

    /// <summary>
    /// Returns the localized caption for a reward tier. For example, RewardTiers.Gold gives the
    /// text for "gold_text" and RewardTiers.GoldAchieved the text for "gold_achieved_text".
    /// </summary>
    public string GetRewardType(RewardTiers rewardTier) {
        return GetTagFromRewardMap(rewardTier, rewardMap);
    }

    /// <summary>
    /// Same two-step lookup as GetTagFromChallengeMap, over the reward map. It returns null without
    /// calling LanguageContext only for an undefined tier value.
    /// </summary>
    string GetTagFromRewardMap(RewardTiers rewardTier, Dictionary<RewardTiers, string> dictionary) {

        string tag = null;
        dictionary.TryGetValue(rewardTier, out tag);
        if (tag != null) {
            return LanguageContext.GetScriptLanguageEntry(tag, null);
        }
        return null;
    }
}
