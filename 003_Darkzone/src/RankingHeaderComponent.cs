/*
 * Fills the header above a rankings list with the current player's own standing in the chosen top
 * list. Init works out which realm is being viewed, falling back to the player's own realm. A
 * shut-down realm gets a notice, another realm gets its name, and the player's own realm gets an
 * alliance or player header. The player header reads one counter per list type and formats it
 * through SetValue. For alliance power, the cached power shown first can later be replaced by a
 * sum of member power once CheckPower's member lookup finishes through MembersRetrieved.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using MeltaTro;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class RankingHeaderComponent : MonoBehaviour
{
    /// <summary>
    /// positionContainer and regionContainer are used as alternatives: each Set method turns one on
    /// and the other off.
    /// </summary>
    public GameObject positionContainer;
    public Text nameText;
    public Text rank;
    public Text powerValue;
    public Image powerIcon;
    public GameObject regionContainer;
    public Text regionNameLabel;

    public void Hide()
    {   
        positionContainer.SetActive(false);
	    regionContainer.SetActive(false);
    }
    
    /// <param name="position">Zero-based index into the ordered result set.</param>
    public void Init(int position, RealmTopListType topListType)
    {
        // Init needs a current player and a realm cache for the viewed realm, and reads both
        // without null checks. Only the realm inside the cache may be null.
        Player player = Player.GetCurrentPlayer();
        long viewingRealmUid = GetCurrentViewingRealmUid();

        RealmController realmController = RealmController.Get();
        RealmCache realmCache = realmController.GetRealmCache(viewingRealmUid);
        Realm realm = realmCache.Realm;

        // The shutdown check comes before the visiting check, so a shutting-down realm shows the
        // notice even when it is the player's own.
        if (realm != null && realm.Shutdown)
        {
            SetShuttingDownRegion();
        }
        else if (viewingRealmUid != player.realmUID.GetUniqueId())
        {
            SetVisitingRegion();
        }
        else
        {
            // Only the two alliance list types go to the alliance header. Every other type,
            // including ones with no case in InitPlayerHeader, goes to the player header.
            switch (topListType)
            {
            case RealmTopListType.AlliancePower:
            case RealmTopListType.AllianceTerritory:
                InitAllianceHeader(position, topListType);
                break;
            default:
                InitPlayerHeader(position, topListType);
                break;
            }
        }
    }

    /// <summary>
    /// Each list type maps to one counter key on the player, and the win-loss ratio is the only
    /// case that reads two counters. A type with no case leaves powerValue as it was but still sets
    /// the rank line.
    /// </summary>
    private void InitPlayerHeader(int position, RealmTopListType topListType)
    {
        Player player = Player.GetCurrentPlayer();
        switch (topListType)
        {
        case RealmTopListType.PlayerPower:
            SetValue(player.Power, topListType);
            break;
        case RealmTopListType.PlayerLocationsDefeated:
            SetValue(player.GetCounterQuantity("defeated_locations"), topListType);
            break;
        case RealmTopListType.PlayerEnemyUnitsDefeated:
            SetValue(player.GetCounterQuantity("units_killed"), topListType);
            break;
        case RealmTopListType.PlayerEnemyPowerDefeated:
            SetValue(player.GetCounterQuantity("units_power_killed"), topListType);
            break;
        case RealmTopListType.PlayerCombatWinLossRatio:
            SetWinLossRatio(player.GetCounterQuantity("player_combat_victories"), player.GetCounterQuantity("player_combat_losses"));
            break;
        case RealmTopListType.PlayerCombatWins:
            SetValue(player.GetCounterQuantity("player_combat_victories"), topListType);
            break;
        case RealmTopListType.PlayerHuntsDefeated:
            SetValue(player.GetCounterQuantity("hunt_locations"), topListType);
            break;
        case RealmTopListType.PlayerPlatinumTiers:
            SetValue(player.GetCounterQuantity("challenge_earn_platinum_tier"), topListType);
            break;
        case RealmTopListType.PlayerGathered:
            SetValue(player.GetCounterQuantity("currency_gathered"), topListType);
            break;
        case RealmTopListType.PlayerGearBought:
            SetValue(player.GetCounterQuantity("items_category_gear_bought"), topListType);
            break;
        case RealmTopListType.PlayerHeroXpEarned:
            SetValue(player.GetCounterQuantity("hero_xp_earned"), topListType);
            break;
        }

        SetPlayerName(position);
    }

    /// <summary>
    /// A player without an alliance gets the unranked alliance text and no value. For territory,
    /// the value comes straight from the cached alliance. For power, CheckPower may replace the
    /// cached value.
    /// </summary>
    private void InitAllianceHeader(int position, RealmTopListType topListType)
    {
        Player player = Player.GetCurrentPlayer();
        if (player.HasAlliance())
        {
            if (topListType == RealmTopListType.AllianceTerritory)
            {
                SetValue(player.NetworkAlliance.Territory, topListType);
                SetAllianceName(player.NetworkAlliance, position, topListType);
                
            }
            else if (topListType == RealmTopListType.AlliancePower)
            {
                SetValue(player.NetworkAlliance.NetworkPower, topListType);
                SetAllianceName(player.NetworkAlliance, position, topListType);
                CheckPower(player);
            }
            SetAllianceName(player.NetworkAlliance, position, topListType);
        }
        else
        {
            SetNoAlliance();
        }
    }

    /// <summary>
    /// There are three paths. With no members cached, it subscribes and starts a lookup. With
    /// members cached but the alliance judged stale by IsAllianceValid, it subscribes and forces a
    /// refresh. Otherwise it sums the cached members' power at once. Both subscribing paths rely on
    /// OnAllianceRetrievedMembers to unsubscribe.
    /// </summary>
    private void CheckPower(Player player)
    {
        AllianceContainer container = AllianceUtils.GetAllianceContainer(player.NetworkAlliance.UID.GetUniqueId());
        if (!container.HasMembersCached())
        {
            // We don't have the members yet, so we need to look them up and update when we get them
            container.MembersRetrieved += OnAllianceRetrievedMembers;
            container.LookupMembers();
        }
        else if (!IsAllianceValid(player.NetworkAlliance))
        {
            container.MembersRetrieved += OnAllianceRetrievedMembers;
            container.ForceMemberRefresh();
        }
        else
        {
            // Get the updated power
            List<Player> members = container.LookupMembers();
            SetValue(Alliance.GetPower(members), RealmTopListType.AlliancePower);
        }
    }

    /// <summary>
    /// The container is found again from the current player's alliance uid so the handler can
    /// detach itself. The sender is cast to the member list, whose summed power replaces the
    /// displayed value.
    /// </summary>
    private void OnAllianceRetrievedMembers(object sender, EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();
        if(player == null)
        {
            return;
        }

        AllianceContainer container = AllianceUtils.GetAllianceContainer(player.NetworkAlliance.UID.GetUniqueId());
        container.MembersRetrieved -= OnAllianceRetrievedMembers;

        List<Player> arr = (List<Player>)sender;
        SetValue(Alliance.GetPower(arr), RealmTopListType.AlliancePower);
    }

    /// <summary>
    /// Returns false when the alliance reports zero power, when there is no session, when no
    /// container is cached, or when the advisory expiry has passed. For example, with LastAccess
    /// 1000 and an expiry of 300 seconds, it is valid at 1299 and stale from 1300.
    /// </summary>
    private bool IsAllianceValid(Alliance alliance)
    {
        // If whatever alliance object we have claims to have 0 power, that means it is not initialized. We're going to default to
        // Looking up the alliance again. 
        if(alliance.NetworkPower == 0)
        {
            return false;
        }

        //check the length of time since we looked it up
        GameSession session = GameSession.GetCurrentSession();

        if(session == null)
            return false;

        AllianceSystemCache allianceCache = session.GetAllianceSystemCache();
        var allianceId = alliance.UID.GetUniqueId();
        if(allianceCache.HasContainer(allianceId))    
        {
            AllianceContainer container = allianceCache.GetContainer(allianceId);

            long currentTime = TimerManager.GetServerTimeSeconds();
            long expiry = container.LastAccess + AllianceContainer.AdvisoryExpiryTimeSeconds;

            if(currentTime >= expiry)
            {
                return false;
            }
        }
        else
        {
            // we don't have the container cached? I can't think of a scenario where this is correct
            return false;
        }

        return true;
    }   

    /// <summary>
    /// The rank is zero-based, so 0 shows as 1 and 4 as 5, while -1 (not on the board) shows as 0.
    /// The line is bold rich text with the rank in orange after the alliance name.
    /// </summary>
    private void SetAllianceName(Alliance alliance, int rank, RealmTopListType topListType)
    {
        positionContainer.SetActive(true);
        regionContainer.SetActive(false);

        string name = alliance.Name;

        // Display the -1 as 0 if they aren't on the leaderboard
        int displayed = rank < 0 ? 0 : rank + 1;

        nameText.gameObject.SetActive(true);
        powerValue.gameObject.SetActive(true);
        nameText.color = Color.white;
        nameText.text = "<b>" + name + ": <color=#FFAC4BFF>" + CostUtils.LargeValueFormat(displayed) + "</color></b>"; 
    }
    
    /// <summary>
    /// Uses the same zero-based conversion as SetAllianceName: -1 shows as 0 and 9 as 10. The rank
    /// follows the localized label in orange bold.
    /// </summary>
    private void SetPlayerName(int rank)
    {
        positionContainer.SetActive(true);
        regionContainer.SetActive(false);

        // Display the -1 as 0 if they aren't on the leaderboard
        int displayed = rank < 0 ? 0 : rank + 1;

        nameText.gameObject.SetActive(true);
        powerValue.gameObject.SetActive(true);
        nameText.color = Color.white;
        nameText.text = LanguageContext.GetScriptLanguageEntry("your_leaderboard_rank_text") + " <color=#FFAC4BFF><b>" + CostUtils.LargeValueFormat(displayed) + "</b></color>"; 
    }

    // Swaps the display from current player rank to the region name
    private void SetVisitingRegion()
    {
	    positionContainer.SetActive(false);
	    regionContainer.SetActive(true);
        
        // The viewed realm is worked out again here rather than passed in from Init, and the
        // realm's name is read from its cache entry.
        long viewingRealmUid = GetCurrentViewingRealmUid();

        // Get the realm's name
        RealmController realmController = RealmController.Get();
        RealmCache realmCache = realmController.GetRealmCache(viewingRealmUid);
        Realm realm = realmCache.Realm;
        regionNameLabel.text = realm.GetName();
    }

    private void SetShuttingDownRegion()
    {
        positionContainer.SetActive(false);
        regionContainer.SetActive(true);
        // The region label is reused for the localized shutdown notice instead of a realm name.
        regionNameLabel.text = LanguageContext.GetScriptLanguageEntry("region_merge_shutting_down");
    }

    private void SetNoAlliance()
    {
        // Set this to display the current player's rank
        positionContainer.SetActive(true);
        regionContainer.SetActive(false);

        nameText.gameObject.SetActive(true);
        nameText.text = LanguageContext.GetScriptLanguageEntry("unranked_alliance_tag");
        nameText.color = TextUtils.inactiveColor;

        // Both the value and the power icon are hidden, so the header shows only the unranked text
        // in the inactive colour.
        powerValue.gameObject.SetActive(false);
        powerIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the realm the world map is viewing, or the player's own realm when there is no
    /// GameScene or the map reports a negative value. A negative value such as -1 gives the
    /// player's realm, while 0 or any larger value is returned as it is.
    /// </summary>
    private long GetCurrentViewingRealmUid()
    {
        long uid = Player.GetCurrentPlayer().realmUID.GetUniqueId();
        
        GameScene gameScene = GameScene.Get();
        if(gameScene == null)
        {
            return uid;
        }

        long viewingRealm = gameScene.worldMapController.worldMapView.GetViewingRealm();

        return viewingRealm < 0 ? uid : viewingRealm;
    }

    /// <summary>
    /// Ratio to two decimals, for example 7 wins and 2 losses give "3.50". Zero losses is treated
    /// as one loss.
    /// </summary>
    private void SetWinLossRatio(long combatVictories, long combatLosses)
    {
        // Float division keeps the fraction: 5 wins and 0 losses give 5.00, and 1 win and 3 losses
        // give 0.33.
        powerValue.text = ((float)combatVictories / Math.Max(1L, combatLosses)).ToString("0.00");
        powerIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Power-style lists show the formatted number with the power icon. Territory and units add a
    /// white localized suffix without the icon. The other counters show the plain number without
    /// the icon. A type with no case here leaves the text and the icon unchanged.
    /// </summary>
    private void SetValue(long toplistValue, RealmTopListType toplistType)
    {
        switch(toplistType)
        {
            case RealmTopListType.PlayerPower:
            case RealmTopListType.AlliancePower:
            case RealmTopListType.PlayerEnemyPowerDefeated:
            {
                this.powerValue.text = CostUtils.LargeValueFormat(toplistValue);
                this.powerIcon.gameObject.SetActive(true);
                break;
            }
            case RealmTopListType.AllianceTerritory:
            {
                this.powerValue.text = CostUtils.LargeValueFormat(toplistValue) + " <color=#FFFFFFFF>" + LanguageContext.GetScriptLanguageEntry("sectors_ranking_text") + "</color>";
                this.powerIcon.gameObject.SetActive(false);
                break;
            }
            case RealmTopListType.PlayerEnemyUnitsDefeated:
            {
                this.powerValue.text = CostUtils.LargeValueFormat(toplistValue) + " <color=#FFFFFFFF>" + LanguageContext.GetScriptLanguageEntry("units_ranking_text") + "</color>";
                this.powerIcon.gameObject.SetActive(false);
                break;
            }
            case RealmTopListType.PlayerLocationsDefeated:
            case RealmTopListType.PlayerCombatWinLossRatio:
            case RealmTopListType.PlayerCombatWins:
            case RealmTopListType.PlayerHuntsDefeated:
            case RealmTopListType.PlayerPlatinumTiers:
            case RealmTopListType.PlayerGathered:
            case RealmTopListType.PlayerGearBought:
            case RealmTopListType.PlayerHeroXpEarned:
            {
                this.powerValue.text = CostUtils.LargeValueFormat(toplistValue);
                this.powerIcon.gameObject.SetActive(false);
                break;
            }
        }
        
    }
}
