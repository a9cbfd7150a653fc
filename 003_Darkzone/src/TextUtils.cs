/*
 * Gathers the client's shared presentation data in one static class. It holds a palette of Unity
 * Color values, several of them paired with a hex string of the same RGB for rich-text tags. It
 * also holds a long table of localization keys: each string's value is the key, and its Translate
 * attribute holds the English wording. The helper methods at the end turn this data into display
 * text. They look keys up through LanguageContext.GetScriptLanguageEntry, wrap text in <color=...>
 * tags, map language codes to localized names and shorten large numbers with a localized k/m/b/t
 * suffix. Nothing changes after static initialization, and the arrays near the end depend on
 * fields declared above them being initialized first.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientFramework;

/// <summary>
/// Static class, so every member is reached through the type name. Its static readonly fields are
/// set in the order they appear here the first time the class is used, while const fields need no
/// initialization at all.
/// </summary>
public static class TextUtils
{
    #region Colors
    #region Global
    /// <summary>
    /// The three-argument Color constructor leaves alpha at 1. Where a Color has a Hex partner,
    /// both describe the same RGB, one for components that take a Color and one for
    /// &lt;color=#...&gt; rich-text tags. The two are independent fields, so changing one does not
    /// change the other.
    /// </summary>
    public static readonly Color mainColor = new Color(1, 1f, 1);
    public static readonly string mainHex = "#FFFFFF";

    /// <summary>
    /// 0xC3CEE6 traced: 0xC3 = 195, and 195/255 ≈ 0.765; 0xCE = 206 gives ≈ 0.807; 0xE6 = 230 gives
    /// ≈ 0.902. basicColor near the end is built from the same hex value, and ColorRarityText
    /// writes it as a tag.
    /// </summary>
    public static readonly Color secondary1Color = new Color(0.765f, 0.807f, 0.902f);
    public static readonly string secondaryHex = "#C3CEE6";

    /// <summary>
    /// Same RGB as orangeColor, and secondary2Hex is the same string as orangeHex. They are
    /// separate fields, so an edit to one palette entry has to be repeated in the other to keep
    /// them matching.
    /// </summary>
    public static readonly Color secondary2Color = new Color(1, 0.675f, 0.294f);
    public static readonly string secondary2Hex = "#FFAC4B";
    /// <summary>
    /// Differs from secondary2Color only in alpha, which is 0. Interpolating between the two with
    /// Color.Lerp therefore changes opacity alone while the hue stays fixed.
    /// </summary>
    public static readonly Color secondary2ClearColor = new Color(1, 0.675f, 0.294f, 0.0f);

    /// <summary>
    /// No hex partner is defined for this colour. It is close to, but not equal to, redOrangeColor
    /// below.
    /// </summary>
    public static readonly Color problemColor = new Color(0.940f, 0.306f, 0.114f);

    /// <summary>
    /// 0x9AD5FE gives 154/255 ≈ 0.604, 213/255 ≈ 0.835 and 254/255 ≈ 0.996, matching
    /// highlightedHex.
    /// </summary>
    public static readonly Color highlightedColor = new Color(0.604f, 0.835f, 0.996f);
    /// <summary>
    /// Fully transparent copy of highlightedColor, the same pairing as secondary2ClearColor.
    /// </summary>
    public static readonly Color highlightedClearColor = new Color(0.604f, 0.835f, 0.996f, 0.0f);
    public static readonly string highlightedHex = "#9AD5FE";

    #endregion

    #region Misc
    public static readonly Color inactiveColor = new Color(0.6f, 0.651f, 0.749f);
    #endregion

    #region Alerts

    /// <summary>
    /// Four dark backgrounds grouped under Alerts. Each alliance shade is darker in every channel
    /// than its non-alliance counterpart; for example, allianceEvenColor has red 0.0431 against
    /// evenColor's 0.1372.
    /// </summary>
    public static readonly Color evenColor = new Color(0.1372f, 0.1608f, 0.2471f);
    public static readonly Color oddColor = new Color(0.2235f, 0.2627f, 0.3686f);
    public static readonly Color allianceEvenColor = new Color(0.0431f, 0.0588f, 0.1020f);
    public static readonly Color allianceOddColor = new Color(0.0588f, 0.0824f, 0.1490f);

    #endregion
    #region PlayerProfile

    /// <summary>
    /// 0x6CDE96 gives 108/255 ≈ 0.424, 222/255 ≈ 0.871 and 150/255 ≈ 0.588. The literals here are
    /// cut to three places, so the Color and the tag can differ in the last digit.
    /// </summary>
    public static readonly Color successColor = new Color(0.423f, 0.870f, 0.588f);
    public static readonly string successHex = "#6CDE96";
    /// <summary>
    /// Duplicate of secondary2Color and secondary2Hex under a second name.
    /// </summary>
    public static readonly Color orangeColor = new Color(1, 0.675f, 0.294f);
    public static readonly string orangeHex = "#FFAC4B";
    public static readonly Color redOrangeColor = new Color(0.91f, 0.3f, 0.1f);
    public static readonly Color purpleColor = new Color(0.667f, 0.320f, 1);
    /// <summary>
    /// The components are rounded to two places: 0x50D8FF is about 0.314, 0.847, 1. Text coloured
    /// with friendlyHex and a graphic tinted with friendlyColor are therefore close but not
    /// identical.
    /// </summary>
    public static readonly Color friendlyColor = new Color(0.31f, 0.85f, 1);
    public static readonly string friendlyHex = "#50D8FF";
    /// <summary>
    /// 0xFF2717 gives 1, 39/255 ≈ 0.153 and 23/255 ≈ 0.090. The same RGB reappears as #ff2717ff
    /// inside the nuclear strike toast text, where the extra ff is full alpha.
    /// </summary>
    public static readonly Color enemyColor = new Color(1f, 0.15f, 0.09f);
    public static readonly string enemyHex = "#FF2717";

    /// <summary>
    /// Three opaque medal tints. The medal name keys (bronze, silver, gold) further down are
    /// separate strings, and nothing in this class links a name to its colour.
    /// </summary>
    public static readonly Color goldMedal = new Color(0.85f, 0.65f, 0.24f);
    public static readonly Color silverMedal = new Color(0.61f, 0.64f, 0.66f);
    public static readonly Color bronzeMedal = new Color(0.7f, 0.5f, 0.25f);
    /// <summary>
    /// Both glows use alpha 0.549, about 140 out of 255. The buff glow's RGB sits close to
    /// friendlyColor and the debuff glow's close to enemyColor.
    /// </summary>
    public static readonly Color titleBuffMedalGlow = new Color(0.314f, 0.847f, 1, 0.549f);
    public static readonly Color titleDebuffMedalGlow = new Color(1f, 0.155f, 0.09f, 0.549f);
    #endregion
    #region Resources
    public static readonly Color greenColor = new Color(0.317f, 0.968f, 0.556f);
    public static readonly Color yellowColor = new Color(1, 0.843f, 0.117f);
    #endregion


    #region Alliance
    /// <summary>
    /// Lower-case hex. 0xE3 = 227 gives the 0.890 green of pactColor, so the two describe the same
    /// colour.
    /// </summary>
    public static readonly string pactHex = "#ffe34b";
    public static readonly Color pactColor = new Color(1, 0.890f, 0.294f);
    public static readonly Color handleColor = new Color(0.41f, 0.45f, 0.53f);
    #endregion
    #endregion
    #region Strings
    #region Shared
    /// <summary>
    /// From here on, each field's value is the localization key and the attribute holds the English
    /// wording; a {0} in that wording marks where an argument goes. Renaming a field does not
    /// change the key, but editing the value does, and the new key then has to exist among the
    /// entries the lookup reads.
    /// </summary>
    [Translate("{0} ago")]
    public const string ago = "time_ago";
    [Translate("Added {0} ago")]
    public const string addedAgo = "added_time_ago";

    /// <summary>
    /// The compact "{0}s ago" style keys take the number, while second, minute, hour and day below
    /// are bare unit words with no placeholder.
    /// </summary>
    [Translate("{0}s ago")]
    public const string secondsAgo = "seconds_ago";
    [Translate("second")]
    public const string second = "second";

    [Translate("{0}m ago")]
    public const string minutesAgo = "minutes_ago";
    [Translate("minute")]
    public const string minute = "minute";

    [Translate("{0}h ago")]
    public const string hoursAgo = "hours_ago";
    [Translate("hour")]
    public const string hour = "hour";

    [Translate("{0}d ago")]
    public const string daysAgo = "days_ago";
    [Translate("day")]
    public const string day = "day";

    /// <summary>
    /// No placeholder: only the abbreviation is stored, so the caller has to join the number to it.
    /// </summary>
    [Translate("wk")]
    public const string shortWeek = "short_week";

    /// <summary>
    /// static readonly rather than const, so the key is read at run time. It cannot be used where
    /// C# needs a constant, such as case labels, attribute arguments or optional parameter
    /// defaults.
    /// </summary>
    [Translate("Now")]
    public static readonly string nowText = "event_now";
    /// <summary>
    /// const keys are copied into every compiled use site. Changing one of these values therefore
    /// only reaches other assemblies after they are rebuilt.
    /// </summary>
    [Translate("Insufficient Funds")]
    public const string insufficientFunds = "insufficient_funds";
    [Translate("Invalid Player Name")]
    public const string invalidPlayerName = "invalid_player_name";
    [Translate("Objective")]
    public static readonly string objectiveString = "objective_text";
    [Translate("Neutral")]
    public static readonly string neutralString = "neutral_text";
    [Translate("Friendly")]
    public static readonly string friendlyString = "friendly_text";
    [Translate("Enemy")]
    public static readonly string enemyString = "enemy_text";
    [Translate("Territory")]
    public static readonly string territoryString = "territory_text";
    [Translate("Error")]
    public const string errorText = "error_text";
    [Translate("Success")]
    public const string successText = "success_text";
    [Translate("Level")]
    public const string levelText = "level_generic_text";
    [Translate("Health")]
    public const string healthText = "health_generic_text";
    /// <summary>
    /// Another static readonly key among the consts; the same run-time rule as for nowText applies.
    /// </summary>
    [Translate("AVAILABLE")]
    public static readonly string availableCurrencyString = "available_currency";
    #endregion

    #region General

    [Translate("Dropship")]
    public const string dropshipNameText = "dropship_text";
    #endregion
    #region Store
    [Translate("You do not have enough shards to purchase this item!")]
    public const string insufficientShardsVerboseText = "insufficient_shards_verbose_text";
    /// <summary>
    /// The English text ends in " - ", so anything appended after the translated entry follows the
    /// dash directly.
    /// </summary>
    [Translate("Info - ")]
    public const string extendedInfoText = "extended_info_text";
    [Translate("On")]
    public const string onText = "on_text";
    [Translate("Off")]
    public const string offText = "off_text";
    [Translate("Retrieving...")]
    public const string retrievingText = "retrieving_text";
    [Translate("Unknown")]
    public const string unknownText = "unknown_text";
    [Translate("Contested")]
    public const string contestedText = "contested_text";
    [Translate("Inactive")]
    public const string inactiveText = "inactive_text";
    [Translate("Active")]
    public const string activeText = "active_text";
    [Translate("Alert")]
    public const string alertText = "alert_text";
    [Translate("Warning")]
    public const string warningText = "warning_text";
    [Translate("Teleporting your Facility will result in any briefing rallies being cancelled.")]
    public const string teleportRallywarningText = "teleport_rally_warning_text";
    [Translate("Your deployment will not reach the Rally before it's briefing period ends. Do you wish to continue?")]
    public const string notEnoughTimeText = "not_enough_time_text";
    [Translate("Support")]
    public const string support = "support_text";
    [Translate("Blocked")]
    public const string blocked = "blocked_text";
    [Translate("Blocked Players:")]
    public const string blockedPlayers = "blocked_players_colon";
    [Translate("Send Message")]
    public const string sendMessage = "send_message_text";
    /// <summary>
    /// The key has a different stem from the field name, as several keys here do. When matching
    /// fields to translation entries, search by the key string rather than the field name.
    /// </summary>
    [Translate("FREE")]
    public const string free = "free_recommended_mission";
    [Translate("Show Me")]
    public const string showMe = "show_me_recommended_mission";
    [Translate("Buy")]
    public const string buy = "buy_text";
    [Translate("Use")]
    public const string use = "use_text";
    [Translate("Apply")]
    public const string apply = "apply_text";
    [Translate("War")]
    public const string war = "shop_war_text";
    [Translate("Efficiency")]
    public const string efficiency = "shop_efficiency_text";
    [Translate("Special")]
    public const string special = "shop_special_text";
    [Translate("Buffs")]
    public const string buff = "shop_buff_text";
    [Translate("Hero")]
    public const string hero = "shop_hero_text";
    [Translate("Components")]
    public const string components = "shop_components_text";
    [Translate("Speed Ups")]
    public const string speedUp = "shop_speedup_text";
    [Translate("Bundles")]
    public const string bundle = "shop_bundle_text";
    [Translate("Resources")]
    public const string resource = "shop_resource_text";
    [Translate("You can't use that item here!")]
    public const string itemUseError = "shop_item_use_error";
    [Translate("PRICE CUT")]
    public const string priceCut = "sale_price_cut";
    [Translate("Crafting")]
    public const string crafting = "crafting_text";
    #endregion
    #region Notification Panel
    [Translate("Deployment Returned")]
    public const string notificationReturnTitle = "notification_return_title";
    /// <summary>
    /// Takes two arguments: {0} for the place the deployment left and {1} for the place it returned
    /// to, going by the English wording.
    /// </summary>
    [Translate("Deployment has returned from {0} to {1}")]
    public const string notificationReturn = "notification_return";
    [Translate("Resources Gathered")]
    public const string notificationInteractGatherTitle = "notification_interact_gather_title";
    /// <summary>
    /// Also two arguments: {0} for what was gathered from and {1} for where it was.
    /// </summary>
    [Translate("Successfully gathered from {0} at {1}")]
    public const string notificationInteractGather = "notification_interact_gather";
    #endregion
    #region March

    [Translate("You cannot use this item on the Deployment in it's current state.")]
    public const string marchInvalidState = "march_invalid_state";
    #endregion

    #region Battle Report

    [Translate("VICTORY!")]
    public const string victoryText = "victory_text";
    [Translate("DRAW")]
    public const string drawText = "draw_text";
    [Translate("DEFEAT!")]
    public const string defeatText = "defeat_text";
    [Translate("Acquired")]
    public const string acquiredText = "acquired_text";
    [Translate("Lost")]
    public const string lostText = "lost_text";
    /// <summary>
    /// These four lead-ins end in a space, so a name appended after the translated entry stays
    /// separated from the verb.
    /// </summary>
    [Translate("You attacked ")]
    public const string youAttackedDisplayText = "you_attacked_text";
    [Translate("Your rally attacked ")]
    public const string yourRallyAttackedDisplayText = "your_rally_attacked_text";
    [Translate("You were attacked by ")]
    public const string attackedYouDisplayText = "attacked_you_text";
    [Translate("You were attacked by a rally from ")]
    public const string attackedByRallyDisplayText = "attacked_by_rally_text";
    /// <summary>
    /// Label-style texts ending in ": " are built to have a value appended right after them. Some
    /// further down use " : " with a space before the colon, and they are separate keys from the
    /// plain-colon ones.
    /// </summary>
    [Translate("Allied Units Lost: ")]
    public const string alliedTroopsLostText = "allied_troops_lost_text";
    [Translate("Enemy Units Destroyed: ")]
    public const string enemyTroopsDestroyedText = "enemy_troops_destroyed_text";
    [Translate("Your Forces")]
    public const string yourForcesText = "your_forces_text";
    [Translate("Enemy Forces")]
    public const string enemyForcesText = "enemy_forces_text";
    [Translate("Attacker")]
    public const string attackerText = "attacker_text";
    [Translate("Defender")]
    public const string defenderText = "defender_text";
    [Translate("Units Deployed : ")]
    public const string troopsDeployedText = "troops_deployed_text";
    [Translate("Units Lost : ")]
    public const string troopsLostText = "troops_lost_text";
    [Translate("Stationed: ")]
    public const string stationedText = "stationed_text";
    [Translate("Stationed Units : ")]
    public const string stationedUnitsText = "stationed_units_text";
    [Translate("Stationed Units Lost : ")]
    public const string stationedUnitsLostText = "stationed_units_lost_text";
    [Translate("Status: ")]
    public const string heroStatusText = "hero_status_text";
    /// <summary>
    /// The % after {0} is literal text, so the argument should be the bare number; a value of 75
    /// reads "Status: 75% Health".
    /// </summary>
    [Translate("Status: {0}% Health")]
    public const string heroHealthPercent = "hero_health_text";
    [Translate("Survived")]
    public const string survivedText = "hero_survived_text";
    [Translate("Captured")]
    public const string capturedText = "hero_captured_text";
    [Translate("Dead")]
    public const string deadText = "hero_dead_text";
    [Translate("Deployed: ")]
    public const string shortDeployedText = "short_deployed_text";
    [Translate("Lost: ")]
    public const string shortLostText = "short_lost_text";
    /// <summary>
    /// Both damage texts use {0} for the target type and {1} for the amount. In damageDealtText,
    /// {1} comes first in the sentence, so callers pass the arguments in the same order for both
    /// texts.
    /// </summary>
    [Translate("Your {0} has taken {1} damage!")]
    public const string damageTakenText = "city_damage_taken_text";
    [Translate("You have dealt {1} damage to an enemy {0}!")]
    public const string damageDealtText = "city_damage_dealt_text";
    [Translate("Your {0} has been destroyed!")]
    public const string yourCityTypeDestroyedText = "you_city_type_destroyed_text";
    [Translate("You have destroyed the enemy's {0}!")]
    public const string enemyCityTypeDestroyedText = "enemy_city_type_destroyed_text";
    [Translate("Your hero has been captured!")]
    public const string yourHeroCapturedText = "your_hero_captured_text";
    [Translate("You have captured a hero!")]
    public const string youHaveCapturedText = "you_have_captured_text";
    [Translate("You have rescued {0} captured heroes!")]
    public const string youHaveRescuedText = "you_have_rescued_text";
    [Translate("{0} heroes have been rescued from your containment!")]
    public const string heroesHaveBeenRescuedText = "heros_rescued_text";
    /// <summary>
    /// Going by the English text, {0} is the hero and {1} the player whose Facility is named.
    /// heroExecutedText uses the same pair.
    /// </summary>
    [Translate("{0} has been released and will return to {1}'s Facility.")]
    public const string heroReleasedText = "hero_released_text";
    [Translate("{0} has been executed, prepare your defenses for {1}'s retaliation.")]
    public const string heroExecutedText = "hero_executed_text";
    [Translate("VIP Level")]
    public const string vipLevelUpHeader = "vip_level_up_header";
    [Translate("Your VIP level has increased to {0}.")]
    public const string vipLevelUpText = "vip_level_up_text";

    #region Outpost
    /// <summary>
    /// #region blocks only fold code in the editor. Nesting them inside Battle Report, or reusing
    /// the name Invaders twice, has no effect on the compiled class.
    /// </summary>
    [Translate("Outpost")]
    public const string outpostText = "outpost_text";
    #endregion

    #region City
    [Translate("City")]
    public const string cityText = "city_text";
    #endregion

    #region Invaders
    [Translate("Aliens")]
    public const string alienText = "alien_text";
    #endregion

    [Translate("UFO Landing Site")]
    public const string ufoLandingSite = "ufo_landing_site_text";
    [Translate("Invaded Metropolitan Area")]
    public const string invadedCity = "invaded_city_text";

    /// <summary>
    /// Field and key differ here: bastion against mothership_text.
    /// </summary>
    [Translate("Alien Bastion")]
    public const string bastion = "mothership_text";

    [Translate("Black Ops Squad")]
    public const string blackOpsTeam = "blackopsteam_text";

    [Translate("No Loot recovered!")]
    public const string noLootFound = "no_loot_recovered_text";

    #endregion

    #region DetailsModal
    [Translate("Estimated Enemy Units :")]
    public const string estimatedEnemyTroops = "estimated_enemy_troops_text";
    #endregion

    #region Revive
    [Translate("Instant Revive:")]
    public const string instantReviveTag = "instant_revive_button";
    #endregion

    #region Alliance

    [Translate("N/A")]
    public const string notAvailableText = "notavailabe_rank";
    [Translate("Closed Membership")]
    public const string allianceMembershipClosed = "alliance_membership_closed";
    [Translate("Invite-only Membership")]
    public const string allianceMembershipInviteOnly = "alliance_membership_invite_only";
    [Translate("Open Membership")]
    public const string allianceMembershipOpen = "alliance_membership_open";
    /// <summary>
    /// Going by "{0}/{1} Members", {0} and {1} are the current and maximum member counts.
    /// </summary>
    [Translate("{0}/{1} Members")]
    public const string allianceMemberCount = "alliance_member_count";
    [Translate("Pacts")]
    public const string pactsText = "pacts_text";
    [Translate("{0} Pacts")]
    public const string pactsCount = "pacts_count";
    [Translate("No description.")]
    public const string noDescription = "no_description";
    [Translate("No permission.")]
    public const string noPermission = "no_permission";
    [Translate("Unranked")]
    public const string allianceUnranked = "alliance_unranked";
    [Translate("Join Alliance")]
    public const string allianceButtonJoin = "alliance_button_join";
    [Translate("Alliance Full")]
    public const string allianceButtonFull = "alliance_button_full";
    [Translate("Make Pact")]
    public const string allianceButtonMakePact = "alliance_button_make_pact";
    [Translate("Message Leader")]
    public const string allianceButtonMessageLeader = "alliance_button_message_leader";
    [Translate("Accept Invite")]
    public const string allianceButtonAcceptInvite = "alliance_button_accept_invite";
    [Translate("Create")]
    public const string allianceCreate = "alliance_create_title";
    [Translate("Join")]
    public const string allianceJoin = "alliance_join_title";
    [Translate("Leave")]
    public const string allianceLeave = "alliance_leave_title";
    [Translate("Kick")]
    public const string allianceKick = "alliance_kick_title";
    [Translate("Edit")]
    public const string allianceEdit = "alliance_edit_title";
    [Translate("Promote")]
    public const string alliancePromote = "alliance_promote_title";
    [Translate("Demote")]
    public const string allianceDemote = "alliance_demote_title";
    [Translate("You must be in an alliance to perform this action.")]
    public const string genericAllianceRequiredError = "error_generic_require_alliance_message";
    [Translate("You do not have the required rank to launch a Nuclear Strike.")]
    public const string nuclearStrikePermission = "nuclear_strike_permission";
    [Translate("MISSILE READY")]
    public const string missileReadyCaps = "missile_ready_caps";
    [Translate("SILO ARMING")]
    public const string siloArmingCaps = "silo_arming_caps";
    /// <summary>
    /// The one-hour period is fixed inside the English sentences and is not a placeholder. Any
    /// change to that period has to be mirrored in each translation's wording.
    /// </summary>
    [Translate("You must have held your title for more than 1 hour before you change Alliance Leadership.")]
    public const string allianceLeaderMustHoldTitle = "alliance_leader_must_hold_title";
    [Translate("Your choosen Alliance member must have held their title for 1 hour before you grant them Alliance Leadership.")]
    public const string allianceMemberMustHoldTitle = "alliance_member_must_hold_title";
    [Translate("You cannot kick an Alliance member who has a Rally in progress.")]
    public const string kickRallyInProgress = "kick_rally_in_progress";
    [Translate("Have: ")]
    public const string haveText = "have_text";
    [Translate("Capacity: ")]
    public const string capacityText = "capacity_text";
    [Translate("Stored: ")]
    public const string storedText = "stored_text";
    [Translate("Income: ")]
    public const string incomeText = "income_text";


    #endregion

    #region Overlays

    [Translate("Sectors")]
    public const string sectorsText = "sectors_text";
    #endregion

    #region Invaders
    [Translate("Alien Activity")]
    public const string alienActivityText = "alien_activity_text";
    /// <summary>
    /// Field name and key stem differ: covertActivityText reads human_activity_text.
    /// </summary>
    [Translate("Dark Activity")]
    public const string covertActivityText = "human_activity_text";
    [Translate("Intent: ")]
    public const string intentText = "intent_text";
    #endregion

    #region Dropships

    #region Human

    [Translate("Downed Dropship")]
    public const string downedDropshipText = "downed_dropship_text";

    [Translate("Invader")]
    public const string invaderText = "invader_text";
    [Translate("Covert Testing Station")]
    public const string covertTestingStationText = "covert_testing_station_text";
    [Translate("Acquire Blueprints")]
    public const string acquireBlueprintsText = "acquire_blueprints_text";
    [Translate("Rescue Troops")]
    public const string rescueTroopsText = "rescue_troops_text";
    #endregion
    #endregion

    #region MarchConfirmation
    [Translate("March")]
    public const string marchText = "march_text";
    [Translate("Assist")]
    public const string assistText = "assist_text";
    [Translate("Attack")]
    public const string attackText = "attack_text";
    [Translate("Scout")]
    public const string scoutText = "scout_text";
    [Translate("Contest")]
    public const string contestText = "contest_text";
    [Translate("Interacting")]
    public const string interactingText = "interacting_text";
    [Translate("Trade")]
    public const string tradeText = "trade_text";
    [Translate("Gather")]
    public const string gatherText = "gather_text";
    [Translate("Gathering")]
    public const string gatheringText = "gathering_text";
    [Translate("Gathering:")]
    public const string gatheringColonText = "gathering_colon_text";
    [Translate("Rally")]
    public const string rallyText = "rally_text";
    /// <summary>
    /// The key says join while the English says Rally Transfer. marchIntentJoinRally below has the
    /// same wording in capitals.
    /// </summary>
    [Translate("Rally Transfer")]
    public const string rallyJoinText = "rally_join_text";
    [Translate("Prisoner")]
    public const string prisonerText = "prisoner_text";
    [Translate("Transfer")]
    public const string transferText = "transfer_text";
    [Translate("Arrival Time")]
    public const string arrivalTimeText = "arrival_time_text";
    [Translate("Contesting")]
    public const string contestingText = "contesting_text";
    [Translate("Contesting:")]
    public const string contestingColonText = "contesting_colon_text";
    /// <summary>
    /// Same English word as gatheringText but with its own key, so the translations for the two can
    /// differ.
    /// </summary>
    [Translate("Gathering")]
    public const string gatheringResourcesText = "gathering_resources_text";
    [Translate("Returning")]
    public const string returningDeploymentText = "returning_deployment_text";
    [Translate("Returning:")]
    public const string returningDeploymentColonText = "returning_deployment_colon_text";
    [Translate("Your Deployment")]
    public const string yourDeploymentText = "your_deployment_text";
    [Translate("Ally Deployment")]
    public const string allyDeploymentText = "ally_deployment_text";
    [Translate("Enemy Deployment")]
    public const string enemyDeploymentText = "enemy_deployment_text";
    [Translate("Calculating")]
    public const string calculatingText = "calculating_text";
    [Translate("Calculating:")]
    public const string calculatingColonText = "calculating_colon_text";
    [Translate("Securing")]
    public const string securingText = "securing_text";
    [Translate("Securing:")]
    public const string securingColonText = "securing_colon_text";
    /// <summary>
    /// Single-argument variant of securingText, with " : " before the placeholder.
    /// </summary>
    [Translate("Securing : {0}")]
    public const string securingParamText = "securing_param_text";
    [Translate("You do not have Facility Teleport item available.")]
    public const string teleportItemText = "teleport_item";

    #endregion
    #region Transfer Summary
    [Translate("Load:")]
    public const string loadColonText = "load_colon_text";

    #endregion
    #region Battle Summary
    [Translate("Travelling:")]
    public const string travellingText = "travelling_text";
    [Translate("Units Evacuating")]
    public const string evacuatingText = "evacuating_text";

    #endregion

    #region Mothership
    [Translate("The mothership appears to be dormant.")]
    public const string dormantMothership = "dormant_mothership_text";
    #endregion

    #region World View Controls
    [Translate("Visit Region")]
    public const string visitRegion = "visit_region";
    [Translate("View Home Region")]
    public const string viewMyRegion = "view_my_region";
    #endregion

    #region Resource Panel
    [Translate("Alloy Overview:")]
    public const string alloyOverview = "alloy_overview";
    [Translate("Food Overview:")]
    public const string foodOverview = "food_overview";
    [Translate("Oil Overview:")]
    public const string oilOverview = "oil_overview";
    [Translate("Tech Overview:")]
    public const string techOverview = "tech_overview";
    [Translate("Neutronium Overview:")]
    public const string neutroniumOverview = "neutronium_overview";
    [Translate("Production Speed Overview")]
    public const string productionSpeedOverview = "production_speed_overview";
    [Translate("Deployment Overview")]
    public const string deploymentOverview = "deployment_overview";
    [Translate("Drone Overview")]
    public const string droneOverview = "drone_overview";
    [Translate("Efficiency Overview")]
    public const string efficiencyOverview = "efficiency_overview";
    [Translate("Combat Overview")]
    public const string combatOverview = "combat_overview";
    [Translate("Hero Overview")]
    public const string heroOverview = "hero_overview";
    [Translate("World Overview")]
    public const string worldOverview = "world_overview";
    #endregion

    #region Upgrade Panel

    #region System Panel
    [Translate("Constructing")]
    public const string constructingText = "constructing";
    #endregion

    #region Research Panel
    [Translate("Research")]
    public const string researchText = "research_text";
    [Translate("Researching")]
    public const string researchingText = "researching_text";
    #endregion

    #region Structure Panel
    #region Buttons
    [Translate("Info")]
    public const string infoText = "info_text";
    [Translate("Upgrade")]
    public const string upgradeText = "upgrade_text";
    [Translate("Build")]
    public const string buildText = "build_text";
    [Translate("Secure")]
    public const string secureText = "secure_text";
    [Translate("Instant")]
    public const string instantText = "instant_text";
    #endregion

    #region Pop up

    [Translate("Instant Build:")]
    public const string instantBuildTag = "build_confirm_instant_build_button";
    [Translate("Instant Upgrade:")]
    public const string instantUpgradeTag = "build_confirm_instant_upgrade_button";
    [Translate("Upgraded")]
    public const string upgradedText = "upgraded_text";
    [Translate("Built")]
    public const string builtText = "built_text";
    #endregion
    #region Construction screen
    [Translate("Speed Up Engineer")]
    public const string speedUpEngineerText = "speed_up_engineer_text";

    [Translate("Unable to build")]
    public const string unableToBuildText = "unable_to_build_text";
    [Translate("Unable to buy")]
    public const string unableToBuyText = "unable_to_buy_text";

    [Translate("You do not have enough resources to build the structure.")]
    public const string insufficientBuildResources = "insufficient_build_resources_text";
    [Translate("Cannot be ")]
    public const string cannotBe = "cannot_be_text";
    [Translate("Cannot be built")]
    public const string cannotBeBuilt = "cannot_be_built";
    [Translate("Cannot be upgraded")]
    public const string cannotBeUpgraded = "cannot_be_upgraded";
    [Translate("Engineer Available")]
    public const string engineerAvailable = "engineer_available";
    [Translate("Engineer Busy")]
    public const string engineerBusy = "engineer_busy";

    #endregion
    #endregion
    #endregion

    #region March
    /// <summary>
    /// Capitalised intent labels. The combat variants join two words with " | " inside one entry
    /// rather than combining two keys.
    /// </summary>
    [Translate("COMBAT")]
    public const string marchIntentCombat = "march_intent_combat";
    [Translate("COMBAT | DESTROY")]
    public const string marchIntentCombatDestroy = "march_intent_combat_destroy";
    [Translate("COMBAT | RAID")]
    public const string marchIntentCombatRaid = "march_intent_combat_raid";
    [Translate("COMBAT | CAPTURE HERO")]
    public const string marchIntentCombatCaptureHero = "march_intent_combat_capture_hero";
    [Translate("COMBAT | ENEMIES")]
    public const string marchIntentCombatEnemies = "march_intent_combat_enemies";
    [Translate("GATHER")]
    public const string marchIntentGather = "march_intent_gather";
    [Translate("TRADE")]
    public const string marchIntentTrade = "march_intent_trade";
    [Translate("CAPTURE")]
    public const string marchIntentCapture = "march_intent_capture";
    [Translate("TROOP TRANSFER")]
    public const string marchIntentTroopTransfer = "march_intent_troop_transfer";
    [Translate("BUILD")]
    public const string marchIntentBuild = "march_intent_build";
    [Translate("SECURE")]
    public const string marchIntentSecure = "march_intent_secure";
    [Translate("RALLY")]
    public const string marchIntentRally = "march_intent_rally";
    [Translate("RALLY TRANSFER")]
    public const string marchIntentJoinRally = "march_intent_join_rally";
    /// <summary>
    /// Same English text as invaderAttackStatCapsText further down, under a different key.
    /// </summary>
    [Translate("INVADER ATTACK")]
    public const string marchIntentHunt = "march_intent_hunt";
    [Translate("REINFORCE")]
    public const string marchIntentReinforce = "march_intent_reinforce";
    [Translate("SCOUT")]
    public const string marchIntentScout = "march_intent_scout";
    [Translate("PRISONER CAPTURE")]
    public const string marchIntentPrisonerCapture = "march_intent_prisoner_capture";
    [Translate("DEPLOYMENT")]
    public const string marchIntentDefault = "march_intent_default";

    /// <summary>
    /// The description form and the capitals form are separate keys, so Destroy and DESTROY are
    /// translated independently.
    /// </summary>
    [Translate("Destroy")]
    public const string marchIntentDescriptionDestroy = "march_intent_description_destroy";
    [Translate("DESTROY")]
    public const string marchIntentDestroyCaps = "march_intent_destroy_caps";
    [Translate("Raid")]
    public const string marchIntentDescriptionRaid = "march_intent_description_raid";
    [Translate("RAID")]
    public const string marchIntentRaidCaps = "march_intent_raid_caps";
    [Translate("Capture Hero")]
    public const string marchIntentDescriptionCaptureHero = "march_intent_description_capture_hero";
    [Translate("Deployed")]
    public const string marchDeployedText = "march_deployed_text";
    [Translate("Deploy Hero")]
    public const string marchDeployHeroText = "march_deploy_hero_text";
    [Translate("Units Present")]
    public const string troopsPresentText = "troops_present_text";
    [Translate("Estimated Units Present")]
    public const string estimatedtroopsPresentText = "estimated_troops_present_text";
    [Translate("Present")]
    public const string presentText = "present_text";
    #endregion

    #region Stats
    [Translate("Stats")]
    public const string statsText = "stats_label";
    [Translate("Attributes")]
    public const string attributesText = "attributes_label";
    [Translate("ATTACK")]
    public const string attackStatCapsText = "attack_stat_caps_text";
    [Translate("LOAD")]
    public const string loadStatCapsText = "load_stat_caps_text";
    [Translate("POWER")]
    public const string powerStatCapsText = "power_stat_caps_text";
    [Translate("DEFENSE")]
    public const string defenseStatCapsText = "defense_stat_caps_text";
    [Translate("HEALTH")]
    public const string healthStatCapsText = "health_stat_caps_text";
    [Translate("SPEED")]
    public const string speedStatCapsText = "speed_stat_caps_text";
    [Translate("INVADER ATTACK")]
    public const string invaderAttackStatCapsText = "invader_attack_stat_caps_text";
    [Translate("TIER")]
    public const string tierStatCapsText = "tier_stat_caps_text";
    #endregion

    #region Facility
    [Translate("Main Facility")]
    public const string mainFacilityText = "main_facility_text";
    [Translate("Harvest Outpost")]
    public const string harvestOutpostText = "harvest_outpost_text";
    [Translate("Strategic Outpost")]
    public const string strategicOutpostText = "strategic_outpost_text";
    [Translate("Outposts Constructed: ")]
    public const string outpostsConstructedText = "outposts_constructed_text";
    [Translate("Owner :")]
    public const string ownerText = "owner_text";
    [Translate("Neutronium Production")]
    public const string neutroniumProductionText = "neutronium_production_text";
    [Translate("Neutronium Capacity")]
    public const string neutroniumCapacityText = "neutronium_capacity_text";
    [Translate("Unit Capacity")]
    public const string troopCapacityText = "troop_capacity_text";
    #endregion

    [Translate("Close")]
    public const string closeText = "closet_text";
    [Translate("Online")]
    public const string chatOnline = "chat_online";
    [Translate("Offline")]
    public const string chatOffline = "chat_offline";
    /// <summary>
    /// These five keys are the only ones GetLanguageName returns. Supporting another language needs
    /// a key here and a matching case in that switch.
    /// </summary>
    [Translate("English")]
    public const string languageEnglish = "language_name_english";
    [Translate("French")]
    public const string languageFrench = "language_name_french";
    [Translate("German")]
    public const string languageGerman = "language_name_german";
    [Translate("Spanish")]
    public const string languageSpanish = "language_name_spanish";
    [Translate("Russian")]
    public const string languageRussian = "language_name_russian";
    /// <summary>
    /// The English text carries a rich-text colour tag, so each translation has to keep the tag
    /// intact for the coloured "Show Original" part to render.
    /// </summary>
    [Translate("Translated | <color=#AAEBFF>Show Original</color>")]
    public const string LanguageTranslatedTitle = "chat_translated_button_title";
    [Translate("Translate")]
    public const string LanguageTranslateTitle = "chat_translate_button_title";
    #endregion

    #region Errors

    [Translate("You do not have enough currency to buy this item.")]
    public const string notEnoughCurrencyText = "error_not_enough_currency_text";
    /// <summary>
    /// Named form of the message above; {0} takes the currency name.
    /// </summary>
    [Translate("You do not have enough {0} to buy this item.")]
    public const string notEnoughCurrencyNamedText = "error_not_enough_currency_named_text";

    [Translate("Missing Structure")]
    public const string missingStructureText = "missing_structure_text";
    [Translate("This structure has not been built yet. Please build one in a vacant slot before upgrading.")]
    public const string errorMissingStructureText = "error_missing_structure_text";

    #endregion

    #region Keybinds

    #region Windows
    [Translate("Show Alliance")]
    public const string keybindOpenAlliancePanel = "keybind_open_alliance_panel";
    [Translate("Show Notifications")]
    public const string keybindOpenNotificationsPanel = "keybind_open_notifications_panel";
    [Translate("Show Events")]
    public const string keybindOpenEventsPanel = "keybind_open_events_panel";
    [Translate("Show Items")]
    public const string keybindShowItemsPanel = "keybind_show_items_panel";
    [Translate("Open Shop")]
    public const string keybindOpenShopPanel = "keybind_open_shop_panel";
    [Translate("Show Hero")]
    public const string keybindOpenHeroPanel = "keybind_open_hero_panel";
    [Translate("Show VIP")]
    public const string keybindOpenVIPPanel = "keybind_open_vip_panel";
    [Translate("Show Leaderboards")]
    public const string keybindOpenLeaderboardsPanel = "keybind_open_leaderboards_panel";
    [Translate("Show Engineering")]
    public const string keybindOpenEngineeringPanel = "keybind_open_engineering_panel";
    [Translate("Visit World Map")]
    public const string keybindVisitWorld = "keybind_visit_world";
    [Translate("Show Missions")]
    public const string keybindOpenMissionsPanel = "keybind_open_missions_panel";

    #endregion
    #region Upgrade Panel
    [Translate("Open Buffs")]
    public const string keybindOpenBuffsPanel = "keybind_open_buffs_panel";
    [Translate("Open Factory")]
    public const string keybindOpenFactoryPanel = "keybind_open_factory_panel";
    [Translate("Open Troops")]
    public const string keybindOpenTroopsPanel = "keybind_open_troops_panel";
    [Translate("Open Drone")]
    public const string keybindOpenDronePanel = "keybind_open_drone_panel";
    [Translate("Show Research")]
    public const string keybindResearchPanel = "keybind_open_research_panel";
    [Translate("Open Defenses")]
    public const string keybindDefensesPanel = "keybind_open_defenses_panel";
    [Translate("Collect All")]
    public const string keybindCollectAllPanel = "keybind_open_collect_all";
    [Translate("Show Medical Bay")]
    public const string keybindMedicalBayPanel = "keybind_open_medical_panel";
    [Translate("Show Security Station")]
    public const string keybindSecurityPanel = "keybind_open_security_panel";
    [Translate("Show Hostile Containment")]
    public const string keybindContainmentPanel = "keybind_open_containment_panel";
    [Translate("Show Gambling Den")]
    public const string keybindDenPanel = "keybind_open_den_panel";
    [Translate("Show Airstrip")]
    public const string keybindHangarPanel = "keybind_open_hangar_panel";
    #endregion
    #region World Map

    /// <summary>
    /// Unlike the surrounding keybind entries, the movement and navigation keys carry no keybind_
    /// prefix.
    /// </summary>
    [Translate("Move Up")]
    public const string moveUp = "move_up";

    [Translate("Move Down")]
    public const string moveDown = "move_down";
    [Translate("Move Left")]
    public const string moveLeft = "move_left";
    [Translate("Move Right")]
    public const string moveRight = "move_right";
    [Translate("Forward Navigation")]
    public const string forwardNavigation = "forward_navigation";
    [Translate("Backward Navigation")]
    public const string backwardNavigation = "backward_navigation";
    [Translate("Open Bookmarks")]
    public const string keybindBookmarksPanel = "keybind_open_bookmarks_panel";
    [Translate("Open Deployments")]
    public const string keybindDeploymentsPanel = "keybind_open_deployments_panel";
    [Translate("Open Silos")]
    public const string keybindSilosPanel = "keybind_open_silos_panel";
    [Translate("Center on Facility")]
    public const string keybindCenterFacilityPanel = "keybind_center_facility";
    [Translate("Center on Outpost Alpha")]
    public const string keybindCenterOutpostAlphaPanel = "keybind_center_outpost_alpha";
    [Translate("Center on Outpost Bravo")]
    public const string keybindCenterOutpostBravoPanel = "keybind_center_outpost_bravo";
    [Translate("Center on Outpost Charlie")]
    public const string keybindCenterOutpostCharliePanel = "keybind_center_outpost_charlie";
    [Translate("Return to Facility")]
    public const string keybindViewFacility = "keybind_view_facility";
    #endregion
    #endregion

    #region Ranks
    #region Global
    [Translate("Rank")]
    public const string rankText = "rank_text";
    #endregion
    #region Alloys
    [Translate("Tier")]
    public const string tierText = "tier_text";
    #endregion
    #endregion

    [Translate("Notification")]
    public const string notificationHeader = "notification_header";

    #region Challenges

    /// <summary>
    /// Trailing space again, so a time appended after the translated text stays separated from the
    /// colon.
    /// </summary>
    [Translate("Starts in: ")]
    public const string startingText = "challenge_starting_in";
    [Translate("Ending in: ")]
    public const string endingInText = "challenge_ending_in";
    [Translate("No Future Challenge Available ")]
    public const string noFutureChallenge = "no_future_challenge_available";
    [Translate("Challenge Started")]
    public const string challengeStarting = "challenge_started";
    [Translate("Challenge Ended")]
    public const string challengEnding = "challenge_ended";
    [Translate("Your Score: ")]
    public const string yourScoreText = "challenge_your_score";
    [Translate("Points:")]
    public const string pointsText = "challenge_points";
    [Translate("Personal")]
    public const string personalText = "personal";
    [Translate("Alliance")]
    public const string allianceText = "alliance";

    #endregion

    #region Titles

    #region Medal Names
    /// <summary>
    /// Medal tier names. No array ties them to the medal colours or to a rank index in this class.
    /// </summary>
    [Translate("Recruit")]
    public const string recruit = "recruit";
    [Translate("Bronze")]
    public const string bronze = "bronze";
    [Translate("Silver")]
    public const string silver = "silver";
    [Translate("Gold")]
    public const string gold = "gold";
    [Translate("Platinum")]
    public const string platinum = "platinum";
    /// <summary>
    /// Same English as allianceUnranked but a separate key.
    /// </summary>
    [Translate("Unranked")]
    public const string unranked = "unranked";
    [Translate("Max")]
    public const string max = "max";
    #endregion

    #endregion

    #region Gear
    [Translate("Helmet")]
    public const string helmet = "helmet";
    [Translate("Chest")]
    public const string chest = "chest";
    [Translate("Weapon")]
    public const string weapon = "weapon";
    [Translate("Boots")]
    public const string boots = "boots";
    #endregion

    #region Tutorial
    /// <summary>
    /// Tutorial keys mix static readonly and const fields; only the const ones can serve as
    /// compile-time constants.
    /// </summary>
    [Translate("Tap on the Build Button")]
    public static readonly string buildButtonText = "tutorial_1_build_button";
    [Translate("Tap to Build")]
    public const string slowBuildUIText = "tutorial_1_slowbuild_ui";
    [Translate("Tap on the exterior plot")]
    public static readonly string tapExteriorPlotText = "tutorial_tap_exterior_plot";
    [Translate("Tap on the Barracks plot")]
    public static readonly string tapBarracksPlotText = "tutorial_barracks_plot";
    [Translate("Tap on the Wall plot")]
    public static readonly string tapWallPlotText = "tutorial_wall_plot";
    [Translate("Construct this Building Instantly")]
    public const string freeBuildUIText = "tutorial_1_freebuild_ui";
    [Translate("Tap on the HQ")]
    public static readonly string tapHQText = "tutorial_tap_hq";
    [Translate("Tap on the Upgrade Button")]
    public static readonly string upgradeButtonText = "tutorial_upgrade_button";
    #endregion

    [Translate("Game Version: ")]
    public const string gameVersion = "game_version";

    /// <summary>
    /// DisplayShortenedValue concatenates these entries into a composite format string, so a
    /// translation must not contain { or }; either would break or change the string.Format call.
    /// The suffix follows the number with no space, as in "12.3k".
    /// </summary>
    [Translate("k")]
    public const string thousandsShort = "thousands_short";
    [Translate("m")]
    public const string millionsShort = "millions_short";
    [Translate("b")]
    public const string billionsShort = "billions_short";
    [Translate("t")]
    public const string trillionsShort = "trillions_short";

    [Translate("Leading Alliance")]
    public const string leadingAlliance = "leading_alliance";

    [Translate("Missile Silo")]
    public const string missileSilo = "missile_silo";
    /// <summary>
    /// Capitalised counterpart of activeText, with its own key active_text_caps.
    /// </summary>
    [Translate("ACTIVE")]
    public const string active_text = "active_text_caps";
    [Translate("INACTIVE")]
    public const string inactive_text = "inactive_text_caps";
    [Translate("Secured")]
    public const string secured_text = "secured_text";
    [Translate("Secured by ")]
    public const string securedBy = "secured_by_text";
    [Translate("Warhead available for:")]
    public const string warheadAvailableFor = "warhead_available_for_text";
    /// <summary>
    /// Same English as heroStatusText, but a different key.
    /// </summary>
    [Translate("Status: ")]
    public const string statusText = "status_caps_text";
    /// <summary>
    /// 2500 is part of the English text, not an argument; only {0} is filled in.
    /// </summary>
    [Translate("{0} / 2500 CPs")]
    public const string currentControlPoints = "current_control_points";

    /// <summary>
    /// Five placeholders: {0} and {1} inside the coloured part, {2} and {3} after "from", and {4}
    /// after "to". The \n escapes are real line breaks in the English text.
    /// </summary>
    [Translate("A Nuclear missile has been launched by \n<color=#ff2717ff>{0} {1}</color>\nfrom {2} {3} to {4}!")]
    public const string LaunchNukeStrikeToast = "nuclear_missile_strike_toast_message";

    [Translate("Friends ({0})")]
    public const string friendsValue = "friends_values";

    [Translate("Region Shutting Down")]
    public const string regionShuttingDown = "region_merge_shutting_down";

    [Translate("Craft")]
    public const string craft = "craft";

    /// <summary>
    /// These five keys are collected, in this order, into raritiesArray near the end.
    /// </summary>
    [Translate("Core")]
    public const string coreRarity = "rarity_core";
    [Translate("Uncommon")]
    public const string uncommonRarity = "rarity_uncommon";
    [Translate("Rare")]
    public const string rareRarity = "rarity_rare";
    [Translate("Epic")]
    public const string epicRarity = "rarity_epic";
    [Translate("Augmented")]
    public const string augmentedRarity = "rarity_augmented";

    #region Leaderboards

    #region Daimons
    [Translate("Invader Skill Points")]
    public const string invaderSkillPointsInfo = "invader_skill_points";
    #endregion

    #endregion

    /// <summary>
    /// RankColours holds these five in declaration order, so index 0 is Rank1Color and index 4 is
    /// Rank51100Color.
    /// </summary>
    public static readonly Color Rank1Color = new Color(0.6f, 0.83f, 0.99f);
    public static readonly Color Rank210Color = new Color(0.86f, 0.63f, 0.24f);
    public static readonly Color Rank1125Color = new Color(0.61f, 0.64f, 0.66f);
    public static readonly Color Rank2650Color = new Color(0.26f, 0.15f, 0.11f);
    public static readonly Color Rank51100Color = new Color(0.24f, 0.25f, 0.19f);
    /// <summary>
    /// Static fields initialise in file order, so this array must stay below the five colours it
    /// copies. Moved above them, it would capture default Color values with every component 0. The
    /// array is private, and SafeGetRankColour is the only member that reads it.
    /// </summary>
    private static readonly Color[] RankColours = new Color[] { Rank1Color, Rank210Color, Rank1125Color, Rank2650Color, Rank51100Color };

    /// <summary>
    /// FromRGBHex takes the colour as a 0xRRGGBB integer. The five values match, digit for digit,
    /// the hex strings ColorRarityText puts into its tags, and basicColor's value equals
    /// secondaryHex.
    /// </summary>
    public static readonly Color basicColor = ColorExtensions.FromRGBHex(0xC3CEE6);
    public static readonly Color uncommonColor = ColorExtensions.FromRGBHex(0x36D26F);
    public static readonly Color rareColor = ColorExtensions.FromRGBHex(0x52ACFF);
    public static readonly Color epicColor = ColorExtensions.FromRGBHex(0xB24EFE);
    public static readonly Color augmentedColor = ColorExtensions.FromRGBHex(0xFF7E00);

    /// <summary>
    /// 0x6DDD97 is one step off successColor's 0x6CDE96 in each channel, so increaseColor and
    /// successColor are distinct colours.
    /// </summary>
    public static readonly Color decreaseColor = ColorExtensions.FromRGBHex(0xE73313);
    public static readonly Color increaseColor = ColorExtensions.FromRGBHex(0x6DDD97);

    /// <summary>
    /// Same order as raritiesArray, so index i of both arrays describes the same rarity, from 0 for
    /// basic/core to 4 for augmented. It relies on the five colours above being initialised first.
    /// </summary>
    public static readonly Color[] rarityColors = new Color[] { basicColor, uncommonColor, rareColor, epicColor, augmentedColor };

    /// <summary>
    /// Built from consts, so unlike the Color arrays its contents do not depend on initialisation
    /// order.
    /// </summary>
    public static readonly string[] raritiesArray = new string[] { TextUtils.coreRarity, TextUtils.uncommonRarity, TextUtils.rareRarity, TextUtils.epicRarity, TextUtils.augmentedRarity };

    #region Helpers

    /// <summary>
    /// Returns the colour at index when it is 0 to 4. Any other index, negative or too large, is
    /// logged as an error and answered with the last entry instead of throwing. For example, index
    /// 2 gives Rank1125Color, while index 7 or -1 logs and gives Rank51100Color.
    /// </summary>
    public static Color SafeGetRankColour(int index)
    {
        if (index >= 0 && index < RankColours.Length)
        {
            return RankColours[index];
        }

        LogUtils.LogError("Tried to get invalid colour [index=" + index + "]");

        // Length - 1 is 4 for the five-entry array, so the fallback is always Rank51100Color.
        return RankColours[RankColours.Length - 1];
    }

    /// <summary>
    /// Wraps text in the rich-text colour tag for a rarity value, comparing it against the
    /// RewardRarity members cast to int. Known values return the tagged text: for "Sword", the rare
    /// case gives "&lt;color=#52ACFF&gt;Sword&lt;/color&gt;". Any other value logs a warning and
    /// returns "NA", dropping the text.
    /// </summary>
    public static string ColorRarityText(string text, int rarity)
    {
        // Returned unchanged only when no case matches.
        string result = "NA";
        
        switch (rarity)
        {
            // Case labels need constants, so each RewardRarity member is cast to int to compare
            // with the int parameter. The hex strings repeat the values in basicColor through
            // augmentedColor and must be edited together with them.
            case (int)RewardRarity.RarityBasic:
                result = "<color=#C3CEE6>" + text + "</color>";
                break;
            case (int)RewardRarity.RarityUncommon:
                result = "<color=#36D26F>" + text + "</color>";
                break;
            case (int)RewardRarity.RarityRare:
                result = "<color=#52ACFF>" + text + "</color>";
                break;
            case (int)RewardRarity.RarityEpic:
                result = "<color=#B24EFE>" + text + "</color>";
                break;
            case (int)RewardRarity.RarityAugmented:
                result = "<color=#FF7E00>" + text + "</color>";
                break;
            default:
                // An unknown rarity is only logged; result stays "NA".
                LogUtils.LogWarning("Item rarirty = " + rarity);
                break;
        }

        return result;
    }
    /// <summary>
    /// Divides by 255.0f so the division is floating point; with plain integer division, every
    /// component below 255 would become 0. For example, (255, 172, 75) gives about (1, 0.675,
    /// 0.294), the orangeColor value. Alpha is 1, and inputs outside 0 to 255 are not clamped here,
    /// so 300 becomes about 1.18.
    /// </summary>
    public static Color RGBToColor(int r, int g, int b)
    {
        return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
    }

    /// <summary>
    /// colour goes into the tag exactly as given; the hex fields in this class already include the
    /// #. For example, AddColorTags("5", successHex) returns
    /// "&lt;color=#6CDE96&gt;5&lt;/color&gt;". msg is not escaped, so any tags it already holds end
    /// up nested inside the new one.
    /// </summary>
    public static string AddColorTags(string msg, string colour)
    {
        return "<color=" + colour + ">" + msg + "</color>";
    }

    /// <summary>
    /// Same wrapping as AddColorTags, but the text is first looked up by key, so the colour is
    /// applied to the translated entry rather than to the key.
    /// </summary>
    public static string ColourTagLanguage(string languageTag, string colour)
    {
        return "<color=" + colour + ">" + LanguageContext.GetScriptLanguageEntry(languageTag) + "</color>";
    }

    /// <summary>
    /// Maps a language code to that language's name, as read through the matching key above. Null
    /// or empty input returns null before the switch. Only the ten exact codes listed match, and
    /// the string switch is case-sensitive, so "en-GB" or "EN" also returns null.
    /// </summary>
    public static string GetLanguageName(string languageCode)
    {
        if (string.IsNullOrEmpty(languageCode))
        {
            return null;
        }

        // The bare code and one regional form share each case; any other region tag falls through
        // to null.
        switch (languageCode)
        {
            case "en":
            case "en-US":
                return LanguageContext.GetScriptLanguageEntry(languageEnglish);
            case "fr":
            case "fr-FR":
                return LanguageContext.GetScriptLanguageEntry(languageFrench);
            case "de":
            case "de-DE":
                return LanguageContext.GetScriptLanguageEntry(languageGerman);
            case "es":
            case "es-ES":
                return LanguageContext.GetScriptLanguageEntry(languageSpanish);
            case "ru":
            case "ru-RU":
                return LanguageContext.GetScriptLanguageEntry(languageRussian);
        }
        // Reached for any non-empty code that none of the cases match.
        return null;
    }

    /// <summary>
    /// Shortcut for the invert = false form, which rounds down as traced below.
    /// </summary>
    public static string DisplayShortenedValue(long value)
    {
        return DisplayShortenedValue(value, false);
    }

    /// <summary>
    /// Picks a band by magnitude, scales the value with trailing commas in a custom format (each
    /// comma right before the decimal point divides by 1000) and appends the localized k, m, b or t
    /// suffix. Each unit shows two decimals in its lowest band, one in the next and none in the
    /// third. For thousands, that means 1,000 to 9,999, then 10,000 to 99,999, then 100,000 to
    /// 999,999, and the larger units repeat the pattern.
    /// </summary>
    public static string DisplayShortenedValue(long value, bool invert)
    {
        // When invert is false, toggle is 1 and each band subtracts half the unit of its last
        // shown digit before formatting. Because the format rounds to the nearest shown digit,
        // this turns rounding into truncation; when invert is true, nothing is subtracted and
        // normal rounding applies. For example, 1,999 with the offset becomes 1,994 → 1.994 →
        // "1.99k", while without it 1.999 gives "2k".
        int toggle = invert ? 0 : 1;
        // Every value under 1000, including all negative values, is returned as plain digits, so
        // -5,000 comes back as "-5000".
        if (value < 1000)
        {
            return value.ToString();
        }
        else if (value < 10000)
        {
            string thousands = LanguageContext.GetScriptLanguageEntry(TextUtils.thousandsShort);
            // Offset 5 is half of 0.01k. For example, 1,239 becomes 1,234 → 1.234 → "1.23k". The .
            // in the format is the current culture's decimal separator, since no culture is
            // passed.
            return string.Format("{0:#,.##}" + thousands, (value - 5 * toggle));
        }
        else if (value < 100000)
        {
            string thousands = LanguageContext.GetScriptLanguageEntry(TextUtils.thousandsShort);
            // Offset 50 is half of 0.1k. For example, 12,399 becomes 12,349 → "12.3k", where plain
            // rounding would give "12.4k".
            return string.Format("{0:#,.#}" + thousands, (value - 50 * toggle));
        }
        else if (value < 1000000)
        {
            string thousands = LanguageContext.GetScriptLanguageEntry(TextUtils.thousandsShort);
            // Offset 500 is half of 1k. For example, 999,999 becomes 999,499 → "999k"; without the
            // offset it would round to "1000k", a value that belongs to the next band.
            return string.Format("{0:#,.}" + thousands, (value - 500 * toggle));
        }
        else if (value < 10000000)
        {
            string millions = LanguageContext.GetScriptLanguageEntry(TextUtils.millionsShort);
            // Two commas divide by a million, and offset 5,000 is half of 0.01m. For example,
            // 1,234,567 becomes 1,229,567 → "1.23m".
            return string.Format("{0:#,,.##}" + millions, (value - 5000 * toggle));
        }
        else if (value < 100000000)
        {
            string millions = LanguageContext.GetScriptLanguageEntry(TextUtils.millionsShort);
            // Offset 50,000 is half of 0.1m. For example, 12,390,000 becomes 12,340,000 → "12.3m".
            return string.Format("{0:#,,.#}" + millions, (value - 50000 * toggle));
        }
        else if (value < 1000000000)
        {
            string millions = LanguageContext.GetScriptLanguageEntry(TextUtils.millionsShort);
            // Offset 500,000 is half of 1m, so 999,999,999 shows as "999m" rather than "1000m".
            return string.Format("{0:#,,.}" + millions, (value - 500000 * toggle));
        }
        else if (value < 10000000000)
        {
            string billions = LanguageContext.GetScriptLanguageEntry(TextUtils.billionsShort);
            // Three commas divide by a billion, and offset 5,000,000 is half of 0.01b. For
            // example, 2,345,678,901 becomes 2,340,678,901 → "2.34b".
            return string.Format("{0:#,,,.##}" + billions, (value - 5000000 * toggle));
        }
        else if (value < 100000000000)
        {
            string billions = LanguageContext.GetScriptLanguageEntry(TextUtils.billionsShort);
            // Offset 50,000,000 is half of 0.1b. The band's lowest value, 10,000,000,000, becomes
            // 9,950,000,000 → 9.95, which rounds up to "10b", so exact values are not pushed down.
            return string.Format("{0:#,,,.#}" + billions, (value - 50000000 * toggle));
        }
        else if (value < 1000000000000)
        {
            string billions = LanguageContext.GetScriptLanguageEntry(TextUtils.billionsShort);
            // Offset 500,000,000 still fits in int, so this product is computed as int and then
            // widened to long for the subtraction. 999,999,999,999 shows as "999b".
            return string.Format("{0:#,,,.}" + billions, (value - 500000000 * toggle));
        }
        else if (value < 10000000000000)
        {
            // Four commas divide by a trillion, with two decimals for values below 10 trillion.
            string trillions = LanguageContext.GetScriptLanguageEntry(TextUtils.trillionsShort);
            // The offsets from here on are past the int range, so they are long literals. The
            // product with toggle is then computed as long rather than int.
            return string.Format("{0:#,,,,.##}" + trillions, (value - 5000000000 * toggle));
        }
        else if (value < 100000000000000)
        {
            string trillions = LanguageContext.GetScriptLanguageEntry(TextUtils.trillionsShort);
            // Offset 50,000,000,000 is half of 0.1t. For example, 12,390,000,000,000 becomes
            // 12,340,000,000,000 → "12.3t".
            return string.Format("{0:#,,,,.#}" + trillions, (value - 50000000000 * toggle));
        }
        else
        {
            // No upper bound: everything from 100 trillion up to long.MaxValue lands here in whole
            // trillions. Since the commas only scale, the digits are not grouped, and
            // long.MaxValue reads "9223372" followed by the suffix.
            string trillions = LanguageContext.GetScriptLanguageEntry(TextUtils.trillionsShort);
            return string.Format("{0:#,,,,.}" + trillions, (value - 500000000000 * toggle));
        }
    }

    #endregion
}
