/*
 * Drives the map-mode player info popup. PlayerInfoPanel.Init stores the selected city and grid
 * data. Each time the panel is enabled, StartDisplay shows a loading swirl, sets the header and
 * buttons, and runs a player lookup, subscribing to PlayerUpdateEvent only if the lookup task
 * started. An update for the selected player fills PlayerInfoDetailsPanel, which turns the values
 * into localized, color-tagged text. If the target's alliance is not yet available, the swirl
 * stays until an AllianceRetrieved callback supplies the tag.
 */
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using System;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// Display-only part of the popup: it holds the detail widgets and formats each value, does no
/// lookups itself, and is driven by PlayerInfoPanel.
/// </summary>
public class PlayerInfoDetailsPanel : MonoBehaviour
{
    public Image heroImage;
    public Text hqLevelText;
    public GameObject vipPanel;
    public Text vipLevelText;
    public Text powerText;
    public Text activeOutpostsText;
    public Text combatWinsText;
    public Image allianceImage;
    public Text allianceTagText;

    /// <summary>
    /// Each Translate attribute gives the default text for the localization key below it; the {0}
    /// placeholders are filled by string.Format in the setters.
    /// </summary>
    [Translate("HQ Level {0}")]
    public const string hqLevelTag = "player_info_hq_level";

    [Translate("No HQ")]
    public const string noHqTag = "player_info_no_hq";

    [Translate("VIP {0}")]
    public const string vipLevelTag = "player_info_vip_level";

    [Translate("Active Outposts: {0}")]
    public const string activeOutpostsTag = "player_info_active_outposts";

    [Translate("Combat Wins: {0}")]
    public const string combatWinsTag = "player_info_combat_wins";

    [Translate("No Alliance")]
    public const string noAllianceTag = "player_info_no_alliance";

    /// <summary>
    /// With an alliance only the image is shown here and the tag text waits for SetAllianceTag;
    /// without one the tag text becomes a color-tagged No Alliance label.
    /// </summary>
    public void Setup(bool isAlliance)
    {
        vipPanel.SetActive(true);
        combatWinsText.gameObject.SetActive(true);
        if (isAlliance)
        {
            allianceImage.gameObject.SetActive(true);
        }
        else
        {
            allianceImage.gameObject.SetActive(false);
            allianceTagText.text = "<color=#98A6C3>" + LanguageContext.GetScriptLanguageEntry(noAllianceTag) + "</color>";
        }
    }

    public void SetHeroIcon(int heroIconId)
    {
        string spriteName = EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)heroIconId);
        heroImage.sprite = ResourceManager.GetHeroThumbnailSpriteResource(spriteName);
    }

    public void SetHqLevel(int hqLevel)
    {
        // Zero or a negative level counts as no headquarters; with the default text, 12 gives "HQ
        // Level 12".
        if (hqLevel > 0)
        {
            hqLevelText.text = string.Format(LanguageContext.GetScriptLanguageEntry(hqLevelTag), hqLevel);
        }
        else
        {
            hqLevelText.text = LanguageContext.GetScriptLanguageEntry(noHqTag);
        }
    }

    public void SetVip(int vipLevel)
    {
        // The number is wrapped in a color tag before formatting, so with the default text a level
        // of 5 reads "VIP " followed by the colored 5.
        vipLevelText.text = string.Format(LanguageContext.GetScriptLanguageEntry(vipLevelTag), "<color=#FAA94D>" + vipLevel + "</color>");
    }

    public void SetPower(long power)
    {
        powerText.text = CostUtils.LargeValueFormat(power);
    }

    public void SetActiveOutpost(int activeOutposts)
    {
        activeOutpostsText.text = string.Format(LanguageContext.GetScriptLanguageEntry(activeOutpostsTag), "<color=#FAA94D>" + activeOutposts + "</color>");
    }

    public void SetCombatWins(long combatWins)
    {
        // Combat wins are shortened by LargeValueFormat first and then colored, the same way
        // SetVip colors its number.
        combatWinsText.text = string.Format(LanguageContext.GetScriptLanguageEntry(combatWinsTag), "<color=#FAA94D>" + CostUtils.LargeValueFormat(combatWins) + "</color>");
    }

    public void SetAllianceTag(string allianceTag, bool isFriendly)
    {
        // A friendly tag stays plain as "[T]"; any other alliance's tag is wrapped in a color tag
        // as a whole.
        allianceTagText.text = isFriendly ? "[" + allianceTag + "]" : "<color=#FF2717>[" + allianceTag + "]</color>";
    }
}

/// <summary>
/// Panel shown in Map Mode when selecting a player.
/// </summary>
public class PlayerInfoPanel : WindowPanel
{
    public Text headerText;
    public Button sendMessageButton;

    public Button bookmarkButton;

