/*
 * Drives a HUD badge that counts the player's active buffs and toggles separate shield,
 * nuke-debuff and title indicators. Start subscribes to player buff events, city and city-buff
 * events and network notifications, then draws the initial state, and OnDestroy removes the same
 * handlers. Each handler refreshes only the indicators its event can affect. The count comes from
 * GetNumBuffs, which keeps the player's buffs from counted sources, adds one for each active city
 * defense, and collapses a fully held compound boost set into a single entry.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class BuffsHUDPanel : MonoBehaviour
{
    /// <summary>
    /// Container that is shown or hidden as a whole; buffNumber holds the count text inside it.
    /// </summary>
    public GameObject buffNumberPanel;
    public Text buffNumber;
    public GameObject shieldIndicator;
    public GameObject nukeDebuffIndicator;
    public GameObject titleIndicator;
    public Image titleIcon;

    // Use this for initialization
    void Start()
    {
        // register for player buff updates
        Player player = Player.GetCurrentPlayer();
        if (player != null)
        {
            player.BuffManager.BuffEvent += OnBuffEvent;
        }

        // City and city-buff events come through PlayerEvents, separately from the player's own
        // BuffManager event.
        PlayerEvents.HandlePlayerEvents(events =>
        {
            events.CityBuffEvent += OnCityBuffEvent;
            events.CityEvent += OnCityEvent;
        });

        // register for notifications
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            session.NetworkEventHandler.NotificationEvents += OnNotificationEvent;
        }
        
        // update the buff count
        UpdateBuffNumberIndicator();
        ToggleShieldIndicator();
        ToggleNukeDebuffIndicator();
        ToggleTitleIndicator(player.Title?.Subtype);
    }

    private void OnCityEvent(object sender, System.EventArgs e)
    {
        // Skips events that arrive after the component has been destroyed but before OnDestroy
        // unsubscribed it.
        if(this.IsDestroyed())
        {
            return;
        }

        CityEventArgs args = (CityEventArgs)e;
        CityEventType eventType = args.EventType;

        // Relocating the city clears the title indicator, the same as a revoked title.
        if(eventType == CityEventType.CityRelocated)
        {
            ToggleTitleIndicator(null);
        }
    }

    // BUFF GAIN / EXPIRE EVENTS
    private void OnBuffEvent(object sender, System.EventArgs e)
    {
        if(this.IsDestroyed())
        {
            return;
        }

        // A buff gain or expiry can change both the count and whether a nuke-sourced debuff is
        // active.
        UpdateBuffNumberIndicator();
        ToggleNukeDebuffIndicator();
    }

    private void OnCityBuffEvent(object sender, System.EventArgs e)
    {
        UpdateBuffNumberIndicator();
        ToggleShieldIndicator();
    }

    // NOTIFICATION EVENTS
    private void OnNotificationEvent(object sender, System.EventArgs e)
    {
        NetworkNotificationEvent notificationEvent = (NetworkNotificationEvent)e;
        BaseNotification notification = notificationEvent.BaseNotification;

        // Only Misc notifications for a granted or revoked title matter here; all others are
        // ignored.
        if (notification.NotificationType == NotificationType.Misc)
        {
            if (notification.source == NotificationSource.TitleRevoked ||
                notification.source == NotificationSource.TitleGranted)
            {
                if (notification.source == NotificationSource.TitleGranted)
                {
                    // A granted title carries its subtype, which selects the icon; a revoked one
                    // simply hides the indicator.
                    TitleGrantedMiscNotification titleNotification = (TitleGrantedMiscNotification)notification;
                    ToggleTitleIndicator(titleNotification.titleSubtype);
                }
                else if (notification.source == NotificationSource.TitleRevoked)
                {
                    ToggleTitleIndicator(null);
                }
            }
        }
    }


    private void ToggleShieldIndicator()
    {
        // The shield belongs to the home city, not to the player's buff list.
        City player_home = Player.GetCurrentHome();

        shieldIndicator.SetActive(player_home.HasShield());
    }

    private void ToggleNukeDebuffIndicator()
    {
        var buffs = Player.GetCurrentPlayer().GetBuffManager().GetBuffs();
        // Shows the indicator as soon as any buff has the Nuke source and stops searching; it is
        // hidden only after no buff matched.
        foreach (Buff buff in buffs)
        {
            if (buff.Source == (int)BuffSourceType.Nuke) 
            {
                nukeDebuffIndicator.SetActive(true);
                return;
            }
        }
        nukeDebuffIndicator.SetActive(false);
    }

    public void UpdateBuffNumberIndicator()
    {
        int numBuffs = GetNumBuffs();
        // Zero hides the badge, 1 to 9 shows the digit, and 10 or more shows the capped text, e.g.
        // 12 buffs display as "9+".
        if (numBuffs <= 0)
        {
            buffNumberPanel.SetActive(false);
        }
        else if (numBuffs > 0 && numBuffs < 10)
        {
            buffNumberPanel.SetActive(true);
            buffNumber.text = numBuffs.ToString();
        }
        else
        {
            buffNumberPanel.SetActive(true);
            // For now limit it to "9+"
            buffNumber.text = "9+";
        }
    }
    
    // buff count minus research and admin source
    private int GetNumBuffs()
    {
        Player player = Player.GetCurrentPlayer();
        // With no player or no home city there is nothing to count, so the badge is hidden.
        if (player == null)
        {
            return 0;
        }

        City player_home = player.GetHome();
        if (player_home == null)
        {
            return 0;
        }

        var playerBuffs = player.BuffManager.GetBuffs();
        var buffCount = GetFilteredBuffCount(playerBuffs);

        // Add shield buff to counter
        if (player_home.HasShield())
        {
            buffCount++;
        }
        
        // Add anti-scout to counter
        if (player_home.HasAntiScout())
        {
            buffCount++;
        }

        if (player_home.HasFakeArmy())
        {
            buffCount++;
        }

        List<BuffType> playerBuffList = GenerateListOfBuffTypes(playerBuffs);

        // If every subtype of a compound set is held, the set counts as one buff: with a
        // three-entry set all present, 3 - 1 = 2 is subtracted.
        if (PlayerHasCompoundBuff(playerBuffList, BuffPanel.defenseBoostSubtypes))
        {
            buffCount -= BuffPanel.defenseBoostSubtypes.Length - 1;
        }

        if (PlayerHasCompoundBuff(playerBuffList, BuffPanel.attackBoostSubtypes))
        {
            buffCount -= BuffPanel.attackBoostSubtypes.Length - 1;
        }

        return buffCount;
    }

    /// <summary>
    /// Counts buffs whose source is not None, Research, Admin or Nuke; nuke debuffs are shown by
    /// their own indicator instead.
    /// </summary>
    private int GetFilteredBuffCount(List<Buff> buffsList)
    {
        int count = 0;
        for (int i = 0; i < buffsList.Count; i++)
        {
            BuffSourceType sourceType = (BuffSourceType)buffsList[i].Source;
            if (sourceType == BuffSourceType.None ||
                sourceType == BuffSourceType.Research ||
                sourceType == BuffSourceType.Admin ||
                sourceType == BuffSourceType.Nuke)
            {
                continue;
            }

            count++;
        }

        return count;
    }

    /// <summary>
    /// Returns true only when every entry of compoundList is present; an empty compoundList also
    /// returns true.
    /// </summary>
    private bool PlayerHasCompoundBuff(List<BuffType> playerBuffList, BuffType[] compoundList)
    {
        foreach(BuffType buff in compoundList)
        {
            if (!playerBuffList.Contains(buff)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Maps each buff's subtype to a BuffType in list order, including buffs that
    /// GetFilteredBuffCount skips.
    /// </summary>
    private List<BuffType> GenerateListOfBuffTypes(List<Buff> buffsList)
    {
        List<BuffType> typeList = new List<BuffType>();
        for (int i = 0; i < buffsList.Count; i++)
        {
            typeList.Add(EnumUtils.GetBuffType(buffsList[i].Subtype));
        }

        return typeList;
    }

    private void ToggleTitleIndicator(string titleSubtype)
    {
        // A null or empty subtype hides the indicator; otherwise the indicator is shown and an
        // icon is chosen.
        if(!string.IsNullOrEmpty(titleSubtype))
        {
            titleIndicator.SetActive(true);

            string mothershipLeaderTitle = MeltaTro.Utils.AllianceUtils.GetMotherShipLeaderTitle();

            // The mothership leader title has a fixed defender icon instead of one derived from
            // its stats.
            if(titleSubtype.Equals(mothershipLeaderTitle))
            {
                titleIcon.sprite = ResourceManager.GetTitleSpriteResource("icon_title_defender");
            }
            else
            {
                TitleMold titleMold = BelsaNex.ClientUnity.Data.MoldManager.Get().GetMold<TitleMold>(titleSubtype);
                BelsaNex.ClientUnity.Data.StatMold[] molds = titleMold.stats;

                // The sign of the first stat's modifier picks the icon: above 0 is a buff, 0 or
                // below is a debuff. A mold with no stats leaves the previous sprite in place.
                if (molds != null && molds.Length > 0)
                {
                    bool isBuff = molds[0].modifier > 0;
                    titleIcon.sprite = isBuff ? ResourceManager.GetTitleSpriteResource("icon_title_buff") : ResourceManager.GetTitleSpriteResource("icon_title_debuff");
                }
            }
        }
        else
        {
            titleIndicator.SetActive(false);
        }
    }

    /// <summary>
    /// Removes exactly the handlers that Start added, so the events hold no references to this
    /// destroyed panel.
    /// </summary>
    private void OnDestroy()
    {
        // unregister for player buff updates
        Player player = Player.GetCurrentPlayer();
        if (player != null)
        {
            player.BuffManager.BuffEvent -= OnBuffEvent;
        }

        PlayerEvents.HandlePlayerEvents(events =>
        {
            events.CityBuffEvent -= OnCityBuffEvent;
            events.CityEvent -= OnCityEvent;
        });

        // unregister for notifications
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            session.NetworkEventHandler.NotificationEvents -= OnNotificationEvent;
        }
    }
}
