/*
 * Shows another player's profile popup with name, power, HQ level, hero avatar and alliance tag,
 * plus buttons to invite, view the alliance, send a message or block. Init stores the list entry
 * as targetPlayer and fills in what that entry already carries. Spinners stay on until the full
 * player record comes from the player cache, either at once or later through PlayerRetrieved, and
 * PlayerLoaded then fills in the HQ level and avatar. The alliance tag can wait on an
 * AllianceRetrieved event in the same way, with pendingAllianceContainer holding the one container
 * subscribed at a time. Awake wires the buttons, and Init has to run before clicks, since the
 * handlers read targetPlayer and only the message and view-alliance handlers check it for null.
 */
using System;
using BelsaNex.ClientFramework;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileMenu : WindowPanel
{
    // UIController.PlayerProfileMenu
    public Text playerNameHeaderText;
    /// <summary>
    /// Each spinner is switched on by DoInit and off by PlayerLoaded, so it stays visible until the
    /// full player record is in hand.
    /// </summary>
    public Image heroAvatar;
    public Image heroAvatarSpinner;
    public Text hqLabel;
    public Image hqSpinner;
    public Text allianceTagLabel;
    public GameObject allianceContainer;
    public Text powerText;
    public Button viewAllianceButton;
    public Button inviteButton;
    public PlayerProfileSendMessageButton messageButton;

    /// <summary>
    /// PlayerLoaded appends the headquarters level straight after this entry's text with no
    /// separator added in code, so level 7 shows as the entry text followed by 7.
    /// </summary>
    [Translate("HQ Level ", false)]
    public const string hqLevel = "leaderboard_hq_level";
    [Translate("No HQ", false)]
    public const string noHq = "leaderboard_no_hq";

    /// <summary>
    /// Set by DoInit from the list entry passed to Init, not from the fully loaded record; the
    /// click and result handlers all act on this player.
    /// </summary>
    private Player targetPlayer; 

    public PlayerProfileBlockButton blockButton;

    public LitePanel maxPlayersLitePanel;
    public LitePanel alreadyBlockedLitePanel;

    /// <summary>
    /// The alliance container whose AllianceRetrieved currently points at OnAllianceRetrieved, or
    /// null when no tag lookup is pending; it is cleared before any new subscription and when the
    /// event fires, so at most one subscription exists.
    /// </summary>
    private AllianceContainer pendingAllianceContainer;

    public PlayerProfileMenu()
    {
        
    }
    
    /// <summary>
    /// The invite and view-alliance buttons are required here, while the message and block buttons
    /// are optional and get a listener only when they are assigned.
    /// </summary>
    public void Awake()
    {
        inviteButton.onClick.AddListener(OnInviteClicked);
        viewAllianceButton.onClick.AddListener(OnViewAllianceClicked);
        
        if(messageButton != null)
        {
            messageButton.GetButton().onClick.AddListener(OnMessageClicked);
        }

        if(blockButton != null)
        {
            blockButton.GetButton().onClick.AddListener(OnBlockClicked);
        }
    }

    public void Init(Player listPlayer)
    {
        DoInit(listPlayer);
    }

    /// <summary>
    /// Until the full record arrives, the HQ label shows the level text with no number and the
    /// avatar comes from the list entry's HeroIcon. PlayerLoaded overwrites both.
    /// </summary>
    protected void DoInit(Player listPlayer)
    {
        targetPlayer = listPlayer;

        hqLabel.text = LanguageContext.GetScriptLanguageEntry(hqLevel);
        hqSpinner.gameObject.SetActive(true);
        heroAvatarSpinner.gameObject.SetActive(true);
        heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)listPlayer.HeroIcon));

        playerNameHeaderText.text = listPlayer.Name;
        powerText.text = TextUtils.DisplayShortenedValue(listPlayer.NetworkPower);

        // If the record is already cached, PlayerLoaded runs synchronously. Otherwise the view
        // waits for the container's PlayerRetrieved event.
        PlayerContainer container = Player.GetContainer(listPlayer.UniqueId);
        Player player = container.LookupPlayer();
        
        if(player == null)
        {
            container.PlayerRetrieved += OnPlayerRetrieved;
        }
        else
        {
            PlayerLoaded(player);
        }

        // These three steps run immediately, from the list entry and the current player, without
        // waiting for the full record.
        HandleAlliancePanel();
        HandleBlockedPlayer(listPlayer.UniqueId);
        HandleSendMessageButton(listPlayer.UniqueId);
    }

    /// <summary>
    /// Decision table. If both players are in alliances, the tag and the view button show. If only
    /// the viewer is in one, the invite button shows and is clickable only when
    /// AllianceUtils.CanInvite allows it. If only the target is in one, the tag and the view button
    /// show. If neither is, everything is hidden. The invite button is hidden whenever the viewer
    /// has no alliance.
    /// </summary>
    private void HandleAlliancePanel()
    {
        Player currentPlayer = Player.GetCurrentPlayer();

        // if the current player has an alliance
        if(currentPlayer.HasAlliance())
        {
            // and the target does not
            if(!targetPlayer.HasAlliance())
            {
                // disable the alliance container
                allianceContainer.SetActive(false);

                // check if we can Invite
                if (AllianceUtils.CanInvite(currentPlayer, targetPlayer))
                {
                    // enable the invite button
                    inviteButton.gameObject.SetActive(true);
                    inviteButton.interactable = true;
                    viewAllianceButton.gameObject.SetActive(false);
                }
                // otherwise
                else
                {
                    // The invite button stays visible but cannot be clicked, unlike the
                    // no-alliance branch below, where it is hidden.
                    inviteButton.gameObject.SetActive(true);
                    inviteButton.interactable = false;
                    viewAllianceButton.gameObject.SetActive(false);
                }
            }
            else
            {
                // enable the alliance container
                EnableAllianceContainer(currentPlayer);

                // enable the view alliance button  
                viewAllianceButton.gameObject.SetActive(true);

                // disable the invite button
                inviteButton.gameObject.SetActive(false);
            }
        }
        // if the current player has no alliance
        else
        {
            // and the target does not
            if(!targetPlayer.HasAlliance())
            {
                // disable the alliance container
                allianceContainer.SetActive(false);

                // disable the view alliance button
                viewAllianceButton.gameObject.SetActive(false);
            }
            else
            {
                // enable the alliance container
                EnableAllianceContainer(currentPlayer);

                // enable the view alliance button
                viewAllianceButton.gameObject.SetActive(true);
            }

            // in any case, if the current player has no alliance
            // the invite button is always disabled
            inviteButton.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The block button is hidden on the player's own profile, because Show gets false when the
    /// uids match. The limit is checked before the per-target lookup, so at the limit the button is
    /// disabled even for someone not yet blocked. The early returns leave the button as it was.
    /// </summary>
    protected void HandleBlockedPlayer(long targetUid)
    {
        Player player = Player.GetCurrentPlayer();

        if(player == null)
        {
            return;
        }

        if(blockButton == null)
        {
            return;
        }
        
        blockButton.Show(player.UniqueId != targetUid);
        
        // For example, with a limit of 50 and 50 entries in blockedPlayers, the button is disabled
        // without searching for this target.
        if(player.blockedPlayers.Count >= PlayerUtils.GetBlockedPlayerLimit())
        {
            blockButton.Disable();
            return;
        }

        BlockedPlayer blocked = player.blockedPlayers.Find(bp => bp.Target == targetUid);

        if(blocked != null)
        {
            blockButton.Disable();
        }
        else
        {
            blockButton.Enable();
        }
    }

    /// <summary>
    /// Drops any earlier pending subscription first, so a lookup started for a previous target
    /// cannot later write its tag over this one.
    /// </summary>
    private void EnableAllianceContainer(Player currentPlayer)
    {
        if(pendingAllianceContainer != null)
        {
            pendingAllianceContainer.AllianceRetrieved -= OnAllianceRetrieved;
            pendingAllianceContainer = null;
        }
        // Set the color to friendly if both players are in the same alliance, otherwise
        // display in enemy color
        allianceTagLabel.color = currentPlayer.allianceUID.GetUniqueId() == targetPlayer.allianceUID.GetUniqueId() ? TextUtils.friendlyColor : TextUtils.enemyColor;

        // Set the player's alliance tag here
        if(targetPlayer.AllianceTag != null)
        {
            // A cached tag on the player is used directly and no alliance lookup starts.
            allianceTagLabel.text = "[" + targetPlayer.AllianceTag + "]";
        }
        else
        {
            // With no cached tag, the alliance container is consulted. If the alliance isn't
            // loaded yet, the label keeps its previous text until OnAllianceRetrieved runs.
            AllianceContainer container = AllianceUtils.GetAllianceContainer(targetPlayer.allianceUID.GetUniqueId());
            Alliance alliance = container.LookupAlliance();

            // Lookup the alliance now since we dont have the tag cached
            if(alliance == null)
            {
                pendingAllianceContainer = container;
                container.AllianceRetrieved += OnAllianceRetrieved;
            }
            else
            {
                allianceTagLabel.text = "[" + alliance.Tag + "]";
            }
        }

        // enable the alliance container object 
        allianceContainer.SetActive(true);
    }

    /// <summary>
    /// This handler is attached to one pending alliance container at a time and detaches itself when it fires.
    /// </summary>
    private void OnAllianceRetrieved(object sender, EventArgs e)
    {
        if(pendingAllianceContainer != null)
        {
            pendingAllianceContainer.AllianceRetrieved -= OnAllianceRetrieved;
            pendingAllianceContainer = null;
        }
        // The sender is taken to be the retrieved Alliance, and its tag is shown in brackets, for
        // example a tag ABC shows as [ABC].
        Alliance alliance = sender as Alliance;
        allianceTagLabel.text = "[" + alliance.Tag + "]";
    }

    private void OnMessageClicked()
    {
        if(targetPlayer == null)
        {
            return;
        }

        // The profile is hidden after the conversation starts, so the chat view is not covered by
        // this popup.
        ChatUtils.BeginConversation(this, targetPlayer);

        
        // Hide the profile
        gameObject.SetActive(false);
    }

    /// <summary>
    /// If both players share an alliance uid, the alliance information panel opens as a new
    /// activity. Otherwise the join panel for the target's alliance is shown. Either way this popup
    /// is deactivated.
    /// </summary>
    public void OnViewAllianceClicked()
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        
        if(currentPlayer == null)
        {
            return;
        }
        
        // The local variable has the same name as its type, so from here on UIController refers to
        // this instance.
        UIController UIController = UIController.GetUIController();

        if(UIController == null)
        {
            return;
        }

        if(targetPlayer == null)
        {
            LogUtils.LogError("PlayerProfileMenu does not have a targetPlayer set!");
            return;
        }

        // if the current player is viewing his own alliance
        if (currentPlayer.allianceUID.GetUniqueId() == targetPlayer.allianceUID.GetUniqueId())
        {
            AllianceInformationPanel panel = UIController.mainHudPanel.allianceInformationPanel;
            panel.SetAlliance(currentPlayer.allianceUID.GetUniqueId());

            ActivityManager.NewActivity(panel, true);
        }
        else
        {
            // lastly, request display of info for another player's alliance
            AllianceJoinPanel panel = UIController.allianceJoinPanel;
            panel.SetAlliance(targetPlayer.allianceUID.GetUniqueId());

            gameObject.SetActive(false);
            ActivityManager.Show(panel, false);
        }

        // Disable the playerProfileMenu so that we dont stack it on our way to the AllianceInformationPanel
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The popup closes only when Execute returns true. On false, Validate runs again with the same
    /// arguments to get a ValidationResult that AllianceInviteErrors turns into a message.
    /// </summary>
    private void OnInviteClicked()
    {
        Player currentPlayer = Player.GetCurrentPlayer();

        AllianceInviteTask task = new AllianceInviteTask(targetPlayer, currentPlayer.NetworkAlliance);
        if (task.Execute())
        {
            inviteButton.interactable = false;
            // A request that fails later is reported through AllianceInviteErrors, since this
            // popup is deactivated right after this line.
            task.RequestFailedEvent += AllianceInviteErrors.OnInviteRequestFailed;

            // Only on successful validation should we close the popup
            gameObject.SetActive(false);
        }
        else
        {
            AllianceInviteTask.ValidationResult validationResult = AllianceInviteTask.Validate(targetPlayer, currentPlayer.NetworkAlliance, true);
            AllianceInviteErrors.ReportError(validationResult);
        }
    }

    /// <summary>
    /// The handler unsubscribes from the sender's container before comparing ids, so one retrieval
    /// detaches it, and only a player whose uid matches targetPlayer updates the view.
    /// </summary>
    private void OnPlayerRetrieved(object sender, EventArgs e)
    {
        Player player = sender as Player;

        PlayerContainer container = Player.GetContainer(player.UniqueId);
        container.PlayerRetrieved -= OnPlayerRetrieved;

        if(player.UniqueId == targetPlayer.UniqueId)
        {
            PlayerLoaded(player);

            // if we got here from AllianceInformationPanel, remove this delegate to avoid
            // repeated triggers of OnPlayerRetrieved in AllianceInformationPanel
            PlayerEvents playerEvents = PlayerEvents.Get();
            if(playerEvents != null)
            {
                playerEvents.PlayerUpdateEvent -= OnPlayerRetrieved;
            }
        }
    }

    /// <summary>
    /// The parameter hides the field of the same name, so this method reads only the loaded record
    /// passed in. With no Headquarters structure, the label shows the no-HQ text.
    /// </summary>
    private void PlayerLoaded(Player targetPlayer)
    {
        Structure structure = targetPlayer.GetHome().GetStructureByBuildingType(StructureType.Headquarters);

        if(structure != null)
        {
            hqLabel.text = LanguageContext.GetScriptLanguageEntry(hqLevel) + structure.Level;
        }
        else
        {
            hqLabel.text = LanguageContext.GetScriptLanguageEntry(noHq);
        }   
        
        hqSpinner.gameObject.SetActive(false);

        // Check for unset hero icon
        int hero = targetPlayer.HeroIcon;
        // A negative icon, for example -1, is clamped to 0, so the sprite lookup gets the first
        // HeroAvatarType value instead of an out-of-range one.
        if( (hero < 0) )
        {
            hero = 0;
        }
        heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName(
            (HeroAvatarType)hero));
        heroAvatarSpinner.gameObject.SetActive(false);
    }

    /// <summary>
    /// The popup is hidden first. Then, if the session still has a container for the target, the
    /// pending PlayerRetrieved handler is removed so a late retrieval cannot update a closed panel.
    /// </summary>
    public void OnCloseButton()
    {
        // Disable the panel
        gameObject.SetActive(false);

        // Unsubscribe from player events
        GameSession session = GameSession.GetCurrentSession();
        if(session != null)
        {
            PlayerSystemCache playerCache = session.GetPlayerCache();

            // HasContainer is checked first, so GetContainer is only called for a container the
            // cache already holds.
            if (playerCache.HasContainer(targetPlayer.UniqueId))
            {
                PlayerContainer container = playerCache.GetContainer(targetPlayer.UniqueId);
                container.PlayerRetrieved -= OnPlayerRetrieved;
            }
        }
    }

    /// <summary>
    /// An already blocked target opens the already-blocked notice, and a full block list opens the
    /// max-players notice. Only when neither applies is a confirmation box shown, and its answer
    /// goes to OnResultEvent.
    /// </summary>
    public void OnBlockClicked()
    {
        Player player = Player.GetCurrentPlayer();

        BlockedPlayer blocked = player.blockedPlayers.Find(bp => bp.Target == targetPlayer.UniqueId);
        if(blocked != null)
        {
            alreadyBlockedLitePanel.gameObject.SetActive(true);
            return;
        }
        else if(Player.GetCurrentPlayer().blockedPlayers.Count >= PlayerUtils.GetBlockedPlayerLimit())
        {
            maxPlayersLitePanel.gameObject.SetActive(true);
            return;
        }

        // The title and the message are both localized format strings, with the target's display
        // name put in their first placeholder.
        var messageTitle = string.Format(LanguageContext.GetScriptLanguageEntry("player_profile_block_player_title"), targetPlayer.GetDisplayName());
        var message = string.Format(LanguageContext.GetScriptLanguageEntry("player_profile_block_player_message"), targetPlayer.GetDisplayName());
        NotificationBox messageBox;

        messageBox = NotificationBox.Show(messageTitle, message, NotificationStyle.Attention, default(NotificationBoxDisplayType), NotificationButtonStyle.DefaultButtonYes, NotificationButtonStyle.DefaultButtonCancel);

        messageBox.ResultEvent += OnResultEvent;
    }

    /// <summary>
    /// Detaches itself, so each confirmation box triggers at most one block attempt. Only the
    /// default result value is treated as confirmation. After a successful Execute, the block
    /// button is disabled, the message button is restyled and a toast names the target.
    /// </summary>
    private void OnResultEvent(AbstractNotificationBox messageBox, NotificationBoxResult result)
    {
        if (messageBox != null)
        {
            messageBox.ResultEvent -= OnResultEvent;
        }
        //confirm
        if (result == default(NotificationBoxResult))
        {
            var task = new PlayerBlockTask(targetPlayer.UniqueId, targetPlayer.Name, targetPlayer.HeroIcon);

            if(task.Execute() == true)
            {
                blockButton.Disable();
                // The message button is restyled from the current player's block list right after
                // the block task.
                HandleSendMessageButton(targetPlayer.UniqueId);
                var confirmMessageTitle = string.Format(LanguageContext.GetScriptLanguageEntry("player_profile_block_player_confirm_title"), targetPlayer.Name);
                var confirmMessageBody= string.Format(LanguageContext.GetScriptLanguageEntry("player_profile_block_player_confirm_message"), targetPlayer.Name);
                GenericToastPanel.ShowToast(confirmMessageTitle, confirmMessageBody, ToastStyle.Neutral);
            }
        }
    }

    /// <summary>
    /// The button gets UpdateStyle(true) when the target is not in the block list and
    /// UpdateStyle(false) when it is. Without a message button, nothing happens.
    /// </summary>
    protected void HandleSendMessageButton(long targetUid)
    {
        if(messageButton == null)
        {
            return;
        }

        Player player = Player.GetCurrentPlayer();

        BlockedPlayer blocked = player.blockedPlayers.Find(bp => bp.Target == targetUid);
        bool blockedPlayerState = blocked != null;

        messageButton.UpdateStyle(!blockedPlayerState);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