    public Button viewAllianceButton;
    public Button inviteAllianceButton;

    public PlayerInfoDetailsPanel detailsPanel;
    public GameObject detailsLoadingSwirl;

    /// <summary>
    /// Set by SetUpPanel; it only decides whether the send-message button is shown.
    /// </summary>
    Player messagePlayer;
    RealmGridData gridData;
    RealmCity realmCity;

    /// <summary>
    /// Must run before the panel is enabled, because OnEnable goes straight to StartDisplay, which
    /// reads realmCity.player.
    /// </summary>
    public void Init(RealmCity realmCity, RealmGridData gridData)
    {
        this.gridData = gridData;
        this.realmCity = realmCity;

        Player targetPlayer = realmCity.player;
        detailsPanel.Setup(targetPlayer.HasAlliance());
    }

    /// <summary>
    /// Every activation restarts the lookup, so reopening the panel refreshes the details.
    /// </summary>
    public void OnEnable()
    {
        StartDisplay();
    }


    public void StartDisplay()
    {
        // The swirl replaces the details panel until SetPlayerInfo or OnAllianceRetrieved turns
        // loading off.
        ToggleLoading(true);
        SetUpPanel();

        // Start retrieving lookups
        Player currentPlayer = Player.GetCurrentPlayer();
        BelsaNex.ClientUnity.Data.Task.BaseTask playerLookupTask = new PlayerLookupTask(realmCity.player.UniqueId);
        // The update handler is attached only if the lookup task started; otherwise the swirl
        // stays and a warning is logged.
        if (playerLookupTask.Execute())
        {
            // Update our local player copy
            PlayerEvents playerEventHandler = PlayerEvents.Get();
            if (playerEventHandler != null)
            {
                playerEventHandler.PlayerUpdateEvent += OnPlayerUpdateEvent;
            }
        }
        else
        {
            LogUtils.LogWarning("Failed to execute player lookup");
        }

        BelsaNex.ClientUnity.Bookmark.BookmarkManager bookmarkManager = BelsaNex.ClientUnity.Core.GameManager.Instance.BookmarkManager;
        // The bookmark button starts disabled when the city's coordinates are already bookmarked
        // for the current player, matching the duplicate check in StartBookmark.
        bookmarkButton.interactable = !bookmarkManager.ContainsBookmark(currentPlayer, realmCity.city.X, realmCity.city.Y);

    }

    private void ToggleLoading(bool isLoading)
    {
        detailsLoadingSwirl.SetActive(isLoading);
        detailsPanel.gameObject.SetActive(!isLoading);
    }

    /// <summary>
    /// Unsubscribes on the update of the selected player, so an update for another player leaves
    /// the wait in place.
    /// </summary>
    private void OnPlayerUpdateEvent(object sender, EventArgs e)
    {
        PlayerUpdateEventArgs updateEventArgs = e as PlayerUpdateEventArgs;
        // Matching is by UniqueId, so the event's Player object need not be the same instance as
        // realmCity.player.
        if (updateEventArgs.Player.UniqueId == realmCity.player.UniqueId)
        {
            PlayerEvents playerEventHandler = PlayerEvents.Get();
            if (playerEventHandler != null)
            {
                playerEventHandler.PlayerUpdateEvent -= OnPlayerUpdateEvent;
            }
            SetPlayerInfo(updateEventArgs.Player);
        }
    }

    /// <summary>
    /// Runs before the lookup finishes, so it only uses data already on realmCity; without a city
    /// it logs, and the message button follows whatever messagePlayer held before.
    /// </summary>
    public void SetUpPanel()
    {
        if (realmCity != null)
        {
            messagePlayer = realmCity.player;
            headerText.text = realmCity.player.Name;
        }
        else
        {
            LogUtils.Log("No player found for info menu");
        }

        sendMessageButton.gameObject.SetActive(messagePlayer != null);
        DecideAllianceButton();
    }

