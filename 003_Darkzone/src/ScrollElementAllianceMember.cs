/*
 * Fills one alliance member row with name, title icon, power, rank, online status, a
 * sectors-captured count and a last-active time, and opens the compact profile when tapped.
 * SetPlayer does all of this and stores the member's id, so IsPlayer can later match rows to
 * players; UpdateName and UpdateRankDetails refresh single parts afterwards. The current player is
 * handled differently: their row uses local Power instead of NetworkPower, always shows them
 * online, and sets their LastActiveTime to server time so it reads as active now.
 */
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientFramework.Time;

public class ScrollElementAllianceMember : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Localization keys; the captured text takes the scaled count as {0}.
    /// </summary>
    [Translate("Sectors Captured: {0}")]
    public static readonly string TilesCapturedTextTag = "tiles_captured_tag";
    [Translate("Active:")]
    public static readonly string LastOnlineTextTag = "last_online_tag";

    public Text playerName;
    public Image titleIcon;
    public Text playerPower;
    public Text playerRank;
    public Text tilesCaptured;
    public Text outpostsActive;
    public Image background;
    public Button openMenuButton;
    public Image onlineIcon;

    public UnityEngine.Sprite onlineSprite;
    public UnityEngine.Sprite offlineSprite;

    private long playerUID;

    public void SetPlayer(Player player, AllianceMemberMenuPanel allianceMemberMenuPanel)
    {
        playerUID = player.UniqueId;
        playerName.text = player.GetDisplayName();
        playerPower.text = TextUtils.DisplayShortenedValue((player.UniqueId == Player.GetCurrentPlayer().UniqueId) ? player.Power : player.NetworkPower);
        UpdateTitleIcon(player.Title);
        UpdateRankDetails(player);
        SetOnlineStatus(player);

        long quant = player.GetCounterQuantity("alliance_territory_contested");
        // Integer division by 1000, so a counter of 2500 displays 2 and 999 displays 0.
        long displayQuant = quant / 1000;

        string displayText = LanguageContext.GetScriptLanguageEntry(TilesCapturedTextTag);

        // A missing localization entry leaves the label empty instead of passing null to Format.
        tilesCaptured.text = (displayText != null) ? string.Format(displayText, displayQuant) : string.Empty;
        if (player.UniqueId == Player.GetCurrentPlayer().UniqueId)
        {
            // This writes into the Player object itself, not only into the label.
            player.LastActiveTime = TimerManager.GetServerTimeSeconds();
        }

        UpdateTimeDisplay(player.LastActiveTime);

        // The lambda captures this player, so a tap opens the profile of the player passed here.
        openMenuButton.onClick.AddListener(() =>
        {
            OpenMenuOnClick(player, allianceMemberMenuPanel);
        });
    }

    /// <summary>
    /// A null title hides the icon. The mothership leader title gets the defender icon, and any
    /// other title picks debuff or buff from the sign of its first stat's modifier (-5 gives
    /// debuff, 0 gives buff). A title with no stats keeps whatever sprite the icon already had.
    /// </summary>
    private void UpdateTitleIcon(Title title)
    {
        if (title == null)
        {
            titleIcon.gameObject.SetActive(false);
            return;
        }
        else
        {
            titleIcon.gameObject.SetActive(true);
            string motherShipLeaderTitle = AllianceUtils.GetMotherShipLeaderTitle();

            if (title.Subtype.Equals(motherShipLeaderTitle))
            {
                titleIcon.sprite = ResourceManager.GetTitleSpriteResource("icon_title_defender");
            }
            else if (title.stats != null && title.stats.Count > 0)
            {
                titleIcon.sprite =  title.stats[0].Modifier < 0 ? ResourceManager.GetTitleSpriteResource("icon_title_debuff") : ResourceManager.GetTitleSpriteResource("icon_title_buff");
            }
        }
    }

    public void UpdateName(string name)
    {
        playerName.text = name;
    }

    public void UpdateRankDetails(Player player)
    {
        // A member without a rank gets the literal text "Unranked", not a localized entry.
        playerRank.text = player.AllianceRank != null ? BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(player.AllianceRank.GetName()) : "Unranked";
    }

    public void SetBackgroundColour(UnityEngine.Color color)
    {
        background.color = color;
    }

    private void OpenMenuOnClick(Player player, AllianceMemberMenuPanel allianceMemberMenuPanel)
    {
        // Returns quietly when no UI controller exists; otherwise it initializes and shows the
        // shared compact profile.
        UIController controller = UIController.GetUIController();
        if (controller == null)
        {
            return;
        }

        PlayerProfileCompact profileMenu = controller.playerProfileCompact;
        profileMenu.Init(player);
        ActivityManager.Show(profileMenu, false);
    }

    public bool IsPlayer(Player player)
    {
        return IsPlayer(player.UniqueId);
    }

    /// <summary>
    /// Compares against the id stored by SetPlayer, which is 0 until SetPlayer runs.
    /// </summary>
    public bool IsPlayer(long playerUID)
    {
        return playerUID == this.playerUID;
    }

    public void SetOnlineStatus(Player player)
    {
        bool online = player.UniqueId == Player.GetCurrentPlayer().UniqueId || player.Online;
        onlineIcon.sprite = (online) ? onlineSprite : offlineSprite;
    }

    /// <summary>
    /// Picks the coarsest unit that fits the elapsed server seconds: under a minute shows now,
    /// under an hour whole minutes, under a day whole hours, and up to 1000 days whole days;
    /// anything beyond that shows "999+" days. For example, 5400 seconds is 1.5 hours, so TotalDays
    /// is below 1 and the hours entry gets Hours = 1.
    /// </summary>
    private System.TimeSpan UpdateTimeDisplay(long lastActiveTS)
    {
        System.TimeSpan viewTimeLast = System.TimeSpan.FromSeconds(TimerManager.GetServerTimeSeconds() - lastActiveTS);

        if (viewTimeLast.TotalMinutes < 1)
        {
            outpostsActive.text = LanguageContext.GetScriptLanguageEntry(LastOnlineTextTag) + " " + LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);
        }
        else if (viewTimeLast.TotalHours < 1)
        {
            outpostsActive.text = LanguageContext.GetScriptLanguageEntry(LastOnlineTextTag) + " " + string.Format(LanguageContext.GetScriptLanguageEntry("minutes_ago"), viewTimeLast.Minutes);
        }
        else if (viewTimeLast.TotalDays < 1)
        {
            outpostsActive.text = LanguageContext.GetScriptLanguageEntry(LastOnlineTextTag) + " " + string.Format(LanguageContext.GetScriptLanguageEntry("hours_ago"), viewTimeLast.Hours);
        }
        else if (viewTimeLast.TotalDays >= 1 && viewTimeLast.TotalDays <= 1000)
        {
            outpostsActive.text = LanguageContext.GetScriptLanguageEntry(LastOnlineTextTag) + " " + string.Format(LanguageContext.GetScriptLanguageEntry("days_ago"), viewTimeLast.Days);
        }
        else
        {
            outpostsActive.text = LanguageContext.GetScriptLanguageEntry(LastOnlineTextTag) + " " + string.Format(LanguageContext.GetScriptLanguageEntry("days_ago"), "999+");
        }

        return viewTimeLast;
    }
}
