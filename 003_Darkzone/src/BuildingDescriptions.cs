/*
 * Gives the display text for each building type as a short and a long description. Each public
 * string constant is a localization tag, and its Translate attribute holds the English wording for
 * that tag. The constructor fills two dictionaries from structure type to tag, one for short and
 * one for long descriptions. Both public getters pass through one private helper. The helper finds
 * the tag for the requested type and resolves it through LanguageContext, or returns null if the
 * type has no entry, so a new instance can be queried as soon as it is built.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using System.Collections.Generic;
using MeltaTro.Data;

/// <summary>
/// Holds the tag constants and two lookup maps per instance. The maps are filled once in the
/// constructor and only read after that, so repeated calls for the same type always look up the
/// same tag.
/// </summary>
public class BuildingDescriptions
{
    /// <summary>
    /// Short-description tags start here. Each value is a lowercase key ending in
    /// _short_description, and that key is what gets passed to LanguageContext. The attribute text
    /// beside each key is kept as source data and is not returned by any code in this class.
    /// </summary>
    [Translate("The Headquarters unlocks new buildings and tech while also issuing commander tasks.", false)]
    public const string hqShortDescription = "hq_short_description";
    [Translate("The Oil Rig generates Oil for your facility, these resources must be periodically collected.", false)]
    public const string oilrigShortDescription = "oilrig_short_description";
    /// <summary>
    /// This tag is named farm and the English text says Geoponic Farm, but the constructor
    /// registers it under StructureType.HydroponicFarm, so it is looked up by that enum value.
    /// </summary>
    [Translate("The Geoponic Farm generates Food for your facility, these resources must be periodically collected.", false)]
    public const string farmShortDescription = "farm_short_description";
    [Translate("The Alloy Refinery generates Alloy for your facility, these resources must be periodically collected.", false)]
    public const string alloyRefineryShortDescription = "alloyrefinery_short_description";
    [Translate("The Black Market generates Tech for your facility, these resources must be periodically collected.", false)]
    public const string blackMarketShortDescription = "blackmarket_short_description";
    [Translate("The Supply Depot stores your collected resources and protects a portion of these from enemy attacks.", false)]
    public const string supplyDepotShortDescription = "supplydepot_short_description";
    [Translate("The Barracks allows recruitment and training of Light and Heavy Infantry.", false)]
    public const string barracksShortDescription = "barracks_short_description";
    [Translate("The Command Post allows recruitment of a Hero who can grant bonuses to your facility and Units.", false)]
    public const string commandPostShortDescription = "commandpost_short_description";
    [Translate("The Satellite Uplink improves your scanning and scouting as well as unlocking access to Drone tasks.", false)]
    public const string satelliteUplinkShortDescription = "satelliteuplink_short_description";
    [Translate("The Medical Bay can be used to heal injured Infantry or repair Vehicles.", false)]
    public const string medicalBayShortDescription = "medicalbay_short_description";
    [Translate("The Factory allows the production of Ground and Air Vehicles.", false)]
    public const string factoryShortDescription = "factory_short_description";
    [Translate("The Global Network allows trading of resources between Alliance members", false)]
    public const string globalNetworkShortDescription = "globalnetwork_short_description";
    /// <summary>
    /// The containment tag is registered under StructureType.Containment in both maps.
    /// </summary>
    [Translate("The Hostile Containment holds captured enemy heroes.", false)]
    public const string containmentShortDescription = "containment_short_description";
    [Translate("The Research Lab allows the facility to research upgrades from 5 unique research trees.", false)]
    public const string researchLabShortDescription = "researchlab_short_description";
    [Translate("Engineering allows creation of Outposts for Neutronium extraction.", false)]
    public const string engineeringShortDescription = "engineering_short_description";
    [Translate("The Security Station houses unit reinforcements sent from your allies.", false)]
    public const string securityStationsShortDescription = "securitystations_short_description";
    [Translate("The Walls that surround your facility provides both a defensive bonus and increases your defense capacity.", false)]
    public const string wallShortDescription = "wall_short_description";
    [Translate("A powerful defensive turret battery that will protect your facility from incoming attacks.", false)]
    public const string turretShortDescription = "turret_short_description";
    [Translate("The Airstrip allows you to deploy Dropships to send deployments onto the world map.", false)]
    public const string airstripShortDescription = "airstrip_short_description";
    [Translate("The Situation Room will allow alliance members to join forces with you in a rally.", false)]
    public const string situationRoomShortDescription = "situationroom_short_description";
    /// <summary>
    /// The English text calls this building the Bunker, but the tag and its map key use the name
    /// shelter, StructureType.Shelter.
    /// </summary>
    [Translate("The Bunker allows your troops to hide from enemy attacks.", false)]
    public const string shelterShortDescription = "shelter_short_description";
    /// <summary>
    /// The English text calls this building the Shard Reactor, while the tag uses condenser and is
    /// registered under StructureType.ShardCondenser.
    /// </summary>
    [Translate("The Shard Reactor allows you to work with friends in order to gather Shards.", false)]
    public const string condenserShortDescription = "condenser_short_description";
    /// <summary>
    /// This key contains an extra underscore (hero_armory), unlike the other keys such as
    /// commandpost or satelliteuplink. Code that builds keys by hand must use the exact string.
    /// </summary>
    [Translate("The Hero Armory allows you to view item schematics and to craft powerful items for your hero to equip.", false)]
    public const string heroArmoryShortDescription = "hero_armory_short_description";
    /// <summary>
    /// Long-description tags start here. There are 23, one for each of the 23 short tags, but they
    /// are declared in a different order, with airstrip second. Declaration order has no effect,
    /// because the maps are keyed by enum value.
    /// </summary>
    [Translate("The Headquarters unlocks new structures and develop your facility further. You can enhance your Facilities operations by assigning Commander tasks.", false)]
    public const string hqLongDescription = "hq_long_description";
    [Translate("The Airstrip allows you to deploy and upgrade your dropships. They can then be deployed onto the world map to provide additional bonuses to your units.", false)]
    public const string airstripLongDescription = "airstrip_long_description";
    /// <summary>
    /// The long English texts for the oil rig, farm, alloy refinery and black market match their
    /// short texts word for word. Their keys still differ, so each getter looks up a separate
    /// entry.
    /// </summary>
    [Translate("The Oil Rig generates Oil for your facility, these resources must be periodically collected.", false)]
    public const string oilrigLongDescription = "oilrig_long_description";
    [Translate("The Geoponic Farm generates Food for your facility, these resources must be periodically collected.", false)]
    public const string farmLongDescription = "farm_long_description";
    [Translate("The Alloy Refinery generates Alloy for your facility, these resources must be periodically collected.", false)]
    public const string alloyRefineryLongDescription = "alloyrefinery_long_description";
    [Translate("The Black Market generates Tech for your facility, these resources must be periodically collected.", false)]
    public const string blackMarketLongDescription = "blackmarket_long_description";
    [Translate("The Supply Depot increase your facilities overall storage for all resources. Each depot will also protect a portion of stored resources from incoming raid attacks.", false)]
    public const string supplyDepotLongDescription = "supplydepot_long_description";
    [Translate("A Barracks allows training of Light and Heavy Infantry. Having more than one Barracks will increase training capacity and unit defense.", false)]
    public const string barracksLongDescription = "barracks_long_description";
    [Translate("The Command Posts grants access to a hero. Upgrades provides both an experience boost and a protected value, should the hero die.", false)]
    public const string commandPostLongDescription = "commandpost_long_description";
    [Translate("The Satellite Uplink increases your radar level providing more information on incoming deployments. Drone Command is incorporated into the Uplink.", false)]
    public const string satelliteUplinkLongDescription = "satelliteuplink_long_description";
    [Translate("The Medical Bay heals and repairs injured Troops and repairs damaged Vehicles.", false)]
    public const string medicalBayLongDescription = "medicalbay_long_description";
    [Translate("The Factory allows production of ground and air vehicles. Having more than one factory will increase production capacity and Vehicle defense.", false)]
    public const string factoryLongDescription = "factory_long_description";
    [Translate("The Global Network allows trading of resources between Alliance members.", false)]
    public const string globalNetworkLongDescription = "globalnetwork_long_description";
    [Translate("The Hostile Containment holds captured enemy heroes. Higher level upgrades of the containment facility will allow for maximum extraction and increase the potential rewards gained from executing enemy heroes.", false)]
    public const string containmentLongDescription = "containment_long_description";
    [Translate("The Research Lab allows the facility to research upgrades from 5 unique research trees; Offense, Defense, Drone, Operations and Special.", false)]
    public const string researchLabLongDescription = "researchlab_long_description";
    [Translate("Engineering allows creation of harvest Outposts for Neutronium extraction, or Strategic Outposts used to expand your territory.", false)]
    public const string engineeringLongDescription = "engineering_long_description";
    [Translate("The Security Station houses unit reinforcements sent from your allies to assist in facility defense.", false)]
    public const string securityStationsLongDescription = "securitystations_long_description";
    [Translate("Walls provide a significant defensive bonus to your facility. Ammunition, traps and additional defenses can also be constructed on the wall for use when your facility is attacked.", false)]
    public const string wallLongDescription = "wall_long_description";
    [Translate("The Turret Battery will protect your facility from all incoming attacks. Turrets can be destroyed but will be repaired between each attack.", false)]
    public const string turretLongDescription = "turret_long_description";
    [Translate("The Situation Room allows alliance members to create rallies. Other Alliance members can then deploy troops to the Rally, resulting in a much stronger deployment.", false)]
    public const string situationRoomLongDescription = "situationroom_long_description";
    [Translate("The Bunker allows to you hide and protect troops. These troops cannot be seen by scouts and cannot be harmed by attacks.", false)]
    public const string shelterLongDescription = "shelter_long_description";
    [Translate("The Shard Reactor allows you to work with friends in order to gather Shards from this powerful reactor.", false)]
    public const string condenserLongDescription = "condenser_long_description";
    [Translate("The Hero Armory allows you to view item schematics, manage your equipment items or crafting components and to craft powerful items for your hero to equip. As this structure gets stronger so do the items you can create.", false)]
    public const string heroArmoryLongDescription = "hero_armory_long_description";

    /// <summary>
    /// Maps each structure type to its short-description tag. It is written only in the
    /// constructor, and a type missing from it makes GetShortDescription return null.
    /// </summary>
    private Dictionary<StructureType, string> shortDescriptionTagMap = new Dictionary<StructureType, string>();
    /// <summary>
    /// Maps each structure type to its long-description tag. It has the same 23 keys as the short
    /// map, so a type has either both descriptions or neither.
    /// </summary>
    private Dictionary<StructureType, string> longDescriptionTagMap = new Dictionary<StructureType, string>();

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a duplicate key, so each StructureType may appear
    /// only once per block. A repeated line here would make the constructor fail. To add a
    /// building, add both constants and one Add call in each block. If one block is missed, only
    /// that getter returns null for the new type.
    /// </summary>
    public BuildingDescriptions()
    {
        // Registers all 23 short tags. Structure types not listed here, if the enum has any, get
        // null from GetShortDescription.
        shortDescriptionTagMap.Add(StructureType.Headquarters, hqShortDescription);
        shortDescriptionTagMap.Add(StructureType.OilRig, oilrigShortDescription);
        shortDescriptionTagMap.Add(StructureType.HydroponicFarm, farmShortDescription);
        shortDescriptionTagMap.Add(StructureType.AlloyRefinery, alloyRefineryShortDescription);
        shortDescriptionTagMap.Add(StructureType.BlackMarket, blackMarketShortDescription);
        shortDescriptionTagMap.Add(StructureType.SupplyDepot, supplyDepotShortDescription);
        shortDescriptionTagMap.Add(StructureType.Barracks, barracksShortDescription);
        shortDescriptionTagMap.Add(StructureType.CommandPost, commandPostShortDescription);
        shortDescriptionTagMap.Add(StructureType.SatelliteUplink, satelliteUplinkShortDescription);
        shortDescriptionTagMap.Add(StructureType.MedicalBay, medicalBayShortDescription);
        shortDescriptionTagMap.Add(StructureType.Factory, factoryShortDescription);
        shortDescriptionTagMap.Add(StructureType.GlobalNetwork, globalNetworkShortDescription);
        shortDescriptionTagMap.Add(StructureType.Containment, containmentShortDescription);
        shortDescriptionTagMap.Add(StructureType.ResearchLab, researchLabShortDescription);
        shortDescriptionTagMap.Add(StructureType.Engineering, engineeringShortDescription);
        shortDescriptionTagMap.Add(StructureType.SecurityStation, securityStationsShortDescription);
        shortDescriptionTagMap.Add(StructureType.Wall, wallShortDescription);
        shortDescriptionTagMap.Add(StructureType.Turret, turretShortDescription);
        shortDescriptionTagMap.Add(StructureType.Airstrip, airstripShortDescription);
        shortDescriptionTagMap.Add(StructureType.SituationRoom, situationRoomShortDescription);
        shortDescriptionTagMap.Add(StructureType.Shelter, shelterShortDescription);
        shortDescriptionTagMap.Add(StructureType.ShardCondenser, condenserShortDescription);
        shortDescriptionTagMap.Add(StructureType.HeroArmory, heroArmoryShortDescription);

        // The long block follows the short block's order rather than the order of the constants.
        // Insertion order does not affect lookups.
        longDescriptionTagMap.Add(StructureType.Headquarters, hqLongDescription);
        longDescriptionTagMap.Add(StructureType.OilRig, oilrigLongDescription);
        longDescriptionTagMap.Add(StructureType.HydroponicFarm, farmLongDescription);
        longDescriptionTagMap.Add(StructureType.AlloyRefinery, alloyRefineryLongDescription);
        longDescriptionTagMap.Add(StructureType.BlackMarket, blackMarketLongDescription);
        longDescriptionTagMap.Add(StructureType.SupplyDepot, supplyDepotLongDescription);
        longDescriptionTagMap.Add(StructureType.Barracks, barracksLongDescription);
        longDescriptionTagMap.Add(StructureType.CommandPost, commandPostLongDescription);
        longDescriptionTagMap.Add(StructureType.SatelliteUplink, satelliteUplinkLongDescription);
        longDescriptionTagMap.Add(StructureType.MedicalBay, medicalBayLongDescription);
        longDescriptionTagMap.Add(StructureType.Factory, factoryLongDescription);
        longDescriptionTagMap.Add(StructureType.GlobalNetwork, globalNetworkLongDescription);
        longDescriptionTagMap.Add(StructureType.Containment, containmentLongDescription);
        longDescriptionTagMap.Add(StructureType.ResearchLab, researchLabLongDescription);
        longDescriptionTagMap.Add(StructureType.Engineering, engineeringLongDescription);
        longDescriptionTagMap.Add(StructureType.SecurityStation, securityStationsLongDescription);
        longDescriptionTagMap.Add(StructureType.Wall, wallLongDescription);
        longDescriptionTagMap.Add(StructureType.Turret, turretLongDescription);
        longDescriptionTagMap.Add(StructureType.Airstrip, airstripLongDescription);
        longDescriptionTagMap.Add(StructureType.SituationRoom, situationRoomLongDescription);
        longDescriptionTagMap.Add(StructureType.Shelter, shelterLongDescription);
        longDescriptionTagMap.Add(StructureType.ShardCondenser, condenserLongDescription);
        longDescriptionTagMap.Add(StructureType.HeroArmory, heroArmoryLongDescription);
    }

    /// <summary>
    /// Returns the resolved short text for the given type, or null if that type has no short tag.
    /// </summary>
    public string GetShortDescription(StructureType structureType)
    {
        return GetTagFromMap(structureType, shortDescriptionTagMap);
    }

    /// <summary>
    /// Returns the resolved long text for the given type, or null if that type has no long tag.
    /// </summary>
    public string GetLongDescription(StructureType structureType)
    {
        return GetTagFromMap(structureType, longDescriptionTagMap);
    }

    /// <summary>
    /// Shared lookup for both getters. The caller chooses which map to search, so both descriptions
    /// follow the same missing-key rule.
    /// </summary>
    private string GetTagFromMap(StructureType structureType, Dictionary<StructureType, string> dictionary)
    {
        // TryGetValue writes null into tag when the key is missing, and its bool result is
        // ignored. The null check below is therefore the only miss test. For example, an
        // unregistered type leaves tag null, and the method returns null without calling
        // LanguageContext.
        string tag = null;
        dictionary.TryGetValue(structureType, out tag);

        // Every value stored by the constructor is a non-null constant, so this branch is taken
        // exactly when the type was registered.
        if (tag != null)
        {
            // The tag is resolved through LanguageContext.GetScriptLanguageEntry, with null passed
            // as the second argument. This method passes on whatever that call returns without
            // checking it.
            return LanguageContext.GetScriptLanguageEntry(tag, null);
        }

        // Callers must handle null, because this is what they get for any structure type the
        // constructor did not register.
        return null;
    }
}