    /// <summary>
    /// Determine the visibility of the view alliance button and invite alliance button
    /// </summary>
    private void DecideAllianceButton()
    {
        // Outcome by case: when both players are in alliances, View Alliance is shown. When only
        // the current player is in one, Invite is shown, enabled only if AllianceUtils.CanInvite
        // allows it. When only the target is in one, View Alliance is shown. When neither is, both
        // buttons are hidden.
        Player currentPlayer = Player.GetCurrentPlayer();
        // Player has alliance
        if (currentPlayer.HasAlliance())
        {
            // Targeted player does not have alliance
            if (!realmCity.player.HasAlliance())
            {
                // Can invite this target player to alliance
                if (AllianceUtils.CanInvite(currentPlayer, realmCity.player))
                {
                    inviteAllianceButton.gameObject.SetActive(true);
                    inviteAllianceButton.interactable = true;
                    viewAllianceButton.gameObject.SetActive(false);
                }
                else
                {
                    inviteAllianceButton.gameObject.SetActive(true);
                    inviteAllianceButton.interactable = false;
                    viewAllianceButton.gameObject.SetActive(false);
                }
            }
            // Targeted player has alliance. View Alliance.
            else
            {
                inviteAllianceButton.gameObject.SetActive(false);
                viewAllianceButton.gameObject.SetActive(true);
                viewAllianceButton.interactable = true;
            }
        }
        // Player does not have alliance
        else
        {
            // Invite cannot be pressed
            inviteAllianceButton.gameObject.SetActive(false);
            // If the other player has an alliance, view it.
            if (realmCity.player.HasAlliance())
            {
                viewAllianceButton.gameObject.SetActive(true);
                viewAllianceButton.interactable = true;
            }
            // Neither player has an alliance
            else
            {
                viewAllianceButton.gameObject.SetActive(false);
                viewAllianceButton.interactable = false;
            }
        }

    }

    private void SetPlayerInfo(Player targetPlayer)
    {
        detailsPanel.SetHeroIcon(targetPlayer.HeroIcon);

        // The HQ level comes from the home's Headquarters structure, or 0 when there is none,
        // which SetHqLevel shows as no HQ.
        var hqStructure = targetPlayer.GetHome().GetStructureByBuildingType(StructureType.Headquarters);
        detailsPanel.SetHqLevel(hqStructure != null ? hqStructure.Level : 0);

        detailsPanel.SetVip(targetPlayer.GetDisplayVipLevel());
        // Power falls back to NetworkPower when it is 0, so a Power of 0 with a NetworkPower of
        // 8500 shows 8500, formatted.
        detailsPanel.SetPower(targetPlayer.Power != 0 ? targetPlayer.Power : targetPlayer.NetworkPower);
        detailsPanel.SetActiveOutpost(targetPlayer.GetNumOutposts());
        // Player and NPC victory counters are added, so 40 plus 15 shows 55.
        detailsPanel.SetCombatWins(targetPlayer.GetCounterQuantity("player_combat_victories") + targetPlayer.GetCounterQuantity("npc_combat_victories"));

        realmCity.player.HeroIcon = targetPlayer.HeroIcon;
        // The alliance check and NetworkAlliance come from realmCity.player; loading ends at once
        // only when there is no alliance or the alliance is already available.
        if (realmCity.player.HasAlliance())
        {
            Alliance targetAlliance = realmCity.player.NetworkAlliance;
            if (targetAlliance != null)
            {
                detailsPanel.SetAllianceTag(targetAlliance.Tag, IsFriendlyAlliance(targetAlliance.GetUniqueIdObject().GetUniqueId()));
                ToggleLoading(false);
                viewAllianceButton.interactable = true;
            }
            else
            {
                // Without a NetworkAlliance, the container for targetPlayer's alliance id is
                // asked; if it has nothing yet, OnAllianceRetrieved is attached and the swirl
                // stays up until it fires.
                AllianceContainer allianceContainer = AllianceUtils.GetAllianceContainer(targetPlayer.allianceUID.GetUniqueId());
                Alliance alliance = allianceContainer.LookupAlliance();
                if (alliance == null)
                {
                    allianceContainer.AllianceRetrieved += OnAllianceRetrieved;
                }
                else
                {
                    detailsPanel.SetAllianceTag(alliance.Tag, IsFriendlyAlliance(alliance.GetUniqueIdObject().GetUniqueId()));
                    ToggleLoading(false);
                }
            }

        }
        else
        {
            ToggleLoading(false);
        }
    }

    private void OnAllianceRetrieved(object sender, EventArgs e)
    {
        // The retrieved alliance arrives as the event sender; a null or non-Alliance sender only
        // logs a warning and returns before the tag, loading state or subscription change.
        Alliance alliance = sender as Alliance;
        if (alliance == null)
        {
            LogUtils.LogWarning("Alliance does not exist");
            return;
        }
        long allianceUid = alliance.GetUniqueIdObject().GetUniqueId();
        detailsPanel.SetAllianceTag(alliance.Tag, IsFriendlyAlliance(allianceUid));
        ToggleLoading(false);
        viewAllianceButton.interactable = true;
        // The container is fetched again by the alliance's own id to detach this handler, so later
        // retrievals do not rewrite the tag.
        AllianceContainer allianceContainer = AllianceUtils.GetAllianceContainer(allianceUid);
        allianceContainer.AllianceRetrieved -= OnAllianceRetrieved;
    }

