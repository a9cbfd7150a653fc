/*
 * Fills a compact player profile panel from a Player, choosing the button set, panel size and
 * alliance row from the profile type. DoInit first writes what the list entry already carries,
 * such as name, power and avatar. It then either fills the rest at once from the cached full
 * record through PlayerLoaded, or shows placeholders and waits for the container's PlayerRetrieved
 * event to call PlayerLoaded later. PlayerLoaded recomputes the profile type, fills HQ, VIP,
 * victories, realm and title, and for allies enables rank-based management buttons. Those buttons
 * send AllianceEditMemberTask requests whose reply handlers rebuild the buttons from the shared
 * targetPlayer and profileType state.
 */
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientFramework.Net.Command;

using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;

using MeltaTro.Data;
using MeltaTro.Localization;
using MeltaTro.UI;
using MeltaTro.Utils;

using Scripts.UI.Wonder;

using BelsaNex.ClientFramework.Time;

/// <summary>
/// targetPlayer, profileType, titleEditButton and titleEditIcon are not declared here, so they come
/// from the base class; most methods below read targetPlayer and profileType rather than taking
/// them as arguments.
/// </summary>
public class PlayerProfileCompact : PlayerProfileBase
{

    public Text playerNameHeaderText;
    public Image heroAvatar;
    public Image heroAvatarSpinner;
    public Text hqLabel;
    public Image hqSpinner;
    public Text allianceTagLabel;
    public Text allianceRankLabel;
    public GameObject allianceContainer;
    public Text powerText;
    public Text combatWinsValue;
    public Text realmName;
    public Text homeRealmName;
    public Text vipStatus;
    public Image vipGlow;

    public GameObject selfButtonContainer;
    public Button selfProfileButton;

    public GameObject enemyButtonContainer;
    public Button enemyProfileButton;

    public GameObject neutralCanInviteButtonContainer;
    public Button neutralCanInviteProfileButton;

    public GameObject neutralCannotInviteButtonContainer;
    public Button neutralCannotInviteProfileButton;

    public GameObject allyButtonContainer;
    public Button allyProfileButton;

    public GameObject allianceLeaderButtonContainer;
    public Button allianceLeaderKickButton;
    public Image allianceLeaderKickSpinner;
    public Button allianceLeaderMakeLeaderButton;
    public Image allianceLeaderMakeLeaderSpinner;
    public Button allianceLeaderPromoteButton;
    public Image allianceLeaderPromoteSpinner;
    public Button allianceLeaderDemoteButton;
    public Image allianceLeaderDemoteSpinner;

    public GameObject defenderSpacer;
    public GameObject titleNameContainer;
    public Text titleNameLabel;
    public Image titleMedal;

    /// <summary>
    /// The panel has three sizes. Self and NeutralCannotInvite get 1000x580, other types get
    /// 1000x690, and once any leader button is active the panel becomes 1415x690. largePanelWidth
    /// is used only in HandleButtonState.
    /// </summary>
    private static float largePanelHeight = 690f;
    private static float smallPanelHeight = 580f;
    private static float largePanelWidth = 1415f;
    private static float smallPanelWidth = 1000f;

    /// <summary>
    /// Kicking goes through this confirmation panel instead of sending a request straight from the
    /// button handler.
    /// </summary>
    public AllianceKickConfirmationPanel kickConfirmationPanel;

    /// <summary>
    /// All five profile buttons share one handler, because UpdateButtonSets leaves at most one of
    /// their containers active. Each of the four leader buttons gets its own handler.
    /// </summary>
    public void Awake()
    {
        OnAwake();

        enemyProfileButton.onClick.AddListener(OnProfileClicked);
        neutralCanInviteProfileButton.onClick.AddListener(OnProfileClicked);
        neutralCannotInviteProfileButton.onClick.AddListener(OnProfileClicked);
        allyProfileButton.onClick.AddListener(OnProfileClicked);
        selfProfileButton.onClick.AddListener(OnProfileClicked);

        allianceLeaderDemoteButton.onClick.AddListener(OnDemoteClicked);
        allianceLeaderPromoteButton.onClick.AddListener(OnPromoteClicked);
        allianceLeaderMakeLeaderButton.onClick.AddListener(OnMakeLeaderClicked);
        allianceLeaderKickButton.onClick.AddListener(OnKickClicked);
    }

