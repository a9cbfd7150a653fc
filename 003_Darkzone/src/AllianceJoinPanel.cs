/*
 * Shows an alliance's profile and drives one action button whose role depends on the current
 * player: join, accept invite, message the leader, or add a non-aggression pact. Enabling the
 * panel requests the alliance whose id was given to SetAlliance. The data arrives either at once
 * through OnHasAlliance or later through the container's AllianceRetrieved event, and both paths
 * lead to PopulatePanel. PopulatePanel then requests the member list in the same two ways, and the
 * members fill the scroll view and refresh the counts, power and button. Every button handler
 * reads the cached alliance field, so they rely on PopulatePanel having run first.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.UI;
using MeltaTro.Utils;
using System.Collections.Generic;
using UI.Windows.Alliance;
using UnityEngine;
using UnityEngine.UI;

public class AllianceJoinPanel : WindowPanel
{
    /// <summary>
    /// The attribute holds the default English text, while the field's value is the key passed to
    /// GetScriptLanguageEntry; this text becomes the opening chat line sent to the leader.
    /// </summary>
    [TranslateAttribute("Hello, I would like to join your alliance.")]
    public static readonly string introductoryMessage = "introductory_message";

    /// <summary>
    /// {0} receives the target alliance's tag wrapped in brackets, built in OnMakePactButtonClick.
    /// </summary>
    [TranslateAttribute("Add {0} to Pact List?")]
    public static readonly string pactListNotificationTitle = "pact_list_notification_title";

    [TranslateAttribute("A Non-Aggression Pact is a formal declaration that your Alliance will not attack members of {0}.\n\nThis is a one-way agreement only. The leader of {0} must add your Alliance to their own Pact list to make it mutual.")]
    public static readonly string pactListNotificationMessage = "pact_list_notification_message";

    /// <summary>
    /// Passed as a key to NotificationButtonStyle rather than resolved here, unlike the title and
    /// message.
    /// </summary>
    [TranslateAttribute("Confirm Pact")]
    public static readonly string confirmPactButtonLabel = "confirm_pact_button_label";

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

    public Button closeButton;
    public Button backButton;

    public Button joinButton;
    public GameObject joinButtonSpinner;
    public Text joinButtonText;
    public Image joinButtonPactIcon;

    public Button napButton;
    public AllianceMothershipButton mothershipButton;

    public GameObject maxPactsLitePanel;

    public GameObject allianceMemberScrollPrefab;
    public Transform scrollView;

    public AllianceInformationPanel allianceInfoPanel;

    public Sprite activeButtonSprite;
    public Sprite inactiveButtonSprite;

    public Sprite closedMembershipSprite;
    public Sprite inviteMembershipSprite;
    public Sprite openMembershipSprite;

    public GameObject allianceDetailsPanel;
    public GameObject loadingSwirlPanel;

    /// <summary>
    /// Set by SetAlliance and read by OnEnable and the message-leader request, so it must be set
    /// before the panel is enabled.
    /// </summary>
    private long allianceUid;

    /// <summary>
    /// Null until the alliance data arrives; only OnJoinAllianceButtonClick checks for null before
    /// using it.
    /// </summary>
    private Alliance alliance;
    /// <summary>
    /// Holds every member row this panel instantiated, so the rows can be destroyed on disable and
    /// before each repopulation.
    /// </summary>
    private List<GameObject> scrollElements = new List<GameObject>();

    /// <summary>
    /// Wires only the buttons whose action never changes; the join button's listeners are swapped
    /// in HandleJoinButton instead.
    /// </summary>
    public void Awake()
    {
        closeButton.onClick.AddListener(OnCloseButtonClick);
        backButton.onClick.AddListener(OnBackButtonClick);

        napButton.onClick.AddListener(OnNapAllianceButtonClick);
    }

    /// <summary>
    /// Only records the id and drops the cached alliance; loading waits for OnEnable, so call this
    /// before showing the panel.
    /// </summary>
    public void SetAlliance(long allianceUid)
    {
        this.allianceUid = allianceUid;
        alliance = null;
    }

    public void OnEnable()
    {
        // Keeps the join button unusable until HandleJoinButton sets its type from loaded data.
        joinButton.interactable = false;
        // The not-ready callback receives a container to wait on, and the ready callback receives
        // the alliance itself.
        AllianceUtils.RequestAlliance(allianceUid, OnAllianceNotReady, OnHasAlliance);

        // Uses the id directly, so the mothership button does not wait for the alliance data.
        mothershipButton.Init(allianceUid);
    }

    public void OnDisable()
    {
        // Drops the state-specific join handler so a stale action is not left wired when the panel
        // is shown again.
        joinButton.onClick.RemoveAllListeners();
        UnityUtils.ClearGameObjectList(scrollElements);
    }

    private void OnAllianceNotReady(AllianceContainer container)
    {
        // Fills every header field with placeholder text and swaps the emblem for a spinner while
        // loading.
        ResetPanelDetails();

        // Handle for when the current panel was disabled when the request came in.
        // This ensures that we always process this request.
        container.AllianceRetrieved -= OnAllianceReceived;
        // Removing before adding keeps exactly one subscription even when OnEnable runs several
        // times against the same container.
        container.AllianceRetrieved += OnAllianceReceived;

        ToggleAllianceDetails(false);
    }

    private void OnHasAlliance(Alliance alliance)
    {
        PopulatePanel(alliance);
    }

    private void OnAllianceReceived(object sender, System.EventArgs e)
    {
        // The event passes the alliance as its sender; anything else is logged and leaves the
        // placeholders showing.
        Alliance alliance = sender as Alliance;
        if (alliance == null)
        {
            LogUtils.LogError("Received no alliance.");
            return;
        }

        PopulatePanel(alliance);
    }

    private void ResetPanelDetails()
    {
        allianceName.text = LanguageContext.GetScriptLanguageEntry("retrieving_text");

        alliancePower.text = LanguageContext.GetScriptLanguageEntry("unknown_text");
        allianceNumMembers.text = "?/?";
        allianceSectors.text = "? " + LanguageContext.GetScriptLanguageEntry("sectors_text");
        allianceMembershipType.text = LanguageContext.GetScriptLanguageEntry("retrieving_text");
        allianceNumPacts.text = "?" + LanguageContext.GetScriptLanguageEntry("pacts_text");

        allianceImage.gameObject.SetActive(false);
        allianceImageSpinner.gameObject.SetActive(true);
    }

    public void PopulatePanel(Alliance alliance)
    {
        // Clears existing rows first so a repeated arrival does not duplicate the member list.
        UnityUtils.ClearGameObjectList(scrollElements);
        this.alliance = alliance;

        UpdateAllianceDetails();

        // Members are requested by the loaded alliance's own uid, through the same ready or
        // not-ready callback pair.
        AllianceUtils.RequestAllianceMembers(alliance.UID.GetUniqueId(), OnLoadAllianceMembersNotReady, OnLoadAllianceMembersReady);
    }

    /// <summary>
    /// Runs once from PopulatePanel and again after the members load, so the header and join button
    /// are set twice per load.
    /// </summary>
    private void UpdateAllianceDetails()
    {
        allianceName.text = alliance.Name + " (" + alliance.Tag + ")";

        allianceImage.gameObject.SetActive(true);
        allianceImageSpinner.gameObject.SetActive(false);
        allianceImage.sprite = ResourceManager.GetAllianceEmblemResource(alliance.Icon);

        string membershipTag = GetMembershipTextTag(alliance);
        allianceMembershipType.text = LanguageContext.GetScriptLanguageEntry(membershipTag);

        UpdateSectorCount(alliance);

        allianceMembershipTypeIcon.sprite = GetMembershipIcon(alliance);

        // A null description shows "..." instead of an empty box.
        allianceDescription.text = (alliance.Description != null) ? alliance.Description : "...";

        HandleJoinButton(alliance);
    }

    /// <summary>
    /// The pact button appears only when the player belongs to an alliance that has no pact entry
    /// for the alliance shown.
    /// </summary>
    private void HandleNapButton()
    {
        Alliance playerAlliance = Player.GetCurrentPlayer().NetworkAlliance;
        if (playerAlliance == null)
        {
            napButton.gameObject.SetActive(false);
            return;
        }

        // Matches on the pact entry's Alliance id against the shown alliance's unique id.
        NapAlliance nap = playerAlliance.napAlliances.Find(na => na.Alliance == alliance.GetUniqueIdObject().GetUniqueId());
        if (nap == null)
        {
            napButton.gameObject.SetActive(true);
        }
        else
        {
            napButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closed and InviteOnly have their own keys, and every other status falls through to the open
    /// label.
    /// </summary>
    private string GetMembershipTextTag(Alliance alliance)
    {
        if (alliance.Status == AllianceStatus.Closed)
            return "alliance_membership_closed";
        else if (alliance.Status == AllianceStatus.InviteOnly)
            return "alliance_membership_invite_only";

        return "alliance_membership_open";
    }

    /// <summary>
    /// Uses the same status mapping as GetMembershipTextTag, so the icon and the label always
    /// agree.
    /// </summary>
    private Sprite GetMembershipIcon(Alliance alliance)
    {
        if (alliance.Status == AllianceStatus.Closed)
            return closedMembershipSprite;
        else if (alliance.Status == AllianceStatus.InviteOnly)
            return inviteMembershipSprite;

        return openMembershipSprite;
    }

    /// <summary>
    /// Subscribes once to the members event and keeps the loading swirl visible until the members
    /// arrive.
    /// </summary>
    private void OnLoadAllianceMembersNotReady(AllianceContainer container)
    {
        // Handle for when the current panel was disabled when the request came in.
        // This ensures that we always process this request.
        container.MembersRetrieved -= OnAllianceMembersReceived;
        container.MembersRetrieved += OnAllianceMembersReceived;

        ToggleAllianceDetails(false);
    }

    private void OnLoadAllianceMembersReady(List<Player> members)
    {
        ToggleAllianceDetails(true);
        PopulateMembers(members);
    }

    private void OnAllianceMembersReceived(object sender, System.EventArgs e)
    {
        // If the sender is not a player list, members is null: the details panel is still
        // revealed, but PopulateMembers returns without filling it.
        List<Player> members = sender as List<Player>;
        ToggleAllianceDetails(true);
        PopulateMembers(members);
    }

    /// <summary>
    /// The details panel and the loading swirl are always shown in opposite states.
    /// </summary>
    public void ToggleAllianceDetails(bool enable)
    {
        allianceDetailsPanel.SetActive(enable);
        loadingSwirlPanel.SetActive(!enable);
    }

    private void PopulateMembers(List<Player> players)
    {
        // On null, the member count and power keep their "?" placeholders.
        if (players == null) return;

        // Sorts the caller's list in place by rank and power before the rows are built.
        players.Sort(AlliancePanelUtils.SortByRankAndPower);

        UpdateMemberCounts(players);
        UpdatePactCount(alliance);

        // Rows alternate colours starting with the even colour: row 0 even, row 1 odd, row 2 even.
        bool evenOdd = true;
        for (int i = 0; i < players.Count; i++)
        {
            var player = players[i];

            GameObject scrollElementObj = UnityUtils.InstantiateFromPrefab(allianceMemberScrollPrefab, scrollView);
            ScrollElementSimpleAllianceMember scrollElement = scrollElementObj.GetComponent<ScrollElementSimpleAllianceMember>();
            scrollElements.Add(scrollElementObj);

            scrollElement.SetPlayer(player);
            scrollElement.SetBackgroundColour(evenOdd ? TextUtils.allianceEvenColor : TextUtils.allianceOddColor);
            evenOdd = !evenOdd;
        }

        // Re-runs the header and button logic now that member data is loaded.
        UpdateAllianceDetails();
    }

    private void UpdateSectorCount(Alliance alliance)
    {
        allianceSectors.text = alliance.Territory + " " + LanguageContext.GetScriptLanguageEntry("sectors_text");
    }

    private void UpdateMemberCounts(List<Player> players)
    {
        // With 12 members and a mold value of 50 this shows "12/50"; if the mold is missing it
        // shows "12/0".
        allianceNumMembers.text = players.Count + "/" + GetMaxMembers(alliance);
        // Power is computed from the loaded member list, not read from the alliance.
        alliancePower.text = CostUtils.LargeValueFormat(Alliance.GetPower(players));
    }

    private void UpdatePactCount(Alliance alliance)
    {
        string pactCount = LanguageContext.GetScriptLanguageEntry("pacts_count");
        allianceNumPacts.text = string.Format(pactCount, alliance.napAlliances.Count);
    }

    /// <summary>
    /// Reads the single stat mold "alliance_max_members", so every alliance shows the same cap; the
    /// value is truncated to int, and 0 is returned when the mold is absent.
    /// </summary>
    private int GetMaxMembers(Alliance alliance)
    {
        StatMold MemberMold = MoldManager.Get().GetMold<StatMold>("alliance_max_members");
        if(MemberMold != null)
        {
            return (int)MemberMold.value;
        }
        return 0;
    }

    /// <summary>
    /// The first matching branch wins: a player whose rank has "edit" always gets the pact action,
    /// even on a full or closed alliance. If the status is none of the three handled, the button
    /// keeps its earlier type and text but has no listener.
    /// </summary>
    private void HandleJoinButton(Alliance alliance)
    {
        Player player = Player.GetCurrentPlayer();

        // This runs several times per load and after a pact is added, so old listeners must go
        // before a new one is attached.
        joinButton.onClick.RemoveAllListeners();
        joinButtonPactIcon.gameObject.SetActive(false);

        // Users can add alliances to their Nap list regardless of whether the owner 
        // has added them back or not.
        if (player.HasAlliance() && player.AllianceRank.HasPermission("edit"))
        {
            HandleJoinButtonMakePact(player);
        }
        else if (alliance.NetworkMaxMemberCount > 0 && alliance.NetworkMemberCount >= alliance.NetworkMaxMemberCount)
        {
            HandleJoinButtonFull();
        }
        else if (alliance.Status == AllianceStatus.Closed)
        {
            HandleJoinButtonClosed();
        }
        else if (alliance.Status == AllianceStatus.InviteOnly)
        {
            HandleJoinButtonInviteOnly(player);
        }
        else if (alliance.Status == AllianceStatus.Open)
        {
            HandleJoinButtonOpen(player);
        }
    }

    private void HandleJoinButtonClosed()
    {
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
        joinButtonText.text = LanguageContext.GetScriptLanguageEntry("alliance_button_join");
    }

    private void HandleJoinButtonFull()
    {
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
        joinButtonText.text = LanguageContext.GetScriptLanguageEntry("alliance_button_full");
    }

    /// <summary>
    /// A player already in an alliance sees a disabled join; otherwise the button accepts a pending
    /// invite or messages the leader.
    /// </summary>
    private void HandleJoinButtonInviteOnly(Player player)
    {
        if (player.HasAlliance())
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
            joinButtonText.text = LanguageContext.GetScriptLanguageEntry("alliance_button_join");
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, joinButton);

            if (alliance.InvitedPlayer)
            {
                joinButtonText.text = LanguageContext.GetScriptLanguageEntry("alliance_button_accept_invite");
                joinButton.onClick.AddListener(OnAcceptInviteButtonClick);
            }
            else
            {
                joinButtonText.text = LanguageContext.GetScriptLanguageEntry("alliance_button_message_leader");
                joinButton.onClick.AddListener(OnMessageLeaderButtonClick);
            }
        }
    }

    private void HandleJoinButtonOpen(Player player)
    {
        // If player has the same home realm (or no realm) and doesn't have an alliance, allow them to join.
        // Otherwise no not allow it.
        if (player.HasAlliance() || (player.HomeRealm > 0 && alliance.RealmUid > 0 && player.HomeRealm != alliance.RealmUid))
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, joinButton);
            joinButton.onClick.AddListener(OnJoinAllianceButtonClick);
        }

        joinButtonText.text = LanguageContext.GetScriptLanguageEntry("alliance_button_join");
    }

    /// <summary>
    /// Viewing your own alliance, or one already on your pact list, disables the button. At the
    /// pact limit, the button looks disabled but still responds, so a click can explain the limit.
    /// </summary>
    private void HandleJoinButtonMakePact(Player player)
    {
        if (player.allianceUID.GetUniqueId() == alliance.GetUniqueIdObject().GetUniqueId())
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
            joinButtonPactIcon.color = TextUtils.inactiveColor;
        }
        else
        {
            Alliance playerAlliance = player.NetworkAlliance;
            NapAlliance nap = playerAlliance.napAlliances.Find(na => na.Alliance == alliance.GetUniqueIdObject().GetUniqueId());
            if (nap != null)
            {
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
                joinButtonPactIcon.color = TextUtils.inactiveColor;
            }
            else if (playerAlliance.napAlliances.Count >= PlayerUtils.GetNapAllianceLimit())
            {
                // The listener stays attached so a click reaches OnMakePactButtonClick, which
                // opens maxPactsLitePanel.
                ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, joinButton);
                joinButtonPactIcon.color = TextUtils.inactiveColor;

                joinButton.onClick.AddListener(OnMakePactButtonClick);
            }
            else
            {
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, joinButton);
                joinButtonPactIcon.color = Color.white;

                joinButton.onClick.AddListener(OnMakePactButtonClick);
            }
        }

        joinButtonText.text = LanguageContext.GetScriptLanguageEntry("alliance_button_make_pact");
        joinButtonPactIcon.gameObject.SetActive(true);
    }

    private void OnMakePactButtonClick()
    {
        Player player = Player.GetCurrentPlayer();
        Alliance playerAlliance = player.NetworkAlliance;
        // Re-checks the limit at click time, since the count may have changed after the button was
        // set up.
        if (playerAlliance.napAlliances.Count >= PlayerUtils.GetNapAllianceLimit())
        {
            maxPactsLitePanel.SetActive(true);
        }
        else
        {
            // For tag ABC, both the title and the message receive "[ABC]".
            string allianceTag = "[" + alliance.Tag + "]";
            string title = string.Format(LanguageContext.GetScriptLanguageEntry(pactListNotificationTitle), allianceTag);
            string message = string.Format(LanguageContext.GetScriptLanguageEntry(pactListNotificationMessage), allianceTag);

            NotificationButtonStyle confirm = new NotificationButtonStyle(NotificationBoxButtonColor.Orange,
                confirmPactButtonLabel,
                NotificationBoxResult.Yes);

            NotificationBox notification = NotificationBox.Show(title, message, NotificationStyle.Attention,
                NotificationBoxDisplayType.Modal,
                NotificationButtonStyle.DefaultButtonCancel,
                confirm);

            // AddPact is called with whatever result the box returns, and it acts only on Yes.
            notification.ResultEvent += AddPact;
        }
    }

    private void AddPact(AbstractNotificationBox messageBox, NotificationBoxResult result)
    {
        if (result == NotificationBoxResult.Yes)
        {
            AllianceNapAddTask nap = new AllianceNapAddTask(alliance);
            // The button is refreshed as soon as the task reports that it started, without waiting
            // for a server reply.
            if (nap.Execute())
            {
                HandleJoinButton(alliance);
            }
        }
    }

    private void OnJoinAllianceButtonClick()
    {
        if (alliance == null)
        {
            LogUtils.LogError("Attempted to join alliance but there is no alliance set!");
            return;
        }

        // The reply handler is attached only after Execute returns true; until the reply arrives,
        // the button stays disabled with its spinner showing.
        BaseTask joinAllianceTask = new AllianceJoinTask(alliance);
        if (joinAllianceTask.Execute())
        {
            joinAllianceTask.RequestReceivedEvent += OnAllianceJoinSuccess;
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
            joinButtonSpinner.SetActive(true);
        }
        else
        {
            LogUtils.LogWarning("Failed to join alliance " + alliance.Name);
        }
    }

    private void OnAllianceJoinSuccess(object sender, System.EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();
        // Confirms that the join actually gave the player an alliance before opening its info
        // panel.
        if (player == null || !player.HasAlliance())
        {
            LogUtils.LogError("Joined alliance, but player alliance is null!");
            return;
        }

        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, joinButton);
        joinButtonSpinner.SetActive(false);

        // Opens the information panel for the player's alliance as set after the join.
        allianceInfoPanel.SetAlliance(player.allianceUID.GetUniqueId());
        ActivityManager.NewActivity(allianceInfoPanel);
    }

    private void OnMessageLeaderButtonClick()
    {
        // Uses the stored id, and routes the result to the message callbacks rather than the ones
        // that fill the list.
        AllianceUtils.RequestAllianceMembers(this.allianceUid, OnMessageAllianceMembersNotReady, OnMessageLoadAllianceMembersReady);
    }

    /// <summary>
    /// Unlike the open join, this does not wait for a reply: it locks the button, marks the invite
    /// answered and closes at once.
    /// </summary>
    private void OnAcceptInviteButtonClick()
    {
        BaseTask joinAllianceTask = new AllianceJoinTask(alliance);
        if (joinAllianceTask.Execute())
        {
            joinButton.interactable = false;
            SetResponded();

            ActivityManager.Close();
        }
        else
        {
            LogUtils.LogWarning("Failed to accept alliance invite.");
        }
    }

    private void SetResponded()
    {
        Player player = Player.GetCurrentPlayer();
        // Looks up the invite notification by this alliance's id; if there is none, nothing is
        // marked.
        Notification invite = player.GetInviteNotification(alliance.GetUniqueIdObject().GetUniqueId());
        if (invite != null)
        {
            invite["responded"] = "1";
        }
    }

    /// <summary>
    /// Subscribes once to the members event; the loading swirl is left untouched because the list
    /// is only searched for the leader.
    /// </summary>
    private void OnMessageAllianceMembersNotReady(AllianceContainer container)
    {
        container.MembersRetrieved -= OnMessageAllianceMembersReceived;
        container.MembersRetrieved += OnMessageAllianceMembersReceived;
    }

    private void OnMessageAllianceMembersReceived(object sender, System.EventArgs e)
    {
        List<Player> members = sender as List<Player>;
        MessageAllianceLeader(members);
    }

    private void OnMessageLoadAllianceMembersReady(List<Player> members)
    {
        MessageAllianceLeader(members);
    }

    private void MessageAllianceLeader(List<Player> members)
    {
        AllianceRank leaderRank = AllianceRank.GetLeaderRank();
        // The leader is the first member whose rank subtype equals the leader rank's; when no
        // member matches, leader is null.
        Player leader = members.Find((member) => { return member.AllianceRank.Subtype.Equals(leaderRank.Subtype); });

        string message = LanguageContext.GetScriptLanguageEntry(introductoryMessage);
        ChatUtils.BeginConversation(this, leader, message);
    }

    private void OnSettingsButtonClick()
    {
    }

    /// <summary>
    /// Opens the pact panel with the shown alliance's id and pact list, doing nothing if there is
    /// no UI controller.
    /// </summary>
    private void OnNapAllianceButtonClick()
    {
        UIController uiController = UIController.GetUIController();
        if (uiController == null) return;

        AllianceNapPanel napPanel = uiController.mainHudPanel.allianceNapPanel;
        napPanel.Init(alliance.GetUniqueIdObject().GetUniqueId(), alliance.napAlliances);
        ActivityManager.Show(napPanel);
    }

    private void OnCloseButtonClick()
    {
        ActivityManager.Close();
    }

    private void OnBackButtonClick()
    {
        ActivityManager.Back();
    }

    /// <summary>
    /// Returns true unconditionally, so input behind the panel is always blocked.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }
}