    private bool IsFriendlyAlliance(long allianceUid)
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        // False whenever the current player has no alliance id; otherwise true only for an exact
        // id match.
        return currentPlayer.allianceUID.HasUniqueId() && currentPlayer.allianceUID.GetUniqueId() == allianceUid;
    }

    /// <summary>
    /// Returns silently if the UI controller, its march UI, the grid data, the city or its player
    /// is missing; otherwise ChatUtils.BeginConversation is called with this panel and the target
    /// player.
    /// </summary>
    public void StartMessage()
    {
        UIController uiController = UIController.GetUIController();
        if (uiController == null || uiController.marchUI == null)
        {
            return;
        }

        if (gridData == null)
        {
            return;
        }

        if (realmCity == null)
        {
            return;
        }

        Player targetPlayer = realmCity.player;
        if (targetPlayer == null)
        {
            return;
        }

        ChatUtils.BeginConversation(this, targetPlayer);
    }

    /// <summary>
    /// Adds the selected city's tile to the current player's bookmarks, named by
    /// BookmarkUtils.GetTileName from the player's realm id and the coordinates.
    /// </summary>
    public void StartBookmark()
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        BelsaNex.ClientUnity.Bookmark.BookmarkManager bookmarkManager = BelsaNex.ClientUnity.Core.GameManager.Instance.BookmarkManager;

        int targetX = realmCity.city.X;
        int targetY = realmCity.city.Y;

        // A position that is already bookmarked shows an error toast and adds nothing.
        if (bookmarkManager.ContainsBookmark(currentPlayer, realmCity.city.X, realmCity.city.Y))
        {
            string title = LanguageContext.GetScriptLanguageEntry("error_text");
            string message = LanguageContext.GetScriptLanguageEntry(WorldSelectionPanel.BookmarkAlreadyAddedTag);

            GenericToastPanel.ShowToast(title, message, ToastStyle.Error);
            return;
        }

        bookmarkManager.AddBookmark(currentPlayer, new BelsaNex.ClientUnity.Bookmark.Bookmark(targetX, targetY, MeltaTro.Bookmark.BookmarkUtils.GetTileName(currentPlayer.realmUID.GetUniqueId(), targetX, targetY)));

        string successTitle = LanguageContext.GetScriptLanguageEntry("success_text");
        string successMessage = string.Format(LanguageContext.GetScriptLanguageEntry(WorldSelectionPanel.BookmarkAddedTag), targetX, targetY);

        GenericToastPanel.ShowToast(successTitle, successMessage, ToastStyle.Success);
        // Disabling the button after success keeps a second press from reaching the duplicate
        // path.
        bookmarkButton.interactable = false;
    }

    /// <summary>
    /// Hides this panel before showing the alliance join panel set to the target player's alliance
    /// id.
    /// </summary>
    public void OnViewAllianceButtonPress()
    {
        AllianceJoinPanel allianceJoinPanel = UIController.GetUIController().allianceJoinPanel.GetComponent<AllianceJoinPanel>();
        allianceJoinPanel.SetAlliance(realmCity.player.allianceUID.GetUniqueId());
        gameObject.SetActive(false);
        ActivityManager.Show(allianceJoinPanel, false);
    }

    /// <summary>
    /// Returns silently when the UI, the current player, that player's alliance, the city or its
    /// player is missing.
    /// </summary>
    public void InviteToAlliance()
    {
        UIController uiController = UIController.GetUIController();
        if (uiController == null || uiController.marchUI == null)
        {
            return;
        }

        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null)
        {
            return;
        }

        if (!currentPlayer.HasAlliance())
        {
            return;
        }

        if (realmCity == null)
        {
            return;
        }

        Player targetPlayer = realmCity.player;
        if (targetPlayer == null)
        {
            return;
        }

        AllianceInviteTask allianceInviteTask = new AllianceInviteTask(targetPlayer, currentPlayer.NetworkAlliance);
        // When the task starts, the invite button is disabled and request failures go to
        // AllianceInviteErrors.OnInviteRequestFailed.
        if (allianceInviteTask.Execute())
        {
            inviteAllianceButton.interactable = false;
            allianceInviteTask.RequestFailedEvent += AllianceInviteErrors.OnInviteRequestFailed;
            return;
        }
        // When the task does not start, the invite is validated again to get a reason, which
        // AllianceInviteErrors.ReportError shows.
        AllianceInviteTask.ValidationResult validationResult = AllianceInviteTask.Validate(targetPlayer, currentPlayer.NetworkAlliance, true);
        AllianceInviteErrors.ReportError(validationResult);
    }

    public void CloseButton()
    {
        ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return true;
    }

    /// <summary>
    /// Detaches the player-update handler so an update arriving after the panel closes does not
    /// fill it; StartDisplay attaches it again on the next enable.
    /// </summary>
    public void OnDisable()
    {
        PlayerEvents playerEventHandler = PlayerEvents.Get();
        if (playerEventHandler != null)
        {
            playerEventHandler.PlayerUpdateEvent -= OnPlayerUpdateEvent;
        }
    }
}
