/*
 * Shows one alliance's details, member list and bulletin board in a window. A caller sets the
 * alliance id with SetAlliance before the panel is enabled. OnEnable then puts placeholders in the
 * header, looks the alliance up through its AllianceContainer, subscribes to player alliance
 * events and network notifications, and starts a repeating member refresh. Once an Alliance object
 * is known, PopulatePanel fills the header and asks for members. Members come either from the
 * container's cached list or through its MembersRetrieved event, and each player becomes one
 * scroll row. Later events and notifications patch single rows or header fields in place, and
 * OnDisable removes the subscriptions and the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro;
using MeltaTro.Data;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientFramework.Time;
using UI.Windows.Alliance;
using System;
using System.Linq;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data;

/// <summary>
/// Example usage.
/// <p>
/// <code>
/// AllianceInformationPanel panel = UIController.GetUIController().allianceInformationPanel;
/// long allianceUid = 1539107000155000000 / 100; // 1539107000155 
/// panel.SetAlliance(allianceUid);
/// ActivityManager.Show(panel);
/// </code>
/// </p>
/// </summary>
public class AllianceInformationPanel : WindowPanel
{
    public Text allianceName;
    public Text alliancePower;
    public Text allianceNumMembers;
    public Text allianceMembershipType;
    public Image allianceMembershipTypeIcon;
    public Text allianceDescription;
    public Image allianceImage;
    public Image allianceImageSpinner;
    public Text allianceSectors;
    public Text allianceNumPacts;
    public Button settingsButton;
    public Button napButton;
    public AllianceMothershipButton mothershipButton;

    public GameObject allianceMemberScrollPrefab;
    public Transform scrollView;
    public Sprite closedMembershipSprite;
    public Sprite inviteMembershipSprite;
    public Sprite openMembershipSprite;

    public AllianceMemberMenuPanel allianceMemberMenuPanel;
    public AllianceSettingsMenuPanel allianceSettingsMenuPanel;
    public AllianceEditBulletinBoardPanel allianceEditBulletinBoardPanel;

    public GameObject allianceDetailsPanel;
    public GameObject loadingSwirlPanel;

    /// <summary>
    /// Localization key for the placeholder shown when the alliance has no bulletin board text; the
    /// attribute holds the default wording.
    /// </summary>
    [Translate("This is your private Bulletin Board. Use it to post short notices for your Alliance. Only Alliance members will see this.")]
    public static readonly String noMotd = "alliance_motd_no_text";
    public Scrollbar motdScrollbar;
    public Text motdText;
    public Text motdTime;

    public Button motdEdit;
    public GameObject motdEditArrows;

    // Pips
    public GameObject pipContainer;
    public Image[] pips;
    public Sprite activePipSprite;
    public Sprite inactivePipSprite;

    /// <summary>
    /// Row objects currently in the member list, in the order PopulateMembers created them.
    /// KickPlayer and FindAllianceMemberElement search this list, so any row added to the scroll
    /// view has to be added here too.
    /// </summary>
    private List<GameObject> scrollElements = new List<GameObject>();
    private long allianceUid;
    private Alliance alliance;
    /// <summary>
    /// Set by SetAlliance when the id differs from the previous one. RequestAllianceMembers
    /// consumes it once to force a server refresh instead of using the container's cached members.
    /// </summary>
    private bool newAlliance;

    // How often are the members of the alliance refreshed (in minutes). 
    public int updateRateMinutes;
    /// <summary>
    /// Server time in seconds of the last PopulateMembers call, used with updateRateMinutes to
    /// decide when cached members are stale. For example, with a rate of 5 and a last update at
    /// 1000, cached members are reused until server time passes 1300.
    /// </summary>
    private long lastUpdateTime;

    /// <summary>
    /// PlayerPrefs key that holds 1 once the player has clicked the bulletin board edit button;
    /// while it reads 0 the hint arrows are shown.
    /// </summary>
    public const string MotdEditButtonUsedKey = "AllianceInformationPanel.motdEditButonUsed";

    /// <summary>
    /// Must be called before the panel is enabled, because OnEnable refuses to load with an id of
    /// 0. Clearing the cached alliance makes the next OnEnable look it up again. Passing the same
    /// id again leaves newAlliance unchanged, so a forced member refresh that has not yet happened
    /// still happens.
    /// </summary>
    public void SetAlliance(long allianceUid)
    {
        if (this.allianceUid != allianceUid)
        {
            this.newAlliance = true;
        }

        this.allianceUid = allianceUid;
        this.alliance = null;
    }

    /// <summary>
    /// Hooks the button and scrollbar listeners; unlike the subscriptions made in OnEnable, these
    /// are not removed in OnDisable.
    /// </summary>
    public void Awake()
    {
        settingsButton.onClick.AddListener(OnSettingsButtonClick);
        napButton.onClick.AddListener(OnNapButtonClick);

        motdScrollbar.onValueChanged.AddListener((value) =>
        {
            MotdValueChanged(value);
        });

        motdEdit.onClick.AddListener(OnMotdEditButtonClick);
    }

    public void OnEnable()
    {
        // Without an id there is nothing to look up, so no handlers or timer are registered and
        // the panel keeps whatever it showed before.
        if (allianceUid == 0)
        {
            LogUtils.LogError("Alliance UID has not been set!");
            return;
        }

        // Placeholders go in first so values from a previously shown alliance are not visible
        // while RequestAlliance waits.
        ResetPanelDetails();

        RequestAlliance(allianceUid);

        PlayerEvents.HandlePlayerEvents((PlayerEvents events) =>
        {
            events.AllianceEvent += OnAllianceEvent;
        });

        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            session.NetworkEventHandler.NotificationEvents += OnNotificationEvent;
        }

        // how often we want to refresh alliance members
        if (!this.IsInvoking("ForceMembersRefresh"))
        {
            InvokeRepeating("ForceMembersRefresh", updateRateMinutes * 60, updateRateMinutes * 60);
        }

        mothershipButton.Init(allianceUid);
    }

    public void OnDisable()
    {
        // Destroys the member rows so the next OnEnable starts with an empty list.
        UnityUtils.ClearGameObjectList(scrollElements);

        PlayerEvents.HandlePlayerEvents((PlayerEvents events) =>
        {
            events.AllianceEvent -= OnAllianceEvent;
        });

        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            session.NetworkEventHandler.NotificationEvents -= OnNotificationEvent;
        }

        // Detaches the members handler that RequestAllianceMembers, the timer or a join
        // notification may have attached to this alliance's container.
        AllianceContainer container = AllianceUtils.GetAllianceContainer(this.allianceUid);
        if (container != null)
        {
            container.MembersRetrieved -= OnAllianceMembersReceived;
        }

        // Cleared so the next enable repopulates from a fresh lookup.
        alliance = null;

        //cancel invoking
        if (this.IsInvoking("ForceMembersRefresh"))
        {
            CancelInvoke();
        }
    }

    /// <summary>
    /// The settings button stays disabled and the emblem spinner stays visible until PopulatePanel
    /// and UpdateAllianceIcon replace them.
    /// </summary>
    private void ResetPanelDetails()
    {
        allianceName.text = LanguageContext.GetScriptLanguageEntry("retrieving_text");
        alliancePower.text = LanguageContext.GetScriptLanguageEntry("unknown_text");
        allianceNumMembers.text = "?/?";
        allianceSectors.text = "? " + LanguageContext.GetScriptLanguageEntry("sectors_text");
        allianceMembershipType.text = LanguageContext.GetScriptLanguageEntry("retrieving_text");
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, this.settingsButton);
        allianceImage.gameObject.SetActive(false);
        allianceImageSpinner.gameObject.SetActive(true);
    }

    /// <summary>
    /// Entry point once an Alliance object is available, called from RequestAlliance,
    /// OnAllianceReceived and the MemberMakeLeader event. Old rows are cleared before the header is
    /// redrawn and members are requested. The pip state is then recomputed from the scrollbar's
    /// current position, so the edit button's visibility matches the page shown.
    /// </summary>
    public void PopulatePanel(Alliance alliance)
    {
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActiveSmall, this.settingsButton);

        UnityUtils.ClearGameObjectList(scrollElements);

        // update alliance details
        this.alliance = alliance;
        UpdateAllianceDetails();

        RequestAllianceMembers(alliance);

        MotdValueChanged(motdScrollbar.value);
    }

    public void HandleMotd()
    {
        // Reads from the stored alliance. Null or empty text shows the localized placeholder in
        // italic secondary colour and hides the age label.
        bool motdUsed = !string.IsNullOrEmpty(alliance.MessageOfTheDay);

        motdText.text = motdUsed ? alliance.MessageOfTheDay : LanguageContext.GetScriptLanguageEntry(noMotd);
        motdText.fontStyle = motdUsed ? FontStyle.Normal : FontStyle.Italic;
        motdText.color = motdUsed ? Color.white : TextUtils.secondary1Color;

        motdTime.gameObject.SetActive(motdUsed);

        if (motdUsed)
        {
            UpdateTimeDisplay();
        }
    }

    private void ShowEditArrows(bool canShow)
    {
        // Edit is offered only on the first bulletin board page (the caller passes pip == 0) and
        // only when the current player has the "edit" permission. The arrows also need the
        // PlayerPrefs flag to still be 0.
        bool allowedEdit = canShow && Alliance.CheckPermission(Player.GetCurrentPlayer(), "edit");
        motdEdit.gameObject.SetActive(allowedEdit);

        int value = PlayerPrefs.GetInt(MotdEditButtonUsedKey, 0);
        motdEditArrows.SetActive(allowedEdit && value == 0);
    }

    private TimeSpan UpdateTimeDisplay()
    {
        // Age of the message in seconds since MessageOfTheDayChangedTime; the branches pick the
        // largest whole unit. For example, 5400 seconds is 90 minutes but under one day, so
        // hours_ago is formatted with Hours = 1. 100000 seconds is about 1.16 days, so days_ago
        // gets Days = 1. Anything under a minute shows no text.
        TimeSpan difference = TimeSpan.FromSeconds(TimerManager.GetServerTimeSeconds() - alliance.MessageOfTheDayChangedTime);
        if (difference.TotalMinutes < 1)
        {
            motdTime.text = string.Empty;
        }
        else if (difference.TotalHours < 1)
        {
            motdTime.text = string.Format(LanguageContext.GetScriptLanguageEntry("minutes_ago"), difference.Minutes);
        }
        else if (difference.TotalDays < 1)
        {
            motdTime.text = string.Format(LanguageContext.GetScriptLanguageEntry("hours_ago"), difference.Hours);
        }
        else
        {
            motdTime.text = string.Format(LanguageContext.GetScriptLanguageEntry("days_ago"), difference.Days);
        }

        return difference;
    }

    private void MotdValueChanged(float value)
    {
        // Maps the scrollbar position onto a pip index; with numberOfSteps 3 and value 0.5 the
        // index is 1. A value of 1.0 gives 3, which is clamped to the last pip when pips has fewer
        // than four entries.
        int pip = (int)(motdScrollbar.numberOfSteps * value);
        if (pip >= pips.Length)
        {
            pip = pips.Length - 1;
        }

        // The pip at the index gets the active sprite at 60 by 60; every other pip gets the
        // inactive sprite at 50 by 50.
        for (int i = 0; i < pips.Length; i++)
        {
            bool isActive = (i == pip);
            pips[i].sprite = isActive ? activePipSprite : inactivePipSprite;
            pips[i].gameObject.GetComponent<RectTransform>().sizeDelta = isActive ? new Vector2(60, 60) : new Vector2(50, 50);
        }

        ShowEditArrows(pip == 0);
    }

    /// <summary>
    /// Advances the bulletin board scrollbar one step, wrapping back to the start. With
    /// numberOfSteps 3 and value 0.5 the step is 1, becomes 2, and value is set to 2/3 + 0.05,
    /// about 0.72. At value 1.0 the step is 3, which is not below 3, so it wraps to 0 and value
    /// becomes 0.05. Setting the value fires onValueChanged when it changes, which redraws the pips
    /// through MotdValueChanged.
    /// </summary>
    public void LoopMotdValue()
    {
        int currentValue = (int)(motdScrollbar.numberOfSteps * motdScrollbar.value);
        if (currentValue < motdScrollbar.numberOfSteps)
        {
            currentValue++;
        }
        else
        {
            currentValue = 0;
        }

        motdScrollbar.value = currentValue * (1.0f / motdScrollbar.numberOfSteps) + 0.05f;
    }

    private void UpdateSectorCount(Alliance alliance)
    {
        allianceSectors.text = alliance.Territory + " " + LanguageContext.GetScriptLanguageEntry("sectors_text");
    }

    /// <summary>
    /// Redraws the name, membership, emblem, description, sector count and bulletin board from the
    /// stored alliance. It does nothing until PopulatePanel has stored one.
    /// </summary>
    private void UpdateAllianceDetails()
    {
        if (this.alliance == null)
        {
            return;
        }

        UpdateAllianceName(this.alliance);
        UpdateAllianceMembershipStatus(this.alliance.Status);
        UpdateAllianceIcon(this.alliance.Icon);
        UpdateDescription(this.alliance.Description);
        UpdateSectorCount(this.alliance);
        UpdateAllianceMotd();
    }

    private void UpdateAllianceName(Alliance alliance)
    {
        UpdateAllianceName(alliance.Name, alliance.Tag);
    }

    /// <summary>
    /// Shows the name and tag as "Name [TAG]". HandleUseItem calls this overload directly with the
    /// renamed values from a notification.
    /// </summary>
    private void UpdateAllianceName(string name, string tag)
    {
        allianceName.text = name + " [" + tag + "]";
    }

    /// <summary>
    /// Closed and InviteOnly have their own text and icon; any other status falls back to the
    /// open-membership text and sprite.
    /// </summary>
    private void UpdateAllianceMembershipStatus(AllianceStatus status)
    {
        this.allianceMembershipType.text = LanguageContext.GetScriptLanguageEntry(GetMembershipTextTag(status));
        this.allianceMembershipTypeIcon.sprite = GetMembershipIcon(status);
    }

    private void UpdateAllianceMotd()
    {
        HandleMotd();
    }

    private void UpdateAllianceIcon(int icon)
    {
        allianceImage.sprite = ResourceManager.GetAllianceEmblemResource(icon);
        allianceImage.gameObject.SetActive(true);
        allianceImageSpinner.gameObject.SetActive(false);
    }

    private void UpdateDescription(string description)
    {
        // Null or empty descriptions show three dots instead of an empty field.
        this.allianceDescription.text = !string.IsNullOrEmpty(description) ? description : "...";
    }

    /// <summary>
    /// Rebuilds the member list from scratch. lastUpdateTime is stamped before the null check, so
    /// even a null list counts as a refresh for the staleness test in RequestAllianceMembers. A
    /// null list leaves the rows empty and skips the counts.
    /// </summary>
    private void PopulateMembers(List<Player> players)
    {
        UnityUtils.ClearGameObjectList(scrollElements);

        lastUpdateTime = TimerManager.GetServerTimeSeconds();

        if (players == null)
        {
            return;
        }

        // Sort players by rank and then power.
        players.Sort(AlliancePanelUtils.SortByRankAndPower);

        UpdateMemberCounts(players);
        UpdatePactCount(alliance);

        // Rows alternate between the even and odd background colours, starting with the even
        // colour for the first player.
        bool isEven = true;

        for (int i = 0; i < players.Count; i++)
        {
            Player player = players[i];
            GameObject memberObj = UnityUtils.InstantiateFromPrefab(allianceMemberScrollPrefab, scrollView);
            ScrollElementAllianceMember scrollElement = memberObj.GetComponent<ScrollElementAllianceMember>();
            scrollElements.Add(memberObj);
            scrollElement.SetPlayer(player, allianceMemberMenuPanel);
            scrollElement.SetBackgroundColour(isEven ? TextUtils.allianceEvenColor : TextUtils.allianceOddColor);
            isEven = !isEven;
        }

        // Redraws the header from the stored alliance after the rows are built.
        this.UpdateAllianceDetails();
    }

    private void UpdateMemberCounts(List<Player> players)
    {
        // Shows members over the cap, for example 12 members with an alliance_max_members value of
        // 50 shows "12/50". Power is the alliance power of the passed players, in the large-value
        // format.
        this.allianceNumMembers.text = players.Count + "/" + GetMaxMembers(alliance);
        this.alliancePower.text = CostUtils.LargeValueFormat(Alliance.GetPower(players));
    }

    private int GetMaxMembers(Alliance alliance)
    {
        // The cap comes from the game data stat named alliance_max_members, truncated to int. When
        // that record is missing, the maximum shows as 0.
        BelsaNex.ClientUnity.Data.StatMold statMold = MoldManager.Get().GetMold<BelsaNex.ClientUnity.Data.StatMold>("alliance_max_members");
        if (statMold != null)
        {
            return (int)statMold.value;
        }

        return 0;
    }

    private void UpdatePactCount(Alliance alliance)
    {
        string message = LanguageContext.GetScriptLanguageEntry("pacts_count");
        this.allianceNumPacts.text = string.Format(message, alliance.napAlliances.Count);
    }

    /// <summary>
    /// Chooses where the member list comes from. A newly set alliance forces a server refresh and
    /// waits for MembersRetrieved. Otherwise the container's cached list is used when it exists and
    /// is younger than updateRateMinutes. A missing list waits for MembersRetrieved behind the
    /// loading swirl, and a stale list forces a refresh first.
    /// </summary>
    private void RequestAllianceMembers(Alliance alliance)
    {
        AllianceContainer container = AllianceUtils.GetAllianceContainer(alliance.GetUniqueIdObject().GetUniqueId());
        if (newAlliance)
        {
            this.newAlliance = false;
            SetMembersRetrievedHandler(container);
            container.ForceMemberRefresh();
        }
        else
        {
            List<Player> members = container.LookupMembers();
            if (members == null)
            {
                SetMembersRetrievedHandler(container);
                ToggleAllianceDetails(false);
            }
            else if (TimerManager.GetServerTimeSeconds() > lastUpdateTime + updateRateMinutes * 60)
            {
                SetMembersRetrievedHandler(container);
                container.ForceMemberRefresh();
                ToggleAllianceDetails(false);
            }
            else
            {
                ToggleAllianceDetails(true);
                PopulateMembers(members);
            }
        }
    }

    /// <summary>
    /// Timer callback from InvokeRepeating. It asks the container for fresh members and lets
    /// OnAllianceMembersReceived redraw the list. It reads the stored alliance's id, so it relies
    /// on PopulatePanel having run.
    /// </summary>
    private void ForceMembersRefresh()
    {
        AllianceContainer container = AllianceUtils.GetAllianceContainer(alliance.GetUniqueIdObject().GetUniqueId());
        SetMembersRetrievedHandler(container);
        container.ForceMemberRefresh();
    }

    /// <summary>
    /// Removing before adding keeps at most one subscription of this handler on the container,
    /// because removing a handler that is not attached does nothing in C#.
    /// </summary>
    private void SetMembersRetrievedHandler(AllianceContainer container)
    {
        container.MembersRetrieved -= OnAllianceMembersReceived;
        container.MembersRetrieved += OnAllianceMembersReceived;
    }

    private void OnAllianceMembersReceived(object sender, EventArgs e)
    {
        // Results arriving after the panel is hidden are ignored. The member list travels in
        // sender, not in the event args.
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        List<Player> members = sender as List<Player>;
        ToggleAllianceDetails(true);
        PopulateMembers(members);
    }

    private string GetMembershipTextTag(AllianceStatus status)
    {
        switch (status)
        {
            case AllianceStatus.Closed:
                return "alliance_membership_closed";
            case AllianceStatus.InviteOnly:
                return "alliance_membership_invite_only";
            default:
                return "alliance_membership_open";
        }
    }

    private Sprite GetMembershipIcon(AllianceStatus status)
    {
        switch (status)
        {
            case AllianceStatus.Closed:
                return closedMembershipSprite;
            case AllianceStatus.InviteOnly:
                return inviteMembershipSprite;
            default:
                return openMembershipSprite;
        }
    }

    #region Button Events
    private void OnSettingsButtonClick()
    {
        ActivityManager.Show(allianceSettingsMenuPanel, PanelType.MODAL, false);
    }

    private void OnNapButtonClick()
    {
        UIController uiController = UIController.GetUIController();
        uiController.mainHudPanel.allianceNapPanel.Init(alliance.GetUniqueIdObject().GetUniqueId(), this.alliance.napAlliances);
        ActivityManager.Show(uiController.mainHudPanel.allianceNapPanel, false);
    }

    private void OnMotdEditButtonClick()
    {
        allianceEditBulletinBoardPanel.Init(this.alliance);
        ActivityManager.Show(allianceEditBulletinBoardPanel, PanelType.MODAL, false);
        int value = PlayerPrefs.GetInt(MotdEditButtonUsedKey, 0);
        if (value == 0)
        {
            PlayerPrefs.SetInt(MotdEditButtonUsedKey, 1);
            motdEditArrows.SetActive(false);
        }
    }
    #endregion

    #region Alliance Event Handlers

    /// <summary>
    /// Handles client-side alliance events. MemberMakeLeader repopulates the whole panel from the
    /// event's alliance. Promote and demote refresh only the affected row, and a kick removes that
    /// row; event types not listed are ignored.
    /// </summary>
    private void OnAllianceEvent(object sender, EventArgs e)
    {
        if (this.IsDestroyed())
        {
            return;
        }

        AllianceEventArgs args = e as AllianceEventArgs;

        switch (args.EventType)
        {
            case AllianceEventType.SettingChanged:
                OnSettingChanged((AllianceSettingEventArgs)args);
                break;
            case AllianceEventType.NameChanged:
                UpdateAllianceName(args.Alliance);
                break;
            case AllianceEventType.DescriptionChanged:
                UpdateDescription(args.Alliance.Description);
                break;
            case AllianceEventType.MemberMakeLeader:
                PopulatePanel(args.Alliance);
                break;
            case AllianceEventType.MemberPromote:
                AllianceMemberEventArgs promoteMemberArgs = e as AllianceMemberEventArgs;
                UpdateMemberRank(promoteMemberArgs.Member);
                break;
            case AllianceEventType.MemberDemote:
                AllianceMemberEventArgs useItemArgs = e as AllianceMemberEventArgs;
                UpdateMemberRank(useItemArgs.Member);
                break;
            case AllianceEventType.MemberKicked:
                AllianceMemberEventArgs kickedArgs = e as AllianceMemberEventArgs;
                KickPlayer(args.Alliance, kickedArgs.Member.UniqueId);
                break;
        }
    }

    /// <summary>
    /// Only Status and Icon settings change what is shown here; other settings change nothing on
    /// screen.
    /// </summary>
    private void OnSettingChanged(AllianceSettingEventArgs allianceSettingEvent)
    {
        Alliance alliance = allianceSettingEvent.Alliance;

        switch (allianceSettingEvent.Setting)
        {
            case AllianceSetting.Status:
                UpdateAllianceMembershipStatus(alliance.Status);
                break;
            case AllianceSetting.Icon:
                UpdateAllianceIcon(alliance.Icon);
                break;
        }
    }

    private void UpdateMemberRank(Player targetPlayer)
    {
        ScrollElementAllianceMember member = FindAllianceMemberElement(targetPlayer.UniqueId);
        member.UpdateRankDetails(targetPlayer);
    }

    /// <summary>
    /// Searches from the end so RemoveAt cannot shift a row that has not been visited yet; only the
    /// first matching row is removed. Counts are then recomputed from the container's current
    /// member list for the given alliance.
    /// </summary>
    private void KickPlayer(Alliance alliance, long targetPlayerUID)
    {
        for (int i = scrollElements.Count - 1; i >= 0; i--)
        {
            GameObject scrollElement = scrollElements[i];
            ScrollElementAllianceMember scrollElementMember = scrollElement.GetComponent<ScrollElementAllianceMember>();

            if (scrollElementMember.IsPlayer(targetPlayerUID))
            {
                UnityEngine.Object.Destroy(scrollElement);
                scrollElements.RemoveAt(i);
                break;
            }
        }

        AllianceContainer container = AllianceUtils.GetAllianceContainer(alliance.GetUniqueIdObject().GetUniqueId());
        List<Player> members = container.LookupMembers();
        UpdateMemberCounts(members);
    }

    /// <summary>
    /// Linear search of the rows by player id; returns null when no row shows that player.
    /// </summary>
    private ScrollElementAllianceMember FindAllianceMemberElement(long playerUid)
    {
        for (int i = 0; i < scrollElements.Count; i++)
        {
            GameObject scrollElement = scrollElements[i];
            ScrollElementAllianceMember scrollElementMember = scrollElement.GetComponent<ScrollElementAllianceMember>();

            if (scrollElementMember.IsPlayer(playerUid))
            {
                return scrollElementMember;
            }
        }

        return null;
    }
    #endregion

    #region Alliance Utils
    /// <summary>
    /// Uses the cached alliance when the container has one. Otherwise it shows the loading swirl
    /// and waits for AllianceRetrieved, subscribing with remove-then-add so repeated enables do not
    /// stack handlers.
    /// </summary>
    private void RequestAlliance(long allianceUid)
    {
        AllianceContainer container = AllianceUtils.GetAllianceContainer(allianceUid);
        Alliance alliance = container.LookupAlliance();
        if (alliance == null)
        {
            container.AllianceRetrieved -= OnAllianceReceived;
            container.AllianceRetrieved += OnAllianceReceived;
            ToggleAllianceDetails(false);
        }
        else
        {
            PopulatePanel(alliance);
        }
    }

    /// <summary>
    /// Swaps between the details panel and the loading swirl, so exactly one of the two is active
    /// after the call.
    /// </summary>
    public void ToggleAllianceDetails(bool enable)
    {
        allianceDetailsPanel.SetActive(enable);
        loadingSwirlPanel.SetActive(!enable);
    }

    private void OnAllianceReceived(object sender, EventArgs e)
    {
        Alliance alliance = sender as Alliance;
        if (alliance == null)
        {
            LogUtils.LogError("Received no alliance.");
            return;
        }

        PopulatePanel(alliance);
    }
    #endregion

    #region Notification Event Handlers
    /// <summary>
    /// Alliance and Social notifications are passed on, cast to their own types; any other type is
    /// ignored.
    /// </summary>
    private void OnNotificationEvent(object sender, EventArgs e)
    {
        if (this.IsDestroyed())
        {
            return;
        }

        NetworkNotificationEvent notificationEvent = e as NetworkNotificationEvent;
        BaseNotification notification = notificationEvent.BaseNotification;

        switch (notification.NotificationType)
        {
            case NotificationType.Alliance:
                HandleAllianceNotification((AllianceNotification)notification);
                break;
            case NotificationType.Social:
                HandleSocialNotification((SocialNotification)notification);
                break;
        }
    }

    private void HandleAllianceNotification(AllianceNotification notification)
    {
        Player player = Player.GetCurrentPlayer();

        // Dispatches on the source and casts to the subtype that source carries; sources not
        // listed are ignored.
        switch (notification.source)
        {
            case NotificationSource.Leader:
                HandleLeaderNotification((AllianceTargetNotification)notification);
                break;
            case NotificationSource.Promote:
            case NotificationSource.Demote:
                HandleRankNotification((AllianceRankNotification)notification);
                break;
            case NotificationSource.Join:
                HandleJoinNotification(notification);
                break;
            case NotificationSource.NameChange:
                HandleNameChange((NameChangeAllianceNotification)notification);
                break;
            case NotificationSource.UseItem:
                HandleUseItem(player, (UseItemAllianceNotification)notification);
                break;
            case NotificationSource.Edit:
                HandleEditNotification((EditAllianceNotification)notification);
                break;
            case NotificationSource.Leave:
                HandleLeaveNotification(notification);
                break;
            case NotificationSource.Kick:
                HandleKickNotification(player, (AllianceTargetNotification)notification);
                break;
        }
    }

    /// <summary>
    /// targetUid is the new leader and playerUid the previous one. Both rows are redrawn from the
    /// container's cached Player objects, so the ranks shown are whatever those objects hold.
    /// </summary>
    private void HandleLeaderNotification(AllianceTargetNotification leaderNotification)
    {
        long targetPlayerUid = leaderNotification.targetUid;

        AllianceContainer container = AllianceUtils.GetAllianceContainer(alliance.GetUniqueIdObject().GetUniqueId());

        List<Player> members = container.LookupMembers();
        // New leader.
        Player newPlayer = members.Find(delegate (Player member)
        {
            return member.UniqueId == targetPlayerUid;
        });

        if (newPlayer != null)
        {
            // Demote the old leader and set the new leader.
            ScrollElementAllianceMember playerLeader = FindAllianceMemberElement(targetPlayerUid);
            playerLeader.UpdateRankDetails(newPlayer);

            // Old leader.
            Player oldPlayer = members.Find(delegate (Player member)
            {
                return member.UniqueId == leaderNotification.playerUid;
            });

            if (oldPlayer != null)
            {
                ScrollElementAllianceMember playerOldLeader = FindAllianceMemberElement(oldPlayer.UniqueId);
                playerOldLeader.UpdateRankDetails(oldPlayer);
            }
        }
    }

    /// <summary>
    /// Writes the new rank onto the cached Player object for the target, then redraws that member's
    /// row from it.
    /// </summary>
    private void HandleRankNotification(AllianceRankNotification rankNotification)
    {
        long targetPlayerUid = rankNotification.targetUid;
        ScrollElementAllianceMember targetMember = FindAllianceMemberElement(targetPlayerUid);

        AllianceContainer container = AllianceUtils.GetAllianceContainer(alliance.GetUniqueIdObject().GetUniqueId());

        List<Player> members = container.LookupMembers();
        Player newPlayer = members.Find(delegate (Player member)
        {
            return member.UniqueId == targetPlayerUid;
        });

        if (newPlayer != null)
        {
            AllianceRank rank = AllianceRank.GetRankBySubtype(rankNotification.newRank);
            newPlayer.AllianceRank = rank;
            targetMember.UpdateRankDetails(newPlayer);
        }
    }

    /// <summary>
    /// Rows are rebuilt from the container's cached list if one exists. The members handler is
    /// attached either way, so a later MembersRetrieved also redraws the list.
    /// </summary>
    private void HandleJoinNotification(AllianceNotification notification)
    {
        AllianceContainer container = AllianceUtils.GetAllianceContainer(alliance.GetUniqueIdObject().GetUniqueId());
        SetMembersRetrievedHandler(container);

        List<Player> members = container.LookupMembers();
        if (members != null)
        {
            PopulateMembers(members);
        }
    }

    /// <summary>
    /// Works like the join case but does not attach the handler; a null cached list leaves the rows
    /// as they are.
    /// </summary>
    private void HandleLeaveNotification(AllianceNotification notification)
    {
        AllianceContainer container = AllianceUtils.GetAllianceContainer(alliance.GetUniqueIdObject().GetUniqueId());
        List<Player> members = container.LookupMembers();
        if (members != null)
        {
            PopulateMembers(members);
        }
    }

    private void HandleNameChange(NameChangeAllianceNotification notification)
    {
        // Only the renamed member's row changes, and nothing happens if that member has no row.
        ScrollElementAllianceMember member = FindAllianceMemberElement(notification.playerUid);
        if (member != null)
        {
            member.UpdateName(notification.playerName);
        }
    }

    private void HandleUseItem(Player player, UseItemAllianceNotification notification)
    {
        // Only the alliance_rename item changes what is shown, by updating the header name and tag
        // from the notification.
        switch (notification.item.Subtype)
        {
            case "alliance_rename":
                UpdateAllianceName(notification.newName, notification.newTag);
                break;
        }
    }

    private void HandleEditNotification(EditAllianceNotification notification)
    {
        // Status and Icon arrive as integer text and are parsed, so a non-numeric value throws
        // FormatException. The Motd case redraws from the stored alliance's own MessageOfTheDay,
        // not from the notification's value.
        switch (notification.allianceSetting)
        {
            case AllianceSetting.Status:
                AllianceStatus status = (AllianceStatus)System.Int32.Parse(notification.value);
                UpdateAllianceMembershipStatus(status);
                break;
            case AllianceSetting.Icon:
                int icon = System.Int32.Parse(notification.value);
                UpdateAllianceIcon(icon);
                break;
            case AllianceSetting.Description:
                UpdateDescription(notification.value);
                break;
            case AllianceSetting.Motd:
                UpdateAllianceMotd();
                break;
        }
    }

    private void HandleKickNotification(Player player, AllianceTargetNotification kickNotification)
    {
        long targetPlayerUID = kickNotification.targetUid;
        // If the current player is the one kicked, the panel is closed. Otherwise that row is
        // removed and the counts are recomputed from the current player's alliance.
        if (targetPlayerUID == player.UniqueId)
        {
            ActivityManager.Close();
        }
        else
        {
            KickPlayer(player.RetrieveAlliance(), targetPlayerUID);
        }
    }

    private void HandleSocialNotification(SocialNotification notification)
    {
        NotificationSource source = notification.source;

        // A social kick closes the panel; other social notifications are ignored.
        switch (source)
        {
            case NotificationSource.Kick:
                ActivityManager.Close();
                break;
        }
    }

    #endregion

    public override bool BlockInput()
    {
        return true;
    }
}
