/*
 * Context menu for a single alliance member. It shows their stats and offers chat, send resources,
 * send troops and go-to, plus rank actions and kick for viewers ranked above them. Init stores the
 * target, enables send-resources only if the viewer's own home has a GlobalNetwork structure, lays
 * out the buttons by comparing alliance rank positions, and fills the stats, waiting for a player
 * lookup when the data is not cached. Go-to and march actions are handed to one MenuActionCallback
 * at a time, and the previous callback is stopped first. Rank changes go through an
 * AllianceEditMemberTask: success closes the menu and failure shows an error box, while alliance
 * rank events rerun the button layout.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

public class AllianceMemberMenuPanel : WindowPanel
{
    public Text menuHeader;
    public Button sendMessage;
    public Button sendResources;
    public Button sendTroops;
    public Button goTo;
    public Button allianceKick;
    public Button promoteButton;
    public Button demoteButton;
    public Button makeLeaderButton;

    // Player Data
    public GameObject dataPanel;
    public Text hqLevel;
    public Text vipLevel;
    public Text power;
    public Text activeOutposts;
    public Text combatWins;
    public Text alliesHelped;
    public Image heroAvatar;

    // Admin Panel
    public GameObject adminPanel;

    // Other
    public GameObject spinner;
    public AllianceKickConfirmationPanel kickConfirmationPanel;

    /// <summary>
    /// Set only by Init when a non-null player is passed. Every button handler and the rank-event
    /// handler read it.
    /// </summary>
    private Player targetPlayer;
    /// <summary>
    /// The single go-to or march action in progress, replaced only through BeginNewCallback.
    /// </summary>
    private MenuActionCallback callback;

    [Translate("Make Leader")]
    public const string allianceMakeLeaderTitle = "alliance_make_leader_title";
    
    /// <summary>
    /// OnMakeLeader looks these keys up in LanguageContext and fills {0} in the message with the
    /// target's name.
    /// </summary>
    [Translate("Make {0} Alliance Leader?")]
    public const string allianceMakeLeaderMessage = "alliance_make_leader_message";

    public void Awake()
    {
        // Subscribed in Awake, so the rank-change handler is in place before any Init call and
        // stays in place across repeated Init calls.
        PlayerEvents.HandlePlayerEvents(events => { events.AllianceEvent += OnAllianceEvent; });

        sendMessage.onClick.AddListener(SendMessageOnClick);
        sendResources.onClick.AddListener(SendResourcesOnClick);
        sendTroops.onClick.AddListener(SendTroopsOnClick);
        goTo.onClick.AddListener(GoToOnClick);
        allianceKick.onClick.AddListener(AllianceKickOnClick);
        promoteButton.onClick.AddListener(OnPromote);
        demoteButton.onClick.AddListener(OnDemote);
        makeLeaderButton.onClick.AddListener(OnMakeLeader);
    }

    public void Init(Player targetPlayer)
    {
        // A null target leaves the previous target and everything already displayed unchanged.
        if (targetPlayer == null)
        {
            return;
        }

        this.targetPlayer = targetPlayer;
        menuHeader.text = targetPlayer.Name;

        // This check uses the viewer's current home, not the target's.
        if (!Player.GetCurrentHome().HasStructure(StructureType.GlobalNetwork))
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, sendResources);
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, sendResources);
        }

        SetupButtons(targetPlayer);
        SetupPlayerInfo(targetPlayer);
    }

    private void SetupPlayerInfo(Player player)
    {
        // The container lookup decides between two paths: show cached data now, or show
        // placeholders and the spinner until OnPlayerRetrieved fires.
        PlayerContainer container = Player.GetContainer(player.UniqueId);
        Player playerData = container.LookupPlayer();
        
        if (playerData == null)
        {
            alliesHelped.text = "?";
            combatWins.text = "?";
            hqLevel.text = LanguageContext.GetScriptLanguageEntry("leaderboard_hq_level") + "?";
            vipLevel.text = "?";

            dataPanel.SetActive(false);
            spinner.gameObject.SetActive(true);
            
            // Attached to this target's container; the handler removes itself on the first
            // retrieval it receives.
            container.PlayerRetrieved += OnPlayerRetrieved;
        }
        else
        {
            PlayerLoaded(playerData);
        }

        // Power, outposts and avatar come from the Player passed in, so they are filled whether or
        // not the lookup has finished.
        power.text = CostUtils.LargeValueFormat(player.NetworkPower);
        // Shows the larger of the two outpost counts. For example, 2 from GetNumOutposts and 3
        // from NumOutposts displays 3.
        int outpostCount = Math.Max(player.GetNumOutposts(), player.NumOutposts);
        activeOutposts.text = outpostCount.ToString();

        heroAvatar.sprite =
            ResourceManager.GetHeroThumbnailSpriteResource(
                EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType) player.HeroIcon));
    }

    private void OnPlayerRetrieved(object sender, EventArgs e)
    {
        Player player = sender as Player;
        PlayerContainer container = Player.GetContainer(player.UniqueId);
        // The handler unsubscribes before the target check, so a retrieval for a different player
        // still removes it from that player's container.
        container.PlayerRetrieved -= OnPlayerRetrieved;

        // Check if player matches target player
        if (player.UniqueId == targetPlayer.UniqueId)
        {
            PlayerLoaded(player);
            GameSession session = GameSession.GetCurrentSession();
            if (session != null)
            {
                session.GetPlayerEvents().PlayerUpdateEvent -= OnPlayerRetrieved;
            }
        }
    }

    private void PlayerLoaded(Player targetPlayer)
    {
        // Shows the localised prefix followed by the headquarters level. If the target's home has
        // no headquarters, a separate no-HQ string is shown.
        Structure hq = targetPlayer.GetHome().GetStructureByBuildingType(StructureType.Headquarters);
        if (hq != null)
        {
            hqLevel.text = LanguageContext.GetScriptLanguageEntry("leaderboard_hq_level") + hq.Level;
        }
        else
        {
            hqLevel.text = LanguageContext.GetScriptLanguageEntry("leaderboard_no_hq");
        }

        vipLevel.text = targetPlayer.GetDisplayVipLevel().ToString();

        alliesHelped.text =
            CostUtils.LargeValueFormat(targetPlayer.GetCounterQuantity("alliance_members_helped"));

        long userPvpWins = targetPlayer.GetCounterQuantity("player_combat_victories");
        long npcPvpWins = targetPlayer.GetCounterQuantity("npc_combat_victories");
        // Combat wins combine the player-victory and NPC-victory counters. For example, 12 and 30
        // display as the formatted value of 42.
        long allPvpWins = userPvpWins + npcPvpWins;
        combatWins.text = CostUtils.LargeValueFormat(allPvpWins);

        // Show data panel
        dataPanel.SetActive(true);
        spinner.gameObject.SetActive(false);
    }

    private void OnAllianceEvent(object sender, EventArgs e)
    {
        AllianceEventArgs allianceEvent = e as AllianceEventArgs;
        // Only demote, promote and make-leader events re-run the layout; other alliance event
        // types leave the buttons as they are.
        switch (allianceEvent.EventType)
        {
            case AllianceEventType.MemberDemote:
            case AllianceEventType.MemberPromote:
            case AllianceEventType.MemberMakeLeader:
                // Recheck buttons
                SetupButtons(targetPlayer);
                break;
        }
    }

    private void SetupButtons(Player targetPlayer)
    {
        Player player = Player.GetCurrentPlayer();
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();

        // The code treats a larger Position as a higher rank. The admin buttons appear only when
        // the viewer's position is strictly greater than the target's.
        int playerPosition = player.AllianceRank.Position;
        int targetPosition = targetPlayer.AllianceRank.Position;

        // Check for admin
        if (playerPosition <= targetPosition)
        {
            // The panel is 1000 wide without the admin column and 1410 wide with it.
            rectTransform.sizeDelta = new Vector2(1000, rectTransform.sizeDelta.y);
            adminPanel.SetActive(false);
        }
        else
        {
            rectTransform.sizeDelta = new Vector2(1410, rectTransform.sizeDelta.y);

            // Check; do buttons
            bool active = Alliance.CheckPermission(player, "change_leader");
            HandleButtonState(makeLeaderButton, ButtonType.PrimaryActive, active);
            // Promotion must leave the target strictly below the viewer. With the viewer at 4, a
            // target at 2 gives 3 < 4 and the button is enabled; a target at 3 gives 4 < 4, which
            // is false, so it is disabled.
            active = Alliance.CheckPermission(player, "promote") && targetPosition + 1 < playerPosition;
            HandleButtonState(promoteButton, ButtonType.PrimaryActive, active);
            // Demotion must leave the target at a position above 0. A target at 2 gives 1 > 0 and
            // the button is enabled; a target at 1 gives 0 > 0, which is false, so it is disabled.
            active = Alliance.CheckPermission(player, "demote") && targetPosition - 1 > 0;
            HandleButtonState(demoteButton, ButtonType.PrimaryActive, active);
            active = Alliance.CheckPermission(player, "kick");
            HandleButtonState(allianceKick, ButtonType.SecondaryActive, active);
        }
    }

    /// <summary>
    /// Any enabled button switches the admin panel on. This method never switches it off, so when
    /// all four buttons are disabled the panel keeps whatever state it had before.
    /// </summary>
    private void HandleButtonState(Button button, ButtonType activeButtonType, bool isActive)
    {
        if (isActive)
        {
            adminPanel.SetActive(true);
            ButtonUtils.ChangeButtonType(activeButtonType, button);
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, button);
        }
    }

    #region Button Callbacks

    private void SendMessageOnClick()
    {
        // Start the chat
        ChatUtils.BeginConversation(this, targetPlayer);
    }

    private void SendResourcesOnClick()
    {
        BeginNewCallback(targetPlayer, new SendResourcesMenuOption());
    }

    private void SendTroopsOnClick()
    {
        BeginNewCallback(targetPlayer, new SendTroopsMenuOption());
    }

    private void GoToOnClick()
    {
        BeginNewCallback(targetPlayer, new GoToMenuOption());
    }

    private void BeginNewCallback(Player player, MenuActionCallback newCallback)
    {
        // Stopping the previous callback removes its event subscriptions, so an earlier go-to or
        // march cannot act after a new choice is made.
        if (callback != null)
        {
            callback.Stop();
        }

        this.callback = newCallback;
        callback.Start(player);
    }

    private void OnMakeLeader()
    {
        string title = LanguageContext.GetScriptLanguageEntry(allianceMakeLeaderTitle);
        string body = string.Format(LanguageContext.GetScriptLanguageEntry(allianceMakeLeaderMessage), targetPlayer.Name);
        AbstractNotificationBox messageBox = NotificationBox.Show(title, body, NotificationStyle.Attention, NotificationButtonStyle.DefaultButtonCancel, NotificationButtonStyle.DefaultButtonOk);
        if (messageBox != null)
        {
            // The task runs only when the box closes with Ok; any other result does nothing.
            messageBox.ResultEvent += (messageBoxClosed, result) =>
            {
                if (result == NotificationBoxResult.Ok)
                {
                    DoEditMemberTask(targetPlayer, AllianceMemberActionType.AssignLeader, "Failed to make {0} leader");
                }
            };
        }
    }

    private void OnPromote()
    {
        DoEditMemberTask(targetPlayer, AllianceMemberActionType.Promote, "Failed to promote {0}");
    }

    private void OnDemote()
    {
        DoEditMemberTask(targetPlayer, AllianceMemberActionType.Demote, "Failed to demote {0}");
    }

    private void AllianceKickOnClick()
    {
        kickConfirmationPanel.Init(targetPlayer);
        ActivityManager.Show(kickConfirmationPanel);
    }

    private void DoEditMemberTask(Player player, AllianceMemberActionType type, string warningMessage)
    {
        AllianceEditMemberTask task = new AllianceEditMemberTask(type, player);
        // Handlers are attached only when Execute reports that the request was sent. Otherwise a
        // warning with the target's name is logged and nothing is shown to the user.
        if (task.Execute())
        {
            task.RequestReceivedEvent += OnRequestReceivedEvent;
            task.RequestFailedEvent += OnRequestFailedEvent;
        }
        else
        {
            LogUtils.LogWarning(string.Format(warningMessage, player.Name));
        }
    }

    private void OnRequestFailedEvent(object sender, EventArgs e)
    {
        NetCommandRequest request = sender as NetCommandRequest;
        if (request == null)
        {
            return;
        }
    
        // Ignore if this request failed due to authorization error, request is retried
        if (request.Error == BelsaNex.ClientFramework.Net.Common.Error.ReLoginRequired)
        {
            return;
        }

        string errorHeader = LanguageContext.GetScriptLanguageEntry("error_text");
        // The error text is chosen by the request's error code.
        string errorBody = ErrorDescriptions.Instance.Get(request.Error);
        NotificationBox.Show(errorHeader, errorBody, NotificationStyle.Attention, NotificationBoxDisplayType.Small,
            NotificationButtonStyle.DefaultButtonOk);
    }

    private void OnRequestReceivedEvent(object sender, EventArgs e)
    {
        // A successful rank change closes this menu by stepping back in the activity stack.
        ActivityManager.Back();
    }

    public void CloseOnClick()
    {
        ActivityManager.Back();
    }

    #endregion

    public override bool BlockInput()
    {
        return true;
    }
}