    /// <summary>
    /// Starts as NeutralCannotInvite from the list entry alone. PlayerLoaded later replaces the
    /// type with one computed from the full record.
    /// </summary>
    public void Init(Player listPlayer)
    {
        DoInit(listPlayer, PlayerProfileType.NeutralCannotInvite);
    }

    /// <summary>
    /// base.DoInit runs first because every step below reads profileType and targetPlayer.
    /// </summary>
    protected override void DoInit(Player listPlayer, PlayerProfileType profileType)
    {
        base.DoInit(listPlayer, profileType);

        UpdatePanelSize();
        UpdateButtonSets(listPlayer);

        // Only the label prefix is shown here. PlayerLoaded appends the level and hides the
        // spinner once the full record is available.
        hqLabel.text = LanguageContext.GetScriptLanguageEntry("leaderboard_hq_level");
        hqSpinner.gameObject.SetActive(true);
        heroAvatarSpinner.gameObject.SetActive(true);

        // The hero's own icon wins when a hero exists and its icon is 0 or more. Otherwise a
        // positive HeroIcon is used, else 0. For example, no hero and HeroIcon -1 gives 0; a hero
        // with icon 3 gives 3.
        int avatarIndex = -1;
        if (listPlayer.GetHero() != null && listPlayer.GetHero().Icon >= 0)
        {
            avatarIndex = listPlayer.GetHero().Icon;
        }
        else
        {
            avatarIndex = listPlayer.HeroIcon > 0? listPlayer.HeroIcon : 0;
        }
        heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)avatarIndex));

        playerNameHeaderText.text = listPlayer.Name;

        // A positive NetworkPower is preferred. A value of zero or below falls back to the local
        // Power value.
        if(listPlayer.NetworkPower <= 0)
        {
            powerText.text = CostUtils.LargeValueFormat(listPlayer.Power);
        }
        else
        {
            powerText.text = CostUtils.LargeValueFormat(listPlayer.NetworkPower);
        }

        // A null lookup means the full record is not cached yet, so this method shows placeholders
        // and waits for retrieval.
        PlayerContainer container = Player.GetContainer(listPlayer.UniqueId);
        Player cachedPlayerData = container.LookupPlayer();
        if (cachedPlayerData == null)
        {
            // The home realm row is hidden by deactivating the label's parent. The "?" values stay
            // until PlayerLoaded overwrites them.
            homeRealmName.gameObject.transform.parent.gameObject.SetActive(false);
            combatWinsValue.text = "?";
            realmName.text = "?";
            vipStatus.text = "?";

            defenderSpacer.SetActive(false);
            titleEditButton.gameObject.SetActive(false);
            titleNameContainer.SetActive(false);

            // The visible profile button is disabled, so the expanded profile cannot be opened
            // without data; PlayerLoaded switches it back to active. Self has no case here, so its
            // button keeps its current type.
            switch (profileType)
            {
                case PlayerProfileType.Ally:
                    ButtonUtils.ChangeButtonType(ButtonType.Disabled, allyProfileButton);
                    break;
                case PlayerProfileType.Enemy:
                    ButtonUtils.ChangeButtonType(ButtonType.Disabled, enemyProfileButton);
                    break;
                case PlayerProfileType.NeutralCanInvite:
                    ButtonUtils.ChangeButtonType(ButtonType.Disabled, neutralCanInviteProfileButton);
                    break;
                case PlayerProfileType.NeutralCannotInvite:
                    ButtonUtils.ChangeButtonType(ButtonType.Disabled, neutralCannotInviteProfileButton);
                    break;
            }



            // OnPlayerRetrieved removes this subscription itself when the event fires.
            container.PlayerRetrieved += OnPlayerRetrieved;
        }
        else
        {
            // With cached data the panel is filled synchronously, before the alliance and message
            // steps below.
            PlayerLoaded(cachedPlayerData);
        }

        // These run in both branches. In the cached branch PlayerLoaded has already called
        // HandleAlliance, so it runs twice, each time using the current targetPlayer and
        // profileType.
        HandleAlliance();
        HandleBlockedPlayer(listPlayer.UniqueId);
        HandleSendMessageButton(listPlayer.UniqueId);
    }

    /// <summary>
    /// Only an Ally profile gets leader buttons. A higher Position means a higher rank. With the
    /// viewer at 4 and the member at 2, promote (3 &lt; 4), demote (1 &gt; 0 and 2 &lt; 4) and kick
    /// (2 &lt; 4) are all allowed. A member at 3 cannot be promoted (4 &lt; 4 fails), and a member
    /// at 1 cannot be demoted (0 &gt; 0 fails).
    /// </summary>
    private void SetupAllianceButtons(Player targetPlayer)
    {
        if(profileType != PlayerProfileType.Ally)
        {
            return;
        }

        Player currentPlayer = Player.GetCurrentPlayer();
        int currentRankPosition = currentPlayer.AllianceRank.Position;
        // The member's rank is resolved by subtype through AllianceRank.GetRankBySubtype to get
        // the Position compared below.
        AllianceRank memberRank = AllianceRank.GetRankBySubtype(targetPlayer.AllianceRank.Subtype);
        int memberRankPosition = memberRank.Position;
        
        // Make-leader depends only on the viewer's permission, not on either rank.
        bool isButtonActive = Alliance.CheckPermission(currentPlayer, "change_leader");
        HandleButtonState(allianceLeaderMakeLeaderButton, ButtonType.PrimaryActive, isButtonActive);
        // Each spinner is hidden here because this method also runs after a request succeeds or
        // fails.
        allianceLeaderMakeLeaderSpinner.gameObject.SetActive(false);

        isButtonActive = Alliance.CheckPermission(currentPlayer, "promote") && (memberRankPosition + 1 < currentRankPosition);
        HandleButtonState(allianceLeaderPromoteButton, ButtonType.PrimaryActive, isButtonActive);
        allianceLeaderPromoteSpinner.gameObject.SetActive(false);

        isButtonActive = Alliance.CheckPermission(currentPlayer, "demote") && (memberRankPosition - 1 > 0) && (memberRankPosition < currentRankPosition);
        HandleButtonState(allianceLeaderDemoteButton, ButtonType.PrimaryActive, isButtonActive);
        allianceLeaderDemoteSpinner.gameObject.SetActive(false);
        
        isButtonActive = Alliance.CheckPermission(currentPlayer, "kick") && memberRankPosition < currentRankPosition;
        HandleButtonState(allianceLeaderKickButton, ButtonType.SecondaryActive, isButtonActive);
        allianceLeaderKickSpinner.gameObject.SetActive(false);
    }

    /// <summary>
    /// An active button takes the given style. The first active one reveals the leader container
    /// and widens the panel to 1415x690. If no button is active, the container stays as
    /// UpdateButtonSets left it, which is hidden.
    /// </summary>
    private void HandleButtonState(Button button, ButtonType activeButtonType, bool isActive)
    {
        if(isActive)
        {
            ButtonUtils.ChangeButtonType(activeButtonType, button);
            if(!allianceLeaderButtonContainer.activeSelf)
            {
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(largePanelWidth, largePanelHeight);
                allianceLeaderButtonContainer.SetActive(true);
            }
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, button);
        }
    }

    /// <summary>
    /// Reads targetPlayer.NetworkAlliance, so a true argument requires an alliance on the target.
    /// The tag is colored by its relation to the current player, and the text becomes "(TAG) Name".
    /// </summary>
    private void SetAllianceContainer(bool hasAlliance)
    {
        if(hasAlliance)
        {
            allianceContainer.SetActive(true);
            Alliance networkAlliance = targetPlayer.NetworkAlliance;
            allianceTagLabel.color = AllianceUtils.AllianceColor(Player.GetCurrentPlayer(), networkAlliance.Tag);
            allianceTagLabel.text = "(" + networkAlliance.Tag + ") " + networkAlliance.Name;
        }
        else
        {
            allianceContainer.SetActive(false);
        }
    }

    /// <summary>
    /// The width is always reset to the small value here, which undoes the widening from
    /// HandleButtonState until SetupAllianceButtons runs again.
    /// </summary>
    private void UpdatePanelSize()
    {
        if(profileType == PlayerProfileType.NeutralCannotInvite || profileType == PlayerProfileType.Self)
        {
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(smallPanelWidth, smallPanelHeight);
        }
        else
        {
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(smallPanelWidth, largePanelHeight);
        }
    }

    /// <summary>
    /// Each listed type activates exactly its own container and deactivates the rest. The leader
    /// container is always hidden here, and only SetupAllianceButtons can show it again. Only Ally
    /// refreshes the reinforce and trade buttons.
    /// </summary>
    private void UpdateButtonSets(Player targetPlayer)
    {
        switch(profileType)
        {
            case PlayerProfileType.Self:
                selfButtonContainer.SetActive(true);
                allyButtonContainer.SetActive(false);
                enemyButtonContainer.SetActive(false);
                neutralCanInviteButtonContainer.SetActive(false);
                neutralCannotInviteButtonContainer.SetActive(false);
                allianceLeaderButtonContainer.SetActive(false);
                break;
            case PlayerProfileType.Ally:
                allyButtonContainer.SetActive(true);
                HandleReinforceButton(targetPlayer);
                HandleTradeButton(targetPlayer);
                selfButtonContainer.SetActive(false);
                enemyButtonContainer.SetActive(false);
                neutralCanInviteButtonContainer.SetActive(false);
                neutralCannotInviteButtonContainer.SetActive(false);
                allianceLeaderButtonContainer.SetActive(false);
                break;
            case PlayerProfileType.Enemy:
                enemyButtonContainer.SetActive(true);
                selfButtonContainer.SetActive(false);
                neutralCanInviteButtonContainer.SetActive(false);
                neutralCannotInviteButtonContainer.SetActive(false);
                allyButtonContainer.SetActive(false);
                allianceLeaderButtonContainer.SetActive(false);
                break;
            case PlayerProfileType.NeutralCanInvite:
                neutralCanInviteButtonContainer.SetActive(true);
                selfButtonContainer.SetActive(false);
                enemyButtonContainer.SetActive(false);
                neutralCannotInviteButtonContainer.SetActive(false);
                allyButtonContainer.SetActive(false);
                allianceLeaderButtonContainer.SetActive(false);
                break;
            case PlayerProfileType.NeutralCannotInvite:
                neutralCannotInviteButtonContainer.SetActive(true);
                selfButtonContainer.SetActive(false);
                enemyButtonContainer.SetActive(false);
                neutralCanInviteButtonContainer.SetActive(false);
                allyButtonContainer.SetActive(false);
                allianceLeaderButtonContainer.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Self shows the alliance row only if the player has one. Ally and Enemy always show it, and
    /// both neutral types hide it. Only NeutralCanInvite also sets up the invite button.
    /// </summary>
    private void HandleAlliance()
    {
        switch (profileType)
        {
            case PlayerProfileType.Self:
                SetAllianceContainer(targetPlayer.HasAlliance());
                break;
            case PlayerProfileType.Ally:
                SetAllianceContainer(true);
                break;
            case PlayerProfileType.Enemy:
                SetAllianceContainer(true);
                break;
            case PlayerProfileType.NeutralCanInvite:
                SetAllianceContainer(false);
                HandleInviteButton();
                break;
            case PlayerProfileType.NeutralCannotInvite:
                SetAllianceContainer(false);
                break;
        }
    }

    /// <summary>
    /// Does nothing without a UIController. ActivityManager.Back closes the current activity before
    /// the expanded profile opens with the same target and type.
    /// </summary>
    private void OnProfileClicked()
    {
        UIController uiController = UIController.GetUIController();
        if (uiController == null)
        {
            return;
        }

        ActivityManager.Back();

        PlayerProfileExpanded playerProfile = uiController.playerProfileExpanded;
        playerProfile.Init(targetPlayer, profileType);
        ActivityManager.Show(playerProfile, false);
    }

    /// <summary>
    /// Unlike promote and demote, no request is sent here; the modal confirmation panel receives
    /// the target player.
    /// </summary>
    private void OnKickClicked()
    {
        kickConfirmationPanel.Init(targetPlayer);
        ActivityManager.Show(kickConfirmationPanel, PanelType.Modal, false);
    }

    /// <summary>
    /// The sender is the retrieved Player. The handler leaves that player's container before
    /// checking the id, and only a match with the current target fills the panel.
    /// </summary>
    private void OnPlayerRetrieved(object sender, System.EventArgs e)
    {
        Player updatedPlayer = sender as Player;
        PlayerContainer playerContainer = Player.GetContainer(updatedPlayer.UniqueId);
        playerContainer.PlayerRetrieved -= OnPlayerRetrieved;

        if (updatedPlayer.UniqueId == targetPlayer.UniqueId)
        {
            PlayerLoaded(updatedPlayer);

            PlayerEvents playerEvents = PlayerEvents.Get();
            if (playerEvents != null)
            {
                playerEvents.PlayerUpdateEvent -= OnPlayerRetrieved;
            }
        }
    }

    /// <summary>
    /// The parameter shadows the field and is stored into it, so later handlers and button clicks
    /// act on this full record. The type is recomputed against the current player, and the layout
    /// is rebuilt for it.
    /// </summary>
    private void PlayerLoaded(Player targetPlayer)
    {
        this.targetPlayer = targetPlayer;

        profileType = UpdatePlayeProfileType(targetPlayer, Player.GetCurrentPlayer());
        UpdatePanelSize();
        UpdateButtonSets(targetPlayer);
        HandleAlliance();
        HandleTitle(targetPlayer);
        // Re-enables the profile button that DoInit disabled while data was missing. Self is not
        // listed, as in DoInit.
        switch (profileType)
        {
            case PlayerProfileType.Ally:
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, allyProfileButton);
                break;
            case PlayerProfileType.Enemy:
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, enemyProfileButton);
                break;
            case PlayerProfileType.NeutralCanInvite:
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, neutralCanInviteProfileButton);
                break;
            case PlayerProfileType.NeutralCannotInvite:
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, neutralCannotInviteProfileButton);
                break;
        }

        // The HQ level is appended in orange to the prefix. With no HQ structure the "no HQ" entry
        // replaces the label instead.
        Structure hqStructure = targetPlayer.GetHome().GetStructureByBuildingType(StructureType.Headquarters);
        if (hqStructure != null)
        {
            hqLabel.text = LanguageContext.GetScriptLanguageEntry("leaderboard_hq_level") + TextUtils.AddColorTags(hqStructure.Level.ToString(), TextUtils.orangeHex);
        }
        else
        {
            hqLabel.text = LanguageContext.GetScriptLanguageEntry("leaderboard_no_hq");
        }
        hqSpinner.gameObject.SetActive(false);

        vipStatus.text = targetPlayer.GetDisplayVipLevel().ToString();
        // The glow shows if either the field flag or IsVipActive reports VIP.
        vipGlow.enabled = targetPlayer._vip_active || targetPlayer.IsVipActive();

        int avatarIndex = -1;
        if (targetPlayer.GetHero() != null && targetPlayer.GetHero().Icon >= 0)
        {
            avatarIndex = targetPlayer.GetHero().Icon;
        }
        else
        {
            avatarIndex = targetPlayer.HeroIcon > 0 ? targetPlayer.HeroIcon : 0;
        }
        heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)avatarIndex));
        heroAvatarSpinner.gameObject.SetActive(false);

        // Rank and tag text are written only for players in an alliance. Otherwise the labels keep
        // their previous text and rely on HandleAlliance hiding the row.
        if (targetPlayer.HasAlliance())
        {
            allianceRankLabel.text = LanguageContextHelper.GetAllianceRankNameFromMold(targetPlayer.AllianceRank.Subtype);
            allianceTagLabel.text = "(" + targetPlayer.NetworkAlliance.Tag + ") " + targetPlayer.NetworkAlliance.Name;
        }

        // Wins are the sum of the player and NPC combat counters, formatted as a large value.
        long playerVictories = targetPlayer.GetCounterQuantity("player_combat_victories");
        long npcVictories = targetPlayer.GetCounterQuantity("npc_combat_victories");
        long totalVictories = playerVictories + npcVictories;

        combatWinsValue.text = CostUtils.LargeValueFormat(totalVictories);

        // The current realm name comes only from the cache. With no realm id, or with the realm
        // not cached, the label shows the "unknown" entry, and no request is made here.
        if (targetPlayer.realmUID.HasUniqueId())
        {
            RealmCache realmCache = RealmController.Get().GetRealmCache(targetPlayer.realmUID.GetUniqueId());
            if (realmCache.Realm != null)
            {
                realmName.text = realmCache.Realm.GetName();
            }
            else
            {			
                realmName.text = LanguageContext.GetScriptLanguageEntry("unknown_text");
            }
        }
        else
        {
            realmName.text = LanguageContext.GetScriptLanguageEntry("unknown_text");
        }

        // The row is hidden first and shown only when a positive HomeRealm differs from the
        // current realm. For example, realm 12 with home 7 shows the row, while a home of 0 or 12
        // leaves it hidden.
        homeRealmName.gameObject.transform.parent.gameObject.SetActive(false);        
        
        if ((targetPlayer.HomeRealm > 0) && (targetPlayer.realmUID.GetUniqueId() != targetPlayer.HomeRealm))
        {
            RealmCache homeRealmCache = RealmController.Get().GetRealmCache(targetPlayer.HomeRealm);
            if (homeRealmCache.Realm != null)
            {
                homeRealmName.gameObject.transform.parent.gameObject.SetActive(true);
                homeRealmName.text = homeRealmCache.Realm.GetName();
            }
            else
            {
                // The request is sent only if none is already in flight. Either way the handler is
                // subscribed, so the name appears when the cache updates.
                if (!homeRealmCache.IsRequestingRealm())
                {
                    homeRealmCache.RequestRealm();
                }

                homeRealmCache.RealmUpdateEvent += OnRealmReceived;
            }
        }

        // Runs last, after profileType has been recomputed, because it returns early for any type
        // other than Ally.
        SetupAllianceButtons(targetPlayer);
    }

    /// <summary>
    /// The first part displays the target's title. The second part shows the edit button only when
    /// the viewer holds the mothership leader title in the same realm as the target.
    /// </summary>
    private void HandleTitle(Player titlePlayer)
    {
        Title title = titlePlayer.Title;
        string motherShipLeaderTitle = AllianceUtils.GetMotherShipLeaderTitle();

        if(title != null)
        {
            titleNameContainer.SetActive(true);
            titleMedal.gameObject.SetActive(true);
            titleNameLabel.text = LanguageContext.GetServerLanguageEntry(title.Name);

            // The mothership leader title gets the defender medal, orange text and unwrapped
            // overflow. Its edit button is hidden.
            if (title.Subtype.Equals(motherShipLeaderTitle))
            {
                defenderSpacer.SetActive(true);
                titleEditButton.gameObject.SetActive(false);

                titleMedal.sprite = ResourceManager.GetTitleSpriteResource("icon_title_defender");
                titleNameLabel.horizontalOverflow = HorizontalWrapMode.Overflow;
                titleNameLabel.color = TextUtils.orangeColor;
            }
            else
            {
                // Buff or debuff is decided by the sign of the first stat's modifier, with zero
                // counting as a buff. This reads stats[0], so the title needs at least one stat.
                bool isBuff = title.stats[0].Modifier >= 0;
                defenderSpacer.SetActive(false);
                titleMedal.sprite = isBuff? ResourceManager.GetTitleSpriteResource("icon_title_buff") : ResourceManager.GetTitleSpriteResource("icon_title_debuff");
                titleNameLabel.horizontalOverflow = HorizontalWrapMode.Wrap;
                titleNameLabel.color = isBuff? TextUtils.friendlyColor: TextUtils.enemyColor;
            }
        }
        else
        {
            titleNameContainer.SetActive(false);
            titleMedal.gameObject.SetActive(false);
        }

        Player currentPlayer = Player.GetCurrentPlayer(); // for current player title edit button
        if (currentPlayer.Title != null
            && currentPlayer.Title.Subtype.Equals(motherShipLeaderTitle)
            && currentPlayer.realmUID.GetUniqueId() == titlePlayer.realmUID.GetUniqueId())
        {
            bool hasTitle = !(title == null);
            // The edit button appears for any target not holding the leader title. Its icon is the
            // edit icon when the target already has a title, and the plain title icon otherwise.
            if (title == null || !title.Subtype.Equals(motherShipLeaderTitle))
            {
                titleEditButton.gameObject.SetActive(true);
                titleEditButton.Init(titlePlayer, hasTitle);

                titleEditIcon.sprite = hasTitle ? ResourceManager.GetTitleSpriteResource("icon_title_edit") : ResourceManager.GetTitleSpriteResource("icon_title");
            }
        }
    }

    /// <summary>
    /// The handler unsubscribes from the cache that raised the event, then shows the home realm row
    /// with the received name.
    /// </summary>
    private void OnRealmReceived(object sender, System.EventArgs e)
    {
        RealmCache homeRealmCache = sender as RealmCache;
        homeRealmCache.RealmUpdateEvent -= OnRealmReceived;

        homeRealmName.gameObject.transform.parent.gameObject.SetActive(true);
        homeRealmName.text = homeRealmCache.Realm.GetName();
    }


    /// <summary>
    /// The {0} in the warning is replaced with the target's name. The boolean result is not used
    /// here.
    /// </summary>
    public void OnPromoteClicked()
    {
        DoEditMemberTask(targetPlayer, AllianceMemberActionType.Promote, "Failed to promote {0}");
    }

    public void OnDemoteClicked()
    {
        DoEditMemberTask(targetPlayer, AllianceMemberActionType.Demote, "Failed to demote {0}");
    }

    /// <summary>
    /// When Execute returns true, the reply handlers are attached and the matching button is
    /// disabled with its spinner shown until a reply arrives. When it returns false, a warning is
    /// logged and false is returned, which OnMakeLeaderClicked checks.
    /// </summary>
    private bool DoEditMemberTask(Player player, AllianceMemberActionType type, string warningMessage)
    {
        AllianceEditMemberTask editTask = new AllianceEditMemberTask(type, player);
        if(editTask.Execute())
        {
            editTask.RequestReceivedEvent += OnRequestReceivedEvent;
            editTask.RequestFailedEvent += OnRequestFailedEvent;

            Button currentButton = null;
            Image spinner = null;
            switch (type)
            {
                case AllianceMemberActionType.AssignLeader:
                    currentButton = allianceLeaderMakeLeaderButton;
                    spinner = allianceLeaderMakeLeaderSpinner;
                    break;
                case AllianceMemberActionType.Demote:
                    currentButton = allianceLeaderDemoteButton;
                    spinner = allianceLeaderDemoteSpinner;
                    break;
                case AllianceMemberActionType.Promote:
                    currentButton = allianceLeaderPromoteButton;
                    spinner = allianceLeaderPromoteSpinner;
                    break;
                case AllianceMemberActionType.Kick:
                    currentButton = allianceLeaderKickButton;
                    spinner = allianceLeaderKickSpinner;
                    break;
            }

            // currentButton stays null only for action types without a case above, and then no
            // button state changes.
            if(currentButton != null)
            {
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, currentButton);
                spinner.gameObject.SetActive(true);
            }
            return true;
        }
        else
        {
            LogUtils.LogWarning(string.Format(warningMessage, player.Name));
            return false;

        }
    }

    /// <summary>
    /// Non-request senders and alliance cooldown errors are ignored. For any other error a
    /// notification is shown, and the buttons are rebuilt, which restores their styles and hides
    /// the spinners.
    /// </summary>
    private void OnRequestFailedEvent(object sender, System.EventArgs e)
    {
        NetCommandRequest request = sender as NetCommandRequest;
        if (request == null)
        {
            return;
        }
        else if (request.Error == BelsaNex.ClientFramework.Net.Common.Error.AllianceCooldownPeriod)
        {
            return;
        }

        string title = LanguageContext.GetScriptLanguageEntry("error_text");
        string message = ErrorDescriptions.Instance.Get(request.Error);
        NotificationBox.Show(title, message, NotificationStyle.Attention, NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonOk);
        SetupAllianceButtons(targetPlayer);
    }

    /// <summary>
    /// On success the container is hidden and the size reset, and then SetupAllianceButtons may
    /// show and widen the panel again. The rank label shows whatever rank targetPlayer holds at
    /// this point.
    /// </summary>
    private void OnRequestReceivedEvent(object sender, System.EventArgs e)
    {
        allianceLeaderButtonContainer.SetActive(false);
        UpdatePanelSize();
        SetupAllianceButtons(targetPlayer);
        allianceRankLabel.text = LanguageContextHelper.GetAllianceRankNameFromMold(targetPlayer.AllianceRank.Subtype);
    }

    /// <summary>
    /// The leader change is sent only when the dialog returns Okay. If DoEditMemberTask fails, the
    /// two title-lock checks run independently, so both messages can appear.
    /// </summary>
    public void OnMakeLeaderClicked()
    {
        string title = LanguageContext.GetScriptLanguageEntry("alliance_make_leader_title");
        string message = string.Format(LanguageContext.GetScriptLanguageEntry("alliance_make_leader_message"), targetPlayer.Name);
        AbstractNotificationBox messageBox = NotificationBox.Show(title, message, NotificationStyle.Attention, NotificationButtonStyle.DefaultButtonCancel, NotificationButtonStyle.DefaultButtonOk);

        if (messageBox != null)
        {
            messageBox.ResultEvent += delegate (AbstractNotificationBox sender, NotificationBoxResult result)
            {
                if (result == NotificationBoxResult.Okay)
                {
                    if (!DoEditMemberTask(targetPlayer, AllianceMemberActionType.AssignLeader, "Failed to make {0} leader"))
                    {
                        Player player = Player.GetCurrentPlayer();
                        // A title is locked while its GrantedTime is later than the server time
                        // minus the lock time. With a lock of 3600 s and server time 10000, a
                        // title granted at 7000 passes 7000 > 6400 and is still locked.
                        if (player.Title != null && player.Title.GrantedTime > (TimerManager.GetServerTimeSeconds() - WonderUtils.GetTitleLockTime()))
                        {
                            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), LanguageContext.GetScriptLanguageEntry("alliance_leader_must_hold_title"), NotificationStyle.Attention, NotificationBoxDisplayType.Modal, NotificationButtonStyle.DefaultButtonOk);
                        }

                        if (targetPlayer.Title != null && targetPlayer.Title.GrantedTime > (TimerManager.GetServerTimeSeconds() - WonderUtils.GetTitleLockTime()))
                        {
                            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), LanguageContext.GetScriptLanguageEntry("alliance_member_must_hold_title"), NotificationStyle.Attention, NotificationBoxDisplayType.Modal, NotificationButtonStyle.DefaultButtonOk);
                        }
                    }
                }
            };
        }
    }

    /// <summary>
    /// Always returns true for this panel.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }
}
