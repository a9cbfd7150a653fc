/*
 * Shows contributors, power and unit totals for a rally that is still gathering or for a march
 * already deployed. One of the Init overloads picks the source. OnEnable then fills the header
 * stats, rebuilds the contributor rows, switches between the open-rally and deployed-march views,
 * and subscribes to the session's "march" notification processor. OnDisable clears the rows and
 * unsubscribes. A ReceivedJoinRally notification refreshes both the stats and the rows. Init has
 * to run before the panel is enabled, because OnEnable reads march and rally straight away.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Net.Notifications;
using UnityEngine;
using UnityEngine.UI;

public class RallyTroopInformationPanel : WindowPanel
{
    [Header("HEADER STATS")]
    public Text contributorsValue;
    public Text powerValue;
    
    // Views should be kept disjoint to ease proliferation errors when calling Show & Hide.
    [Header("RALLY CAPACITY STATS")]
    public GameObject openRallyContainer;
    public Text rallyUnitsValue;
    public Slider rallyCapacitySlider;
    [Header("MARCH STATS")]
    public GameObject deployedRallyContainer;
    public Text marchUnitsValue;

    [Header("RALLY MEMBERS")]
    public GameObject contributorListElement;
    public Transform spawnArea;
    
    public GameObject joinRallyComponent;
    public GameObject backButton;

    
    /// <summary>
    /// Rows created by PopulateUnits. They are tracked so a refresh or OnDisable can clear them
    /// before rebuilding.
    /// </summary>
    private List<GameObject> scrollingElements = new List<GameObject>();

    // Here there is grey area ownership over march.
    private MeltaTro.Data.March march;
    private Rally rally;

    public void Init(MeltaTro.Data.March march, bool showBackButton)
    {
        this.march = march;
        // Clears any rally from an earlier use, because the other methods choose their data source
        // purely by null checks.
        this.rally = null;
        
        backButton.SetActive(showBackButton);
    }

    public void Init(Rally rally, bool showBackButton)
    {
        this.rally = rally;
        // If the rally has no march yet, march stays null, and the panel treats the rally as still
        // open.
        this.march = rally.GetMarch();
        
        backButton.SetActive(showBackButton);
    }

    private void OnEnable()
    {
        UpdatePanelInfo();
        
        PopulateUnits();

        // Exactly one of the two containers is active at a time, chosen by whether a march exists.
        openRallyContainer.SetActive(march == null);
        deployedRallyContainer.SetActive(march != null);
        
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            INotificationProcessor marchProcessor = session.netProcessor.GetNotificationProcessor("march");
            marchProcessor.OnNotificationProcessed += OnMarchNotificationEvent;
        }
    }

    private void UpdatePanelInfo()
    {
        // A march takes precedence even when a rally is also set, so a deployed rally shows march
        // figures.
        if (march != null)
        {
            marchUnitsValue.text = CostUtils.LargeValueFormat(march.GetTotalUnitCount());
            contributorsValue.text = march.unitGroups.Count.ToString();
            powerValue.text = TextUtils.DisplayShortenedValue(march.GetTotalPower());
        }
        else
        {
            rallyUnitsValue.text = CostUtils.LargeValueFormat(rally.GetUnitCount()) + "/" + CostUtils.LargeValueFormat(rally.GetRallyCapacity());
            contributorsValue.text = rally.GetContributorsCount().ToString();
            powerValue.text = TextUtils.DisplayShortenedValue(rally.GetTotalPower());
            // The slider value is derived from the total capacity and the remaining capacity
            // through UnityUtils.UpdateProgressSlider.
            rallyCapacitySlider.value = UnityUtils.UpdateProgressSlider(rally.GetRallyCapacity(), rally.GetRemainingRallyCapacity());
        }
    }

    private void PopulateUnits()
    {
        // Removes the previous rows first, so a refresh from a notification does not duplicate
        // them.
        UnityUtils.ClearGameObjectList(scrollingElements);
        
        MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
        long marchOwnerId = player.UniqueId;
        bool isMarchContributor = false;
        List<MeltaTro.Data.UnitGroup> unitGroups = rally != null ? rally.GetUnitGroups() : march.unitGroups;
        foreach (MeltaTro.Data.UnitGroup ug in unitGroups)
        {
            // The current player counts as a contributor if any unit group is owned by their id.
            // The first match ends the search.
            if (ug.Owner != marchOwnerId) continue;

            isMarchContributor = true;
            break;
        }

        bool hasAlreadySentJoinMarch = false;
        if (rally != null && rally.GetSituationRoom() != null)
        {
            hasAlreadySentJoinMarch = RallyUtils.HasAlreadySentJoinMarch(rally.GetSituationRoom().City.X, rally.GetSituationRoom().City.Y);
        }

        bool isBriefingState = rally != null && rally.GetState() == Rally.RallyState.Briefing;
        bool hasRemainingRallyCapacity = rally != null && rally.GetRemainingRallyCapacity() >= 1; // Rallies with Capacity set to the legacy value of -1 display no message.
        bool isInSameRealm = rally != null && rally.GetRealmUID() == player.realmUID.GetUniqueId();
        
        // The join option needs every condition at once. For a briefing rally in the player's
        // realm with capacity 5, the player owning no group and no join march already sent, it
        // shows. If any one fails, for example capacity 0, it is hidden.
        bool displayDeployTroopsOption = rally != null && !hasAlreadySentJoinMarch && !isMarchContributor && hasRemainingRallyCapacity && isBriefingState && isInSameRealm;
        joinRallyComponent.SetActive(displayDeployTroopsOption);
        if (displayDeployTroopsOption)
        {
            RallyInfoNoTroopsComponent rallyInfoNoTroopsComponent = joinRallyComponent.GetComponent<RallyInfoNoTroopsComponent>();
            rallyInfoNoTroopsComponent.Init(rally);
        }

        // Sort contributors put march owner at the top.
        unitGroups = rally == null ? march.unitGroups : rally.GetUnitGroups();
        // Moves the current player's group to the front of the list in place, so [A, B, P] becomes
        // [P, A, B]. For a march this reorders march.unitGroups itself.
        int index = unitGroups.FindIndex((MeltaTro.Data.UnitGroup ug) => { return ug.Owner == player.UniqueId; });
        if (index != -1)
        {
            MeltaTro.Data.UnitGroup playerContribution = unitGroups[index];
            unitGroups.RemoveAt(index);
            unitGroups.Insert(0, playerContribution);
        }
        
        // Populate Units Data
        foreach (MeltaTro.Data.UnitGroup ug in unitGroups)
        {
            // Groups with zero or fewer units get no row.
            if (ug.GetUnitCount() <= 0)
            {
                continue;
            }
            
            GameObject header = UnityUtils.InstantiateFromPrefab(contributorListElement, spawnArea);
            ComponentPanelRallyTroopHeader unitGroupPanel = header.GetComponent<ComponentPanelRallyTroopHeader>();
            unitGroupPanel.Init(ug);
            
            scrollingElements.Add(header);
        }
    }
    
    
    private void OnDisable()
    {
        UnityUtils.ClearGameObjectList(scrollingElements);
        
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            INotificationProcessor marchProcessor = session.netProcessor.GetNotificationProcessor("march");
            marchProcessor.OnNotificationProcessed -= OnMarchNotificationEvent;
        }
    }

    public void OnMarchNotificationEvent(object sender, System.EventArgs e)
    {
        NetworkNotificationEvent notificationEvent = e as NetworkNotificationEvent;
        MarchNotification marchNotification = notificationEvent.BaseNotification as MarchNotification;
        if (marchNotification == null) return;
        
        NotificationSource source = marchNotification.source;
        switch (source)
        {
            case NotificationSource.ReceivedJoinRally:
                UpdatePanelInfo();
                PopulateUnits();
                break;
        }
    }
    
        
    public void OnButtonCloseClick()
    {
        ActivityManager.Close();
    }

    public void OnButtonBackClick()
    {
        // Goes back first, then checks the panel that is now current. If it is the rallies
        // overview and this rally is deployed, it switches that overview to the deployed tab.
        ActivityManager.Back();
        
        if (ActivityManager.GetActivityManager().GetActivity().GetCurrentPanel() is RalliesOverviewPanel && rally != null && rally.GetState() == Rally.RallyState.Deployed)
        {
            RalliesOverviewPanel ralliesOverviewPanel = (RalliesOverviewPanel)ActivityManager.GetActivityManager().GetActivity().GetCurrentPanel();
            ralliesOverviewPanel.OnDeployedRalliesTabClick();
        }
    }

    /// <summary>
    /// While this panel is open, it blocks input but still allows a manual close.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }

    public override bool PreventManualClose()
    {
        return false;
    }
}
