/*
 * Header row for one of the current player's troop deployments, stationed at a city of player
 * playerId at map point (x, y); the station panel shows it in its donated list. SetHeader stores
 * the owner, the position and the unit list, fills in the name and avatar, and resolves the city
 * name. It takes that name from an alliance member the client already has, or else starts a lookup
 * task and waits for a player update event. The panel registers each unit row through
 * AddUnitComponent, so RecallTroops can destroy those rows with the header once the recall task
 * succeeds.
 */
using MeltaTro.Utils;
using System.Collections.Generic;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Task;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ComponentPanelDonatedTroopHeader : MonoBehaviour
{
    public Button recallButton;
    public Text playerName;
    public Image playerAvatar;
    public Text locationData;
    public Text totalCount;
    private long playerId;
    private int playerAvatarId;
    private long totalTroops;
    private City city;
    private int x;
    private int y;
    private List<Unit> unitList;
    /// <summary>
    /// Unit row objects spawned under this header. AddUnitComponent fills the list and
    /// DestroyUnitComponents destroys the objects in it.
    /// </summary>
    private List<GameObject> unitComponents;

    public void SetHeader(long playerId, int playerAvatar, string text, City city, int x, int y, List<Unit> unitList)
    {
        // Drops references to rows from an earlier use of this header. The row objects themselves
        // are not destroyed here.
        if(unitComponents != null)
        {
            unitComponents.Clear();
        }
        
        this.playerId = playerId;
        this.playerAvatarId = playerAvatar;
        this.city = city;
        this.x = x;
        this.y = y;
        playerName.text = text;
        // Must run after playerId, x and y are set, because both the member search and the city
        // match read them.
        GetCity();
        SetPlayerAvatar();

        this.unitList = unitList;
    }

    public void AddUnitComponent(GameObject unitComponent)
    {
        if(unitComponents == null)
        {
            unitComponents = new List<GameObject>(1);
        }
        unitComponents.Add(unitComponent);
    }

    public void DestroyUnitComponents()
    {
        if (unitComponents == null)
        {
            return;
        }

        for (int i = 0; i < unitComponents.Count; i++)
        {
            GameObject unitObject = unitComponents[i];
            Destroy(unitObject);
        }
    }

    private void SetPlayerAvatar()
    {
        // Negative ids fall back to avatar 0 before the cast to HeroAvatarType.
        if(playerAvatarId < 0)
        {
            playerAvatarId = 0;
        }
        playerAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)playerAvatarId));
    }

    private void GetCity()
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        System.Predicate<Player> predicate =
            delegate (Player searchPlayer)
            {
                return searchPlayer.UniqueId == playerId;
            };
        // First tries the alliance members the client already holds, matched by unique id. A
        // member found with at least one city is used at once.
        Player targetPlayer = AllianceUtils.SearchMember(currentPlayer.allianceUID.GetUniqueId(), predicate, null);
        
        if (targetPlayer != null && targetPlayer.GetCities().Count > 0)
        {
            MemberLoaded(targetPlayer);
            return;
        }

        // Otherwise a lookup task is started and OnPlayerUpdateEvent fills in the city name later.
        // If the task does not pass, nothing subscribes and the location text stays unchanged.
        BaseTask task = new PlayerLookupTask(playerId);
        bool pass = task.Execute();
        if (pass)
        {
            PlayerEvents playerEvents = PlayerEvents.Get();
            if (playerEvents != null)
            {
                playerEvents.PlayerUpdateEvent += new EventHandler(OnPlayerUpdateEvent);
            }
        }
    }

    private void OnPlayerUpdateEvent(object sender, EventArgs e)
    {
        PlayerUpdateEventArgs args = e as PlayerUpdateEventArgs;
        // Updates for other players are ignored and leave the handler subscribed. The first
        // matching update fills the location and unsubscribes; a new EventHandler removes the old
        // one because delegates compare equal by target and method.
        if (args.Player.UniqueId == playerId)
        {
            MemberLoaded(args.Player);
            PlayerEvents playerEvents = PlayerEvents.Get();
            if (playerEvents != null)
            {
                playerEvents.PlayerUpdateEvent -= new EventHandler(OnPlayerUpdateEvent);
            }
        }
    }

    private void MemberLoaded(Player targetPlayer)
    {
        System.Predicate<City> predicate =
            delegate (City searchCity)
            {
                return searchCity.X == x && searchCity.Y == y;
            };
        // Picks the target player's city whose coordinates equal this header's x and y. When none
        // matches, SetCityDetails gets null and leaves the location text as it was.
        City stationedCity = targetPlayer.GetCities().Find(predicate);
        SetCityDetails(stationedCity);
    }

    private void SetCityDetails(City stationedCity)
    {
        if (stationedCity != null)
        {
            // Unity rich text: a city named Harbor at (3, 7) shows the name in white, followed by
            // [3,7].
            locationData.text = "<color=white>" + stationedCity.GetDisplayName() +  "</color> " + "[" + x + "," + y + "]";
        }
    }

    public int GetX()
    {
        return x;
    }

    public int GetY()
    {
        return y;
    }

    public long GetPlayerUid()
    {
        return playerId;
    }

    public List<Unit> GetUnits()
    {
        return unitList;
    }

    public void SetTotalTroopCount(long totalTroops)
    {
        // The raw total is kept so that RecallTroops can hand it to the panel, which subtracts it
        // from its donated count.
        this.totalTroops = totalTroops;
        totalCount.text = TextUtils.DisplayShortenedValue(totalTroops);
    }

    public void RecallTroops()
    {
        BaseTask task = new RecallStationedUnitsTask(city, x, y, playerId);
        bool pass = task.Execute();
        if(pass)
        {
            UIController uIController = UIController.GetUIController();
            // On success the reinforcements panel first updates its counters, then the header and
            // its rows are destroyed. Unity's Destroy takes effect at the end of the frame, so
            // DestroyUnitComponents still runs after it.
            uIController.mainHudPanel.reinforcementsPanel.DestroyDonatedPanelHeader(totalTroops);
            Destroy(gameObject);
            DestroyUnitComponents();
        }
        else
        {
            LogUtils.LogWarning("Failed to recall troops - task error");
        }
    }
}
