/*
 * Builds a MoldManager that reads JSON and registers a fresh creator object for each type in a
 * long, fixed list. Init creates the manager, sets a MoldReaderJson reader and then hands the
 * manager to AddMoldCreators. AddMoldCreators adds 111 creators one call at a time, in the listed
 * order. Because AddMoldCreators is public, a manager created elsewhere can receive the same
 * creators without Init setting its reader.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Parser;

public static class MoldManagerInit
{
    public static MoldManager Init()
    {
        // Init makes a new manager on every call and keeps no reference to it, so each caller owns
        // the returned instance and no reader or creator is shared between calls.
        MoldManager moldManager = new MoldManager();
        // The reader is set before any creator is added, so the returned manager has both in
        // place; this class sets no other reader type.
        moldManager.SetMoldReader(new MoldReaderJson());
        AddMoldCreators(moldManager);
        return moldManager;
    }


    /// <summary>
    /// Adds creators to the given manager in the listed order without checking what it already
    /// holds, so calling this twice on one manager adds a second new instance of every creator.
    /// Each call constructs its own instances, so no two managers set up here share a creator
    /// object.
    /// </summary>
    public static void AddMoldCreators(MoldManager moldManager)
    {
        
        // Player-side creators: player, blocked player, city, currency, device and session.
        moldManager.AddMoldCreator(new PlayerMoldCreator());
        moldManager.AddMoldCreator(new BlockedPlayerMoldCreator());
        moldManager.AddMoldCreator(new CityMoldCreator());
        moldManager.AddMoldCreator(new CurrencyMoldCreator());
        moldManager.AddMoldCreator(new DeviceMoldCreator());
        moldManager.AddMoldCreator(new SessionMoldCreator());
        // Item, item category and item level creators, followed by VIP level.
        moldManager.AddMoldCreator(new ItemMoldCreator());
        moldManager.AddMoldCreator(new ItemCategoryMoldCreator());
        moldManager.AddMoldCreator(new ItemLevelMoldCreator());
        moldManager.AddMoldCreator(new VipLevelMoldCreator());
        // Realm, relocate-realm, grid node and location creators.
        moldManager.AddMoldCreator(new RealmMoldCreator());
        moldManager.AddMoldCreator(new RelocateRealmMoldCreator());
        moldManager.AddMoldCreator(new GridNodeMoldCreator());
        moldManager.AddMoldCreator(new LocationMoldCreator());
        // Hero creators for the hero, its levels, skills, skill levels and skill categories.
        moldManager.AddMoldCreator(new HeroMoldCreator());
        moldManager.AddMoldCreator(new HeroLevelMoldCreator());
        moldManager.AddMoldCreator(new HeroSkillMoldCreator());
        moldManager.AddMoldCreator(new HeroSkillLevelMoldCreator());
        moldManager.AddMoldCreator(new HeroSkillCategoryMoldCreator());
        // Research and structure creators, each with its category or level and allowance
        // companions.
        moldManager.AddMoldCreator(new ResearchMoldCreator());
        moldManager.AddMoldCreator(new ResearchCategoryMoldCreator());
        moldManager.AddMoldCreator(new ResearchLevelMoldCreator());
        moldManager.AddMoldCreator(new StructureMoldCreator());
        moldManager.AddMoldCreator(new StructureLevelMoldCreator());
        moldManager.AddMoldCreator(new StructureAllowanceMoldCreator());
        // Mission and objective creators, then the buff, reward, stat, slot, cost, counter,
        // requirement and data creators.
        moldManager.AddMoldCreator(new MissionMoldCreator());
        moldManager.AddMoldCreator(new MissionCategoryMoldCreator());
        moldManager.AddMoldCreator(new MissionRarityMoldCreator());
        moldManager.AddMoldCreator(new ObjectiveMoldCreator());
        moldManager.AddMoldCreator(new BuffMoldCreator());
        moldManager.AddMoldCreator(new RewardMoldCreator());
        moldManager.AddMoldCreator(new StatMoldCreator());
        moldManager.AddMoldCreator(new SlotMoldCreator());
        moldManager.AddMoldCreator(new CostMoldCreator());
        moldManager.AddMoldCreator(new CounterMoldCreator());
        moldManager.AddMoldCreator(new RequirementMoldCreator());
        moldManager.AddMoldCreator(new DataMoldCreator());
        // Chat, message, channel, conversation and translation creators.
        moldManager.AddMoldCreator(new ChatMoldCreator());
        moldManager.AddMoldCreator(new MessageMoldCreator());
        moldManager.AddMoldCreator(new ChannelMoldCreator());
        moldManager.AddMoldCreator(new ConversationMoldCreator());
        moldManager.AddMoldCreator(new TranslationMoldCreator());
        // Unit, unit type, stationed units and march creators.
        moldManager.AddMoldCreator(new UnitMoldCreator());
        moldManager.AddMoldCreator(new UnitTypeMoldCreator());
        moldManager.AddMoldCreator(new StationedUnitsMoldCreator());
        moldManager.AddMoldCreator(new MarchMoldCreator());
        // Alliance creators for the alliance, permission, invite, rank and cache level, followed
        // by cache.
        moldManager.AddMoldCreator(new AllianceMoldCreator());
        moldManager.AddMoldCreator(new AlliancePermissionMoldCreator());
        moldManager.AddMoldCreator(new AllianceInviteMoldCreator());
        moldManager.AddMoldCreator(new AllianceRankMoldCreator());
        moldManager.AddMoldCreator(new AllianceCacheLevelMoldCreator());
        moldManager.AddMoldCreator(new CacheMoldCreator());
        // A mixed run of creators: objective category and level, random reward, item costs,
        // production queue, target unit type, territory, carrier, carrier level, purchase and
        // resource reward.
        moldManager.AddMoldCreator(new ObjectiveCategoryMoldCreator());
        moldManager.AddMoldCreator(new ObjectiveLevelMoldCreator());
        moldManager.AddMoldCreator(new RandomRewardMoldCreator());
        moldManager.AddMoldCreator(new ItemCostsMoldCreator());
        moldManager.AddMoldCreator(new ProductionQueueMoldCreator());
        moldManager.AddMoldCreator(new TargetUnitTypeMoldCreator());
        moldManager.AddMoldCreator(new TerritoryMoldCreator());
        moldManager.AddMoldCreator(new CarrierMoldCreator());
        moldManager.AddMoldCreator(new CarrierLevelMoldCreator());
        moldManager.AddMoldCreator(new PurchaseMoldCreator());
        moldManager.AddMoldCreator(new ResourceRewardMoldCreator());
        // Alliance help and help request creators, then tutorial and tutorial step.
        moldManager.AddMoldCreator(new AllianceHelpMoldCreator());
        moldManager.AddMoldCreator(new AllianceHelpRequestMoldCreator());
        moldManager.AddMoldCreator(new TutorialMoldCreator());
        moldManager.AddMoldCreator(new TutorialStepMoldCreator());      
        // Drone, drone mission and drone mission category creators.
        moldManager.AddMoldCreator(new DroneMoldCreator());
        moldManager.AddMoldCreator(new DroneMissionMoldCreator());
        moldManager.AddMoldCreator(new DroneMissionCategoryMoldCreator());
        // Challenge creators for the challenge, bracket, contribution, position bonus, position
        // and tier.
        moldManager.AddMoldCreator(new ChallengeMoldCreator());
        moldManager.AddMoldCreator(new ChallengeBracketMoldCreator());
        moldManager.AddMoldCreator(new ChallengeContribMoldCreator());
        moldManager.AddMoldCreator(new ChallengePositionBonusMoldCreator());
        moldManager.AddMoldCreator(new ChallengePositionMoldCreator());
        moldManager.AddMoldCreator(new ChallengeTierMoldCreator());
        // Purchase level, sale, captured heroes and player challenges, then the three news
        // creators.
        moldManager.AddMoldCreator(new PurchaseLevelMoldCreator());
        moldManager.AddMoldCreator(new SaleMoldCreator());
        moldManager.AddMoldCreator(new CapturedHeroesMoldCreator());
        moldManager.AddMoldCreator(new PlayerChallengesMoldCreator());
        moldManager.AddMoldCreator(new NewsMoldCreator());
        moldManager.AddMoldCreator(new NewsContentMoldCreator());
        moldManager.AddMoldCreator(new NewsContentBulletMoldCreator());
        // Toplist position, reward bracket, alliance control, nap alliance, order, unit group,
        // rallied units, title, tile, friend, attribute, combat type and race creators.
        moldManager.AddMoldCreator(new ToplistPositionMoldCreator());
        moldManager.AddMoldCreator(new RewardBracketMoldCreator());
        moldManager.AddMoldCreator(new AllianceControlMoldCreator());
        moldManager.AddMoldCreator(new NapAllianceMoldCreator());
        moldManager.AddMoldCreator(new OrderMoldCreator());
        moldManager.AddMoldCreator(new UnitGroupMoldCreator());
        moldManager.AddMoldCreator(new RalliedUnitsMoldCreator());
        moldManager.AddMoldCreator(new TitleMoldCreator());
        moldManager.AddMoldCreator(new TileMoldCreator());
        moldManager.AddMoldCreator(new FriendMoldCreator());
        moldManager.AddMoldCreator(new AttributeMoldCreator());
        moldManager.AddMoldCreator(new CombatTypeMoldCreator());
        moldManager.AddMoldCreator(new RaceMoldCreator());
        // Purchasable reward, active period, overwrite, target location and target sale creators,
        // then challenge list, zone, zone triangle and trial.
        moldManager.AddMoldCreator(new PurchasableRewardMoldCreator());
        moldManager.AddMoldCreator(new ActivePeriodMoldCreator());
        moldManager.AddMoldCreator(new OverwriteMoldCreator());
        moldManager.AddMoldCreator(new TargetLocationMoldCreator());
        moldManager.AddMoldCreator(new TargetSaleMoldCreator());
        moldManager.AddMoldCreator(new ChallengeListMoldCreator());
        moldManager.AddMoldCreator(new ZoneMoldCreator());
        moldManager.AddMoldCreator(new ZoneTriangleMoldCreator());
        moldManager.AddMoldCreator(new TrialMoldCreator());
        // News reward, item set and reward code creators close the list; a new type is registered
        // by adding another AddMoldCreator call to this method.
        moldManager.AddMoldCreator(new ClaimedNewsRewardMoldCreator());
        moldManager.AddMoldCreator(new NewsRewardMoldCreator());
        moldManager.AddMoldCreator(new ItemSetMoldCreator());
        moldManager.AddMoldCreator(new ItemSetBonusMoldCreator());
        moldManager.AddMoldCreator(new RewardCodeMoldCreator());
        moldManager.AddMoldCreator(new RewardCodeClaimedMoldCreator());
    }
}
