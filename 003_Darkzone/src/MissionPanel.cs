/*
 * Runs a tabbed window with three lists (prioritized objectives, daily missions and alliance
 * missions) and a refresh panel where the player spends or buys an item that rerolls the visible
 * mission list. OnEnable applies the tab stored by Init and subscribes to inventory, mission,
 * objective and VIP events; OnDisable unsubscribes and cancels the repeating countdown.
 * SetSelectedPanel is the hub: it swaps list panels and tab visuals, then rebuilds the chosen
 * list. Objectives reuse pooled elements, while mission rows are fresh prefab instances that are
 * destroyed on the next rebuild. Event handlers re-enter these rebuild paths and recount the
 * notification badges, and selectedPanel is the shared state that tells them which tab to redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using MeltaTro.UI;
using GOP.Manager;
using GOP.Pool;
using GOP.Pool.Desc;

/// <summary>
/// Init must be called before the object is enabled, or OnEnable opens whatever selectedPanel
/// already holds, starting from the enum default Objective.
/// </summary>
public class MissionPanel : WindowPanel
{
    // Panels
    public enum PanelType
    {
        /// <summary>
        /// Objective is shown through mainMissionListPanel and the pooled objective elements; the
        /// other two values map to the daily and alliance list panels.
        /// </summary>
        Objective,
        DailyMissions,
        AllianceMissions
    }

    /// <summary>
    /// The recommended widgets are filled by FindRecommendedObjective; the header is switched off
    /// whenever no suitable objective is found.
    /// </summary>
    public Text recommendedHeader;
    public Image recommendedImage;
    public GameObject recommendedMission;

    /// <summary>
    /// Each tab has an Active and Inactive object; selecting a tab hides its Active object, which
    /// carries the Button wired in Start, and shows the Inactive one, so the open tab cannot be
    /// clicked again.
    /// </summary>
    public GameObject mainMissionsTabInactive;
    public GameObject dailyMissionsTabInactive;
    public GameObject allianceMissionsTabInactive;

    public GameObject mainMissionsTabActive;
    public GameObject dailyMissionsTabActive;
    public GameObject allianceMissionsTabActive;

    /// <summary>
    /// Each badge image is shown only for a count above zero, and its text is capped at "9+" by
    /// UpdateIndividualNotifications.
    /// </summary>
    public Image mainMissionNotificationImage;
    public Text mainMissionNotificationText;

    public Image dailyMissionNotificationImage;
    public Text dailyMissionNotificationText;

    public Image allianceMissionNotificationImage;
    public Text allianceMissionNotificationText;

    // Sub-Panel
    public GameObject dailyAllianceMissionComponent;
    /// <summary>
    /// Missions with Duration 0 are built from videoAdvertMissionComponent; all others use
    /// dailyAllianceMissionComponent.
    /// </summary>
    public GameObject videoAdvertMissionComponent;
    /// <summary>
    /// missionObjectiveComponent is both the template the pool instantiates and the key under which
    /// the pool is registered in PoolManager, so every instance of this panel shares one pool.
    /// </summary>
    public GameObject missionObjectiveComponent;
    public GameObject mainMissionListPanel;
    public GameObject dailyMissionListPanel;
    public GameObject allianceMissionListPanel;
    public Transform mainMissionsTransform;
    public Transform dailyMissionsTransform;
    public Transform allianceMissionsTransform;

    /// <summary>
    /// mainScrollElements holds pooled objects that are reused across rebuilds, while the daily and
    /// alliance lists hold instantiated objects that are destroyed each time their tab is rebuilt.
    /// </summary>
    private readonly List<GameObject> mainScrollElements = new List<GameObject>();
    private readonly List<GameObject> dailyScrollElements = new List<GameObject>();
    private readonly List<GameObject> allianceScrollElements = new List<GameObject>();
    /// <summary>
    /// Looked up or created in Awake; PopulateObjectivePanel, AddObjectiveElement and
    /// ClearMainScrollElements all depend on it being set.
    /// </summary>
    private IPool mainScrollElementPool;

    /// <summary>
    /// Records the last tab requested, so later event handlers and refresh buttons know which list
    /// to rebuild or clear.
    /// </summary>
    private PanelType selectedPanel;
    /// <summary>
    /// Each entry is a group of objective subtypes shown together with its own quota; Troops and
    /// Defenses share one group.
    /// </summary>
    private List<string[]> objectiveCategories;

    public GameObject collapsedPanel;
    public GameObject expandedPanel;
    public Button collapsePanelButton;
    public Button expandPanelButton;

    /// <summary>
    /// The refresh panel widgets below are driven by RefreshExpandedPanel, which switches between a
    /// use-item state and a buy-item state.
    /// </summary>
    public Text refreshTimerLabel;
    public Text itemsHaveLabel;
    public Button useItemButton;
    public Image dailyPanelSpinner;
    public Image alliancePanelSpinner;
    public Button buyItemButton;
    public Text refreshItemPrice;
    public Image premiumCurrencyImage;
    public Text allianceRefreshMissionsLabel;
    public Text allianceRefreshMissionsDescription;
    public Text dailyRefreshMissionsLabel;
    public Text dailyRefreshMissionsDescription;

    /// <summary>
    /// Covers the alliance list when the player has no alliance; its button leaves this window and
    /// forwards to allianceRecommendedPanel.
    /// </summary>
    public GameObject allianceMissionsBlocker;
    public Button allianceMissionsBlockerButton;

    public AllianceRecommendedPanel allianceRecommendedPanel;

    /// <summary>
    /// The Translate attribute pairs the lookup key with default text; UpdateRefreshTimer fills {0}
    /// with the formatted remaining time.
    /// </summary>
    [Translate("Refreshing missions in {0}", false)] public const string refreshRemainingTextTag = "mission_refreshtime_text";
    [Translate("Recommended:", false)] public const string recommendedText = "mission_recommended_text";

    public void Awake()
    {
        // Group order here sets the order in which objectives appear in the list; the capacity of
        // 5 matches the five groups added.
        objectiveCategories = new List<string[]>(5);
        objectiveCategories.Add(new[] {EnumUtils.GetObjectiveSubtype(ObjectiveType.Structure)});
        objectiveCategories.Add(new[] {EnumUtils.GetObjectiveSubtype(ObjectiveType.Research)});
        objectiveCategories.Add(new[]
        {
            EnumUtils.GetObjectiveSubtype(ObjectiveType.Troops), EnumUtils.GetObjectiveSubtype(ObjectiveType.Defenses)
        });
        objectiveCategories.Add(new[] {EnumUtils.GetObjectiveSubtype(ObjectiveType.Hero)});
        objectiveCategories.Add(new[] {EnumUtils.GetObjectiveSubtype(ObjectiveType.Key)});

        // Awake runs before OnEnable on the same object, so the pool exists before the first
        // PopulateObjectivePanel call.
        CreatePool();
    }

    private void CreatePool()
    {
        PoolManager poolManager = PoolManager.Instance;

        // Reuses a pool already registered for the same prefab by an earlier instance; the null
        // check below covers the case where none exists yet.
        poolManager.TryGetPool(missionObjectiveComponent, out mainScrollElementPool);

        if (mainScrollElementPool == null)
        {
            // The factory instantiates the objective prefab whenever the pool needs another
            // element; the name and the two sizing numbers are passed to ExpandingPoolDesc as
            // given.
            ExpandingPoolDesc poolDesc = new ExpandingPoolDesc(poolManager, () => Instantiate(missionObjectiveComponent),
                "MissionPanel", 4, 8);
            mainScrollElementPool = new ExpandingPool(poolDesc);
            // Registering under the prefab lets the TryGetPool call above find this pool later.
            poolManager.Add(missionObjectiveComponent, mainScrollElementPool);
        }
    }

    public void Start()
    {
        // Tab clicks pass forceUpdate false, so each Open method returns early if its list panel
        // is already showing.
        mainMissionsTabActive.GetComponent<Button>().onClick.AddListener(delegate { SetSelectedPanel(PanelType.Objective, false); });
        dailyMissionsTabActive.GetComponent<Button>().onClick.AddListener(delegate { SetSelectedPanel(PanelType.DailyMissions, false); });
        allianceMissionsTabActive.GetComponent<Button>().onClick.AddListener(delegate { SetSelectedPanel(PanelType.AllianceMissions, false); });
        buyItemButton.onClick.AddListener(() => BuyRefreshOnClick());
        useItemButton.onClick.AddListener(() => UseRefreshOnClick());
        collapsePanelButton.onClick.AddListener(() => CollapseRefreshPanel());
        expandPanelButton.onClick.AddListener(() => ExpandRefreshPanel());
        allianceMissionsBlockerButton.onClick.AddListener(() => OnBlockerButtonClick());
    }

    /// <summary>
    /// Only stores the tab; it takes effect when OnEnable calls SetSelectedPanel, which is why
    /// OnMissionButtonClick calls Init before opening the activity.
    /// </summary>
    public void Init(PanelType selectedPanel)
    {
        this.selectedPanel = selectedPanel;
    }

    private void OnEnable()
    {
        // Badges and countdown text come first, then a forced rebuild of the stored tab;
        // CloseRefreshPanels runs last, so any panel shown during the rebuild is hidden again,
        // while a countdown started there keeps repeating until OnDisable.
        UpdateNotifications();
        UpdateRefreshTimer();
        SetSelectedPanel(selectedPanel, true);
        CloseRefreshPanels();

        // These subscriptions are removed in OnDisable; each enable must be matched by a disable
        // or the handlers would be attached twice and run twice per event.
        PlayerEvents.HandlePlayerEvents(events =>
        {
            Player.GetCurrentPlayer().Inventory.InventoryEvent += OnInventoryEvent;
            events.MissionEvent += OnMissionEvent;
            events.ObjectiveEvent += OnObjectiveEvent;
            events.VipEvent += OnVipEvent;
        });

        // Runs after the event hookup so the recommendation reflects the cache at the time the
        // window opens.
        FindRecommendedObjective();

        // Tells the tutorial system the panel opened; OnDisable sends the matching false.
        PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, true));
    }

    public void RefreshCurrentPanel()
    {
        // A forced rebuild redraws the stored tab even though its list panel is already active.
        SetSelectedPanel(selectedPanel, true);
    }

    private void SetCurrentObjective(NewPriorityObjective priorityObjective)
    {
        UpdateRecommendedObjectiveElement(recommendedMission, priorityObjective);
    }

    /// <summary>
    /// Picks the first incomplete objective of type Structure or Research in cache order; other
    /// types are never recommended. For example, with priorities [Hero incomplete, Structure
    /// complete, Research incomplete], the Research entry is chosen.
    /// </summary>
    private void FindRecommendedObjective()
    {
        Player player = Player.GetCurrentPlayer();

        // Without a player or controller there is nothing to pick, so the header is hidden and the
        // method stops quietly.
        if (player == null || player.Controller == null)
        {
            recommendedHeader.enabled = false;
            return;
        }

        ObjectiveCache cache = player.Controller.objectiveCache;

        if (cache == null || cache.priorityObjectives == null)
        {
            LogUtils.LogWarning("Couldn't set recommended objective because cache or priorityObjectives is null.");
            recommendedHeader.enabled = false;
            return;
        }

        for (int i = 0; i < cache.priorityObjectives.Length; i++)
        {
            NewPriorityObjective objective = cache.priorityObjectives[i];
            ObjectiveType objectiveType = EnumUtils.GetObjectiveType(objective.GetObjective().Category.Subtype);

            if (!objective.IsComplete() && (objectiveType == ObjectiveType.Structure || objectiveType == ObjectiveType.Research))
            {
                SetCurrentObjective(objective);
                return;
            }
        }

        // Reached when every priority objective is complete or none is Structure or Research.
        recommendedHeader.enabled = false;
    }

    private void OnDisable()
    {
        // Each unsubscribe is guarded separately, because the player or the events object may
        // already be gone when the panel is disabled.
        Player currentPlayer = Player.GetCurrentPlayer();
        
        if (currentPlayer != null)
        {
            currentPlayer.Inventory.InventoryEvent -= OnInventoryEvent;
        }
        
        PlayerEvents playerEvents = PlayerEvents.Get();
        
        if (playerEvents != null)
        {
            playerEvents.MissionEvent -= OnMissionEvent;
            playerEvents.ObjectiveEvent -= OnObjectiveEvent;
            playerEvents.VipEvent -= OnVipEvent;
        }
        
        // Stops the UpdateRefreshTimer repeat started by CollapseRefreshPanel.
        CancelInvoke();

        PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, false));
    }

    private void OnInventoryEvent(object sender, System.EventArgs e)
    {
        // Inventory changes can add or remove a refresh item, which switches the refresh panel
        // between its use and buy states.
        RefreshExpandedPanel();
    }

    private void OnMissionEvent(object sender, System.EventArgs e)
    {
        MissionEventArgs args = e as MissionEventArgs;

        if (args == null)
            return;

        switch (args.EventType)
        {
            case MissionEventArgs.MissionEventType.Refresh:
                // A new mission set has arrived: redraw the current tab, recount the badges, and
                // clear any spinner left by UseRefreshOnClick.
                SetSelectedPanel(selectedPanel, true);
                UpdateMissionNotifications();
                StopSpinnerOnRefresh();
                break;
            case MissionEventArgs.MissionEventType.Expired:
                // Expiry only asks the controller for new missions; nothing on screen is rebuilt
                // here.
                Player player = Player.GetCurrentPlayer();

                if (player != null && player.Controller != null)
                {
                    player.Controller.missionController.RequestMissions();
                }
                break;
            case MissionEventArgs.MissionEventType.InstantComplete:
            case MissionEventArgs.MissionEventType.Complete:
            case MissionEventArgs.MissionEventType.Collect:
            case MissionEventArgs.MissionEventType.Dismiss:
                // Completion-type events change only the badge counts, so the lists themselves are
                // left as they are.
                UpdateMissionNotifications();
                break;
        }
    }

    private void StopSpinnerOnRefresh()
    {
        // Both spinners are hidden whatever the tab; the following RefreshExpandedPanel re-enables
        // the buttons, because ToggleButtonsOnRefresh checks spinner visibility.
        alliancePanelSpinner.gameObject.SetActive(false);
        dailyPanelSpinner.gameObject.SetActive(false);
        RefreshExpandedPanel();
    }

    private void OnObjectiveEvent(object sender, System.EventArgs e)
    {
        ObjectiveEventArgs args = e as ObjectiveEventArgs;

        // Collect fires the tutorial reward event and rebuilds the objective list even when
        // another tab is visible.
        if (args.EventType == ObjectiveEventArgs.ObjectiveEventType.Collect)
        {
            PlayerEvents.FireTutorialEvent(new TutorialEventRewardArgs(args.Objective));
            UpdateObjectiveNotifications();
            PopulateObjectivePanel();
        }

        else if (args.EventType == ObjectiveEventArgs.ObjectiveEventType.Update)
        {
            // Update also re-runs FindRecommendedObjective, since progress can change which
            // objective comes first.
            UpdateObjectiveNotifications();
            FindRecommendedObjective();
            PopulateObjectivePanel();
        }
    }

    private void OnVipEvent(object sender, System.EventArgs e)
    {
        VipEventArgs args = e as VipEventArgs;

        if (args == null)
        {
            return;
        }

        // A VIP change can change mission counts or availability, so badges are always recounted,
        // but only a visible mission tab is rebuilt.
        if (args.eventType == VipEventType.VipLevelUp || args.eventType == VipEventType.VipTimeChanged)
        {
            UpdateMissionNotifications();

            if (selectedPanel == PanelType.AllianceMissions || selectedPanel == PanelType.DailyMissions)
            {
                SetSelectedPanel(selectedPanel, true);
            }
        }
    }

    /// <summary>
    /// Builds the objective list in two passes over the groups, then maps it onto pooled elements.
    /// The first pass adds up to missionsPerCategory entries per group with the filter flag true;
    /// the second tops each group up with flag false. Example: if a group's first pass returns 1,
    /// leftoverObjectives is 3 and up to 3 more are added. The result lists every group's
    /// first-pass entries before any second-pass entries.
    /// </summary>
    public void PopulateObjectivePanel()
    {
        // With five groups this caps the list at 20 elements.
        const int missionsPerCategory = 4;

        // The player and its controller are not checked here, so callers must only invoke this
        // while a player is loaded.
        Player player = Player.GetCurrentPlayer();

        var objectiveList = new List<NewPriorityObjective>(missionsPerCategory * objectiveCategories.Count);
        int[] nextIndex = new int[objectiveCategories.Count];

        for (int i = 0; i < objectiveCategories.Count; i++)
        {
            string[] categories = objectiveCategories[i];
            // The return value is treated as the number taken for this group and drives the
            // leftover count in the second pass.
            nextIndex[i] = player.Controller.objectiveCache.AddFilteredObjectives(objectiveList, true, missionsPerCategory, categories);
        }

        // if some categories don't have objectives complete, add objectives in progress that didn't get added before
        for (int i = 0; i < objectiveCategories.Count; i++)
        {
            string[] categories = objectiveCategories[i];
            int leftoverObjectives = missionsPerCategory - nextIndex[i];

            if (leftoverObjectives > 0)
            {
                player.Controller.objectiveCache.AddFilteredObjectives(objectiveList, false, leftoverObjectives, categories);
            }
        }

        // The first callback refills an existing element for an index; the second creates one
        // through AddObjectiveElement, which appends it to mainScrollElements so later recycles
        // and ClearMainScrollElements can reach it.
        GameObjectPoolUtils.Recycle(mainScrollElementPool, mainScrollElements, objectiveList.Count,
            (recycledGameObject, index) =>
            {
                NewPriorityObjective objective = objectiveList[index];
                UpdateObjectiveElement(recycledGameObject, objective);
            },
            index =>
            {
                NewPriorityObjective objective = objectiveList[index];
                AddObjectiveElement(objective);
            });
    }

    private void AddObjectiveElement(NewPriorityObjective priorityObjective)
    {
        // Allocated under the objectives container so the pooled object appears in that scroll
        // view.
        GameObject newMissionObjective = mainScrollElementPool.Alloc(mainMissionsTransform.gameObject);
        mainScrollElements.Add(newMissionObjective);
        UpdateObjectiveElement(newMissionObjective, priorityObjective);
    }

    private void UpdateObjectiveElement(GameObject objective, NewPriorityObjective priorityObjective)
    {
        ComponentMissionExpanded objectiveComponent = objective.GetComponent<ComponentMissionExpanded>();
        // Passes both the raw level and the type-specific value from GetObjectiveValue, and hands
        // this panel to the element.
        objectiveComponent.CreateMissionExpanded(priorityObjective.GetObjective(), GetObjectiveValue(priorityObjective), priorityObjective.level, this);
    }

    private void UpdateRecommendedObjectiveElement(GameObject objective, NewPriorityObjective priorityObjective)
    {
        RecommendedMissionExpandable objectiveComponent = objective.GetComponent<RecommendedMissionExpandable>();
        objectiveComponent.CreateMissionExpanded(priorityObjective.GetObjective(), GetObjectiveValue(priorityObjective), priorityObjective.level,
            this);
    }

    /// <summary>
    /// Chooses the number shown for an objective by type: Structure and Research use the level,
    /// Troops, Defenses and Key use the first requirement's quantity, and Hero uses that quantity
    /// plus one. For example, a Hero requirement of 2 gives 3. Unknown types give -1. The
    /// requirement-based types need at least one requirement on the objective level.
    /// </summary>
    private int GetObjectiveValue(NewPriorityObjective priorityObjective)
    {
        switch (EnumUtils.GetObjectiveType(priorityObjective.GetObjective().Category.Subtype))
        {
            case ObjectiveType.Structure:
            case ObjectiveType.Research:
                return priorityObjective.level;
            case ObjectiveType.Troops:
            case ObjectiveType.Defenses:
            case ObjectiveType.Key:
                return priorityObjective.GetObjectiveLevel().requirements[0].Quantity;
            case ObjectiveType.Hero:
                return priorityObjective.GetObjectiveLevel().requirements[0].Quantity + 1;
            default:
                return -1;
        }
    }

    private void SetAllianceDailiesBlocker(bool set)
    {
        allianceMissionsBlocker.SetActive(set);
    }

    /// <summary>
    /// Closes the current activity before handing control to the alliance panel.
    /// </summary>
    private void OnBlockerButtonClick()
    {
        ActivityManager.Close(false);
        allianceRecommendedPanel.OnAllianceButtonClick();
    }

    /// <summary>
    /// Rebuilds one mission tab from scratch: it destroys that tab's previous rows, sorts a copy of
    /// the player's missions, filters them, instantiates a row per mission and fills its reward
    /// children. Sorting a copy leaves the list returned by GetMissions untouched.
    /// </summary>
    private void PopulateMissionPanel(MissionCategoryType categoryType, Transform scrollView)
    {
        Player player = Player.GetCurrentPlayer();

        if (categoryType == MissionCategoryType.Alliance)
        {
            ClearAllianceScrollElements();

            // The blocker only overlays the list; alliance missions are still built underneath it.
            if (player.HasAlliance())
            {
                SetAllianceDailiesBlocker(false);
            }
            else
            {
                SetAllianceDailiesBlocker(true);
            }
        }
        else
        {
            ClearDailyScrollElements();
        }

        List<Mission> missionList = new List<Mission>(player.GetMissions());
        // See MissionSortComparison for the order: completed first, then ad missions, then
        // in-progress ones.
        missionList.Sort(MissionSortComparison);

        var hasInProgressMissions = false;

        for (var i = 0; i < missionList.Count; i++)
        {
            Mission mission = missionList[i];

            // not this panel's mission
            if (EnumUtils.GetMissionCategoryType(mission.Category.Subtype) != categoryType)
                continue;

            //don't show ad missions
            if (mission.Duration == 0 && (IronSource.Agent.IsUnsupported() || !IronSource.Agent.isRewardedVideoAvailable()))
                continue;

            if (mission.Duration == 0 && !CanPlayVideoMissions())
                continue;

            //don't show video missions that are still waiting for callback from server
            if (IsMissionWaitingForCallback(mission))
                continue;

            // Picks the ad prefab for Duration 0 missions, otherwise the standard row.
            GameObject template = mission.Duration == 0 ? videoAdvertMissionComponent : dailyAllianceMissionComponent;
            GameObject missionPanel = UnityUtils.InstantiateFromPrefab(template, scrollView);

            // save missions so we can clear them next time
            if (categoryType == MissionCategoryType.Alliance)
            {
                allianceScrollElements.Add(missionPanel);
            }
            else
            {
                dailyScrollElements.Add(missionPanel);
            }

            ComponentDailyMissionBase missionComponent = missionPanel.GetComponent<ComponentDailyMissionBase>();
            missionComponent.CreateMissionDailyAlliance(mission, this);

            // Hero XP and item rewards are also built only inside this check, so a reward with
            // null currencies shows none of its rewards.
            if(mission.Reward.GetCurrencies() != null)
            {
                foreach(Currency rewardCurrency in mission.Reward.GetCurrencies())
                {
                    GameObject currencyReward = Instantiate(missionComponent.componentCurrencyReward);
                    currencyReward.transform.SetParent(missionComponent.currencyRewardPanelTransform);
                    // Resetting the scale after SetParent keeps the reward at its prefab size
                    // inside the parent layout.
                    currencyReward.transform.localScale = Vector3.one;
                    CurrencyRewardPanel componentCurrencyReward = currencyReward.GetComponent<CurrencyRewardPanel>();
                    componentCurrencyReward.currencyIcon.sprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(rewardCurrency.Subtype));
                    componentCurrencyReward.currencyValue.text = TextUtils.DisplayShortenedValue(rewardCurrency.Quantity);
                }

                if(mission.Reward.HeroXpGain > 0)
                {
                    GameObject heroXpReward = Instantiate(missionComponent.componentLargeReward);
                    heroXpReward.transform.SetParent(missionComponent.largeRewardPanelTransform);
                    heroXpReward.transform.localScale = Vector3.one;
                    ComponentPanelLargeReward componentRewardXp = heroXpReward.GetComponent<ComponentPanelLargeReward>();
                    componentRewardXp.rewardIcon.sprite = ResourceManager.GetRewardSpriteResource("icon_reward_xp");
                    componentRewardXp.rewardValue.color = ColorExtensions.FromRGBHex(12832486);
                    // The localized format receives the XP value wrapped in white color tags, so
                    // only the number is highlighted.
                    componentRewardXp.rewardValue.text = string.Format(LanguageContext.GetScriptLanguageEntry("objective_component_hero_xp", null), "<color=white>" + mission.Reward.HeroXpGain + "</color>");
                }

                foreach(Item rewardItem in mission.Reward.GetItems())
                {
                    GameObject itemReward = Instantiate(missionComponent.componentLargeReward);
                    itemReward.transform.SetParent(missionComponent.largeRewardPanelTransform);
                    itemReward.transform.localScale = Vector3.one;
                    ComponentPanelLargeReward componentRewardXp = itemReward.GetComponent<ComponentPanelLargeReward>();
                    componentRewardXp.rewardIcon.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(rewardItem.Subtype));
                    componentRewardXp.rewardValue.color = ColorExtensions.FromRGBHex(12832486);
                    // The item line is its server-localized name followed by a white "x" and the
                    // quantity.
                    componentRewardXp.rewardValue.text = LanguageContext.GetServerLanguageEntry(rewardItem.Name) + " <color=white>x" + rewardItem.Quantity + "</color>";
                }
            }

            // remember whether any mission is currently in progress
            if(mission.IsInProgress())
            {
                hasInProgressMissions = true;
            }
        }

        // Only disables start buttons; nothing here re-enables them, so a rebuild with no
        // in-progress mission simply leaves fresh rows in their prefab state.
        if(hasInProgressMissions)
        {
            // prevent player from clicking any missions to replace current in progress mission
            QuestStartButtonActivationToggle(false, categoryType);
        }
    }

    /// <summary>
    /// A mission is hidden while it sits in the HUD's videoMissions collection; with no
    /// UIController nothing is treated as waiting.
    /// </summary>
    private bool IsMissionWaitingForCallback(Mission mission)
    {
        UIController uiController = UIController.GetUIController();

        if (uiController != null)
        {
            MissionsHUDPanel hud = uiController.mainHudPanel.GetCurrentHUD().missionHUDPanel;
            return hud.videoMissions != null && hud.videoMissions.Contains(mission);
        }

        return false;
    }

    /// <summary>
    /// Three keys in order, each placing true before false via DoCheck. Example: a completed and b
    /// not gives -1, so a sorts first; if both are incomplete and only a has Duration 0, a still
    /// sorts first. List.Sort is not stable, so missions equal on all three keys may appear in any
    /// order.
    /// </summary>
    private int MissionSortComparison(Mission a, Mission b)
    {
        // completed before not-completed
        int compare = DoCheck(a.IsCompleted(), b.IsCompleted());

        if (compare == 0)
        {
            // ads before not ads
            compare = DoCheck(a.Duration == 0, b.Duration == 0);

            if (compare == 0)
            {
                // in-progress before not-in-progress
                return DoCheck(a.IsInProgress(), b.IsInProgress());
            }
        }
        return compare;
    }
    /// <summary>
    /// Orders true before false: (true,false) gives -1, (false,true) gives 1, and equal flags give
    /// 0.
    /// </summary>
    private int DoCheck(bool isA, bool isB)
    {
        if(isA)
        {
            if(isB)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }

        if(isB)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Enables or disables the start control on each row of the given category; any other category
    /// leaves missionScrollView null and returns.
    /// </summary>
    public void QuestStartButtonActivationToggle(bool activating, MissionCategoryType missionType)
    {
        List<GameObject> missionScrollView = null;

        if (missionType == MissionCategoryType.Alliance)
        {
            missionScrollView = allianceScrollElements;
        }
        else if (missionType == MissionCategoryType.Daily)
        {
            missionScrollView = dailyScrollElements;
        }

        if (missionScrollView == null)
        {
            return;
        }

        foreach (GameObject mission in missionScrollView)
        {
            // Entries already destroyed by Unity compare equal to null and are skipped.
            if (mission == null)
                continue;

            ComponentPanelMissionDailyAlliance panel = mission.GetComponent<ComponentPanelMissionDailyAlliance>();

            // Rows without ComponentPanelMissionDailyAlliance are left unchanged.
            if (panel != null)
            {
                panel.ActivationToggle(activating);
            }
        }
    }

    public void OpenDailyPanel()
    {
        SetSelectedPanel(PanelType.DailyMissions, true);
    }

    private void SetSelectedPanel(PanelType panelType, bool forceUpdate)
    {
        // Stored before opening, so handlers that run during or after the open rebuild the right
        // tab.
        selectedPanel = panelType;

        if (panelType == PanelType.AllianceMissions)
        {
            OpenAllianceMissions(forceUpdate);
        }
        else if (panelType == PanelType.DailyMissions)
        {
            OpenDailyMissions(forceUpdate);
        }
        else if (panelType == PanelType.Objective)
        {
            OpenObjectives(forceUpdate);
        }
    }

    /// <summary>
    /// Asks for new missions when the current set has expired; both mission tabs call this before
    /// their early-return check.
    /// </summary>
    private void MissionRefreshCheck()
    {
        Player player = Player.GetCurrentPlayer();

        if (player != null && player.Controller != null && player.Controller.missionController.IsExpired())
        {
            player.Controller.missionController.RequestMissions();
        }
    }

    private void OpenAllianceMissions(bool forceUpdate)
    {
        MissionRefreshCheck();

        // Without forceUpdate an already visible list is not rebuilt, although the expiry check
        // above has already run.
        if (!forceUpdate && allianceMissionListPanel.gameObject.activeInHierarchy)
        {
            return;
        }

        mainMissionListPanel.gameObject.SetActive(false);
        dailyMissionListPanel.gameObject.SetActive(false);
        allianceMissionListPanel.gameObject.SetActive(true);

        // The selected tab shows its Inactive object; the other tabs show their clickable Active
        // object.
        allianceMissionsTabActive.SetActive(false);
        allianceMissionsTabInactive.SetActive(true);

        dailyMissionsTabActive.SetActive(true);
        dailyMissionsTabInactive.SetActive(false);

        mainMissionsTabActive.SetActive(true);
        mainMissionsTabInactive.SetActive(false);

        // The list is built before UpdateRefreshPanel, which reads which list panel is active to
        // choose the refresh item.
        PopulateMissionPanel(MissionCategoryType.Alliance, allianceMissionsTransform);
        UpdateRefreshPanel(MissionCategoryType.Alliance);
    }

    private void OpenDailyMissions(bool forceUpdate)
    {
        MissionRefreshCheck();

        if (!forceUpdate && dailyMissionListPanel.gameObject.activeInHierarchy)
        {
            return;
        }

        mainMissionListPanel.gameObject.SetActive(false);
        dailyMissionListPanel.gameObject.SetActive(true);
        allianceMissionListPanel.gameObject.SetActive(false);

        allianceMissionsTabActive.SetActive(true);
        allianceMissionsTabInactive.SetActive(false);

        dailyMissionsTabActive.SetActive(false);
        dailyMissionsTabInactive.SetActive(true);

        mainMissionsTabActive.SetActive(true);
        mainMissionsTabInactive.SetActive(false);

        PopulateMissionPanel(MissionCategoryType.Daily, dailyMissionsTransform);
        UpdateRefreshPanel(MissionCategoryType.Daily);
    }

    private void OpenObjectives(bool forceUpdate)
    {
        // The objective tab performs no mission expiry check.
        if (!forceUpdate && mainMissionListPanel.gameObject.activeInHierarchy)
        {
            return;
        }

        mainMissionListPanel.gameObject.SetActive(true);
        dailyMissionListPanel.gameObject.SetActive(false);
        allianceMissionListPanel.gameObject.SetActive(false);

        allianceMissionsTabActive.SetActive(true);
        allianceMissionsTabInactive.SetActive(false);

        dailyMissionsTabActive.SetActive(true);
        dailyMissionsTabInactive.SetActive(false);

        mainMissionsTabActive.SetActive(false);
        mainMissionsTabInactive.SetActive(true);

        // Objectives have no refresh item, so both refresh panels are hidden.
        CloseRefreshPanels();
        PopulateObjectivePanel();
    }

    /// <summary>
    /// Keeps the refresh panel consistent with the tab: an open expanded panel gets the new
    /// category's contents, otherwise the collapsed panel is shown and the countdown started.
    /// Players without an alliance on the alliance tab get the collapsed panel with no expand
    /// button.
    /// </summary>
    private void UpdateRefreshPanel(MissionCategoryType missionCategoryType)
    {
        if (expandedPanel.activeSelf)
        {
            UpdateExpandedCategoryContents(missionCategoryType);
        }
        else if (!collapsedPanel.activeSelf)
        {
            CollapseRefreshPanel();
        }

        if (missionCategoryType == MissionCategoryType.Alliance && !Player.GetCurrentPlayer().HasAlliance())
        {
            CollapseRefreshPanel();
            expandPanelButton.gameObject.SetActive(false);
        }
        else
        {
            expandPanelButton.gameObject.SetActive(true);
        }
    }

    private void CloseRefreshPanels()
    {
        // Hides both states without stopping the countdown invoke.
        collapsedPanel.SetActive(false);
        expandedPanel.SetActive(false);
    }

    public void CollapseRefreshPanel()
    {
        collapsedPanel.SetActive(true);
        expandedPanel.SetActive(false);

        // The guard keeps repeated collapses from stacking extra timers; a delay of 0 updates the
        // label immediately, then once per second.
        if (!IsInvoking("UpdateRefreshTimer"))
        {
            InvokeRepeating("UpdateRefreshTimer", 0, 1);
        }
    }

    //Update countdown on refresh panel
    public void UpdateRefreshTimer()
    {
        // Invoked by name through InvokeRepeating, so renaming this method silently stops the
        // countdown. Example: a next refresh at 1000 and server time 940 gives 60 seconds to
        // format; negative remainders are clamped to 0.
        var player = Player.GetCurrentPlayer();

        long nextRefreshTime = player.Controller.missionController.GetNextMissionRefresh();
        long remainingTime = nextRefreshTime - BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds();

        if (remainingTime < 0)
        {
            remainingTime = 0;
        }

        string remainingTimeDisplay = BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText(remainingTime);
        string refreshLabel = LanguageContext.GetScriptLanguageEntry(refreshRemainingTextTag, null);

        refreshTimerLabel.text = string.Format(refreshLabel, remainingTimeDisplay);
    }

    private void UpdateExpandedCategoryContents(MissionCategoryType missionType)
    {
        // Shows only the label and description pair for the given category, then recomputes
        // buttons and price.
        bool aMissions = missionType == MissionCategoryType.Alliance;
        dailyRefreshMissionsLabel.enabled = !aMissions;
        dailyRefreshMissionsDescription.enabled = !aMissions;
        allianceRefreshMissionsLabel.enabled = aMissions;
        allianceRefreshMissionsDescription.enabled = aMissions;
        RefreshExpandedPanel();
    }

    public void ExpandRefreshPanel()
    {
        // The category comes from whichever mission list is visible; on the objective tab neither
        // matches and only the panels are swapped.
        if (dailyMissionListPanel.activeSelf)
        {
            UpdateExpandedCategoryContents(MissionCategoryType.Daily);
        }
        else if (allianceMissionListPanel.activeSelf)
        {
            UpdateExpandedCategoryContents(MissionCategoryType.Alliance);
        }

        if (!IsInvoking("UpdateRefreshTimer"))
        {
            CancelInvoke("UpdateRefreshTimer");
        }

        collapsedPanel.SetActive(false);
        expandedPanel.SetActive(true);

        RefreshExpandedPanel();
    }

    /// <summary>
    /// Recomputes the expanded refresh panel: button states from the spinners, then either the
    /// owned quantity with a use button, or a premium price with a buy button. It can be reached
    /// from inventory events after teardown, hence the player and destroyed guards.
    /// </summary>
    public void RefreshExpandedPanel()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            LogUtils.LogWarning("Player is null RefreshExpandedPanel()");
            return;
        }

        if (this.IsDestroyed())
        {
            LogUtils.LogWarning("Mission panel is destroyed");
            return;
        }

        ToggleButtonsOnRefresh();

        string itemType = GetCategoryItemSubtype();
        // A null subtype means the objective tab is showing; the buttons are toggled but the
        // label, price and button choice are left untouched.
        if (itemType == null)
        {
            return;
        }

        bool haveItem = HasRefreshItem(itemType);

        RefreshHaveItemsLabel(player, itemType, haveItem);
        RefreshPrice(itemType, haveItem);
        RefreshExpandedButtons(haveItem);
    }

    private void ToggleButtonsOnRefresh()
    {
        if (selectedPanel == PanelType.DailyMissions)
        {
            // Buttons are enabled only while that tab's spinner is hidden, meaning no refresh is
            // pending.
            ToggleButtons(!dailyPanelSpinner.gameObject.activeSelf);
        }
        else if (selectedPanel == PanelType.AllianceMissions)
        {
            ToggleButtons(!alliancePanelSpinner.gameObject.activeSelf);
        }
    }

    private void RefreshHaveItemsLabel(Player player, string itemSubtype, bool haveItem)
    {
        itemsHaveLabel.enabled = haveItem;
        if (haveItem)
        {
            // The text is the localized prefix joined directly to the inventory count.
            itemsHaveLabel.text = LanguageContext.GetScriptLanguageEntry("have_text", null) + player.Inventory.Quantity(itemSubtype);
        }
    }

    private void RefreshPrice(string itemSubtype, bool haveItem)
    {
        refreshItemPrice.enabled = !haveItem;
        refreshItemPrice.text = GetPremiumItemCost(itemSubtype).ToString();
        premiumCurrencyImage.enabled = !haveItem;
    }

    private void RefreshExpandedButtons(bool haveItem)
    {
        useItemButton.gameObject.SetActive(haveItem);
        buyItemButton.gameObject.SetActive(!haveItem);
    }

    /// <summary>
    /// Returns the first premium-currency cost of the item, or 0 if the item or its costs cannot be
    /// found.
    /// </summary>
    private long GetPremiumItemCost(string itemSubtype)
    {
        Item item = Item.CreateItem(itemSubtype);

        if (item == null)
            return 0;

        List<Cost> costs = item.GetCosts(item.GetItemCostIndex(Currency.PremiumCurrency));

        if (costs == null || costs.Count == 0)
            return 0;

        return costs[0].Quantity;
    }

    private string GetCategoryItemSubtype()
    {
        // The daily list is checked first; the string subtypes identify the refresh item for each
        // mission category.
        if (dailyMissionListPanel.activeSelf)
        {
            return "new_missions_category1";
        }
        if (allianceMissionListPanel.activeSelf)
        {
            return "new_missions_category2";
        }
        return null;
    }

    public bool HasRefreshItem(string itemSubtype)
    {
        // Null comes from GetCategoryItemSubtype on the objective tab and counts as having no
        // item.
        if (itemSubtype == null)
        {
            return false;
        }

        Player player = Player.GetCurrentPlayer();
        return player.Inventory.HasItem(itemSubtype);
    }

    /// <summary>
    /// Consumes one refresh item for the visible category; on success it collapses the panel,
    /// clears the current list, and shows the spinner with the buttons disabled until a Refresh
    /// mission event hides it. On failure nothing changes.
    /// </summary>
    public void UseRefreshOnClick()
    {
        string itemSubtype = GetCategoryItemSubtype();
        Player player = Player.GetCurrentPlayer();
        UsePlayerItemTask usePlayerItemTask = new UsePlayerItemTask(player.Inventory.Get(itemSubtype), 1);

        if (usePlayerItemTask.Execute())
        {
            CollapseRefreshPanel();

            if (selectedPanel == PanelType.Objective)
            {
                ClearMainScrollElements();
            }
            else if (selectedPanel == PanelType.DailyMissions)
            {
                ClearDailyScrollElements();
                dailyPanelSpinner.gameObject.SetActive(true);
                ToggleButtons(false);
            }
            else if (selectedPanel == PanelType.AllianceMissions)
            {
                ClearAllianceScrollElements();
                alliancePanelSpinner.gameObject.SetActive(true);
                ToggleButtons(false);
            }
        }
    }

    private void ToggleButtons(bool enable)
    {
        // Enabling gives the use button its default look and the buy button a highlighted one;
        // disabling puts both in the disabled state.
        ButtonType enableType = enable ? ButtonType.Highlighted : ButtonType.Disabled;
        ButtonType disableType = enable ? ButtonType.Default : ButtonType.Disabled;
        ButtonUtils.ChangeButtonType(disableType, useItemButton);
        ButtonUtils.ChangeButtonType(enableType, buyItemButton);
    }

    /// <summary>
    /// Buys one refresh item with cost index 0; if the player's currency does not cover the costs,
    /// a notification is shown and nothing is bought. After a successful purchase,
    /// RefreshExpandedPanel sees the item in the inventory and swaps the buy button for the use
    /// button.
    /// </summary>
    public void BuyRefreshOnClick()
    {
        int itemCostIndex = 0; // premium
        string itemSubtype = GetCategoryItemSubtype();
        Item item = Item.CreateItem(itemSubtype);
        List<Cost> costs = item.GetCosts(itemCostIndex);

        const string notEnoughCurrencyErrorTitle = "error_not_enough_currency_text";

        if (!costs.CheckCostsMet(Player.GetCurrentPlayer()))
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("unable_to_buy_text", null),
                LanguageContext.GetScriptLanguageEntry(notEnoughCurrencyErrorTitle, null), NotificationStyle.Attention,
                NotificationBoxDisplayType.Default, new[] { NotificationButtonStyle.DefaultButtonOk });
            return;
        }

        BaseTask buyItemTask = new BuyItemTask(item.Subtype, 1, itemCostIndex);

        if (!buyItemTask.Execute())
        {
            LogUtils.LogWarning("Failed to buy item: " + itemSubtype);
            return;
        }

        RefreshExpandedPanel();
    }

    public void OnMissionButtonClick()
    {
        // Fetched first because both branches update the HUD button state.
        ButtonManager buttonManager = UIController.GetUIController().mainHudPanel.GetCurrentHUD().missionHUDPanel.GetComponent<ButtonManager>();

        // When closed, any open activity is closed, the objective tab is preselected through Init,
        // and this panel is opened; when open, the window is closed.
        if (!isActiveAndEnabled)
        {
            if (ActivityManager.HasActivity())
            {
                ActivityManager.Close(false);
            }

            Init(PanelType.Objective);
            ActivityManager.NewActivity(this, true);
            buttonManager.buttonType = ButtonManager.ButtonType.WindowOpen;
        }
        else if (isActiveAndEnabled)
        {
            ActivityManager.Close(true);
            buttonManager.buttonType = ButtonManager.ButtonType.WindowClose;
        }
    }

    public void OnMissionButtonBackClick()
    {
        ActivityManager.Back();
    }

    public void UpdateNotifications()
    {
        UpdateMissionNotifications();
        UpdateObjectiveNotifications();
    }

    /// <summary>
    /// Counts badge values per category; every category other than Alliance counts as daily. A
    /// mission counts when it is completed or can be finished instantly and is not an ad; ad
    /// missions also count while a rewarded video is available. Example: two completed daily
    /// missions and one instantly finishable alliance mission give daily 2 and alliance 1.
    /// </summary>
    private void UpdateMissionNotifications()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        int allianceNotificationValue = 0;
        int dailyNotificationValue = 0;

        List<Mission> missions = player.GetMissions();
        for (int i = 0; i < missions.Count; i++)
        {
            Mission mission = missions[i];

            if (mission.IsCompleted() || (mission.CanInstantFinish(player) && mission.Duration > 0))
            {
                if (EnumUtils.GetMissionCategoryType(mission.Category.Subtype) == MissionCategoryType.Alliance)
                {
                    allianceNotificationValue++;
                }
                else
                {
                    dailyNotificationValue++;
                }
            }

            if (mission.Duration == 0 && CanPlayVideoMissions())
            {
                //don't count ad missions if no ads
                if (IronSource.Agent.IsUnsupported() || !IronSource.Agent.isRewardedVideoAvailable())
                    continue;

                if(EnumUtils.GetMissionCategoryType(mission.Category.Subtype) == MissionCategoryType.Alliance)
                {
                    allianceNotificationValue++;
                }
                else
                {
                    dailyNotificationValue++;
                }
            }
        }

        UpdateIndividualNotifications(allianceNotificationValue, allianceMissionNotificationImage, allianceMissionNotificationText);
        UpdateIndividualNotifications(dailyNotificationValue, dailyMissionNotificationImage, dailyMissionNotificationText);
    }

    /// <summary>
    /// Counts complete priority objectives whose reward the server has not yet reflected, meaning
    /// the player has no matching objective or one at a lower level. Example: a complete priority
    /// at level 5 with a server level of 4 adds 1.
    /// </summary>
    private void UpdateObjectiveNotifications()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        ObjectiveCache cache = player.Controller.objectiveCache;
        int notifcationValue = 0;
        for (int i = 0; i < cache.priorityObjectives.Length; i++)
        {
            NewPriorityObjective nextObjective = cache.priorityObjectives[i];

            if (nextObjective.IsComplete())
            {
                Objective serverObjective = player.GetObjective(nextObjective.objectiveSubtype);
                if (serverObjective == null || serverObjective.Level < nextObjective.level)
                {
                    notifcationValue++;
                }
            }
        }

        UpdateIndividualNotifications(notifcationValue, mainMissionNotificationImage, mainMissionNotificationText);
    }

    /// <summary>
    /// Hides the badge at zero; counts above 9 show "9+", so 12 displays as "9+".
    /// </summary>
    private void UpdateIndividualNotifications(int notificationValue, Image notificationImage, Text notificationText)
    {
        if (notificationValue > 0)
        {
            notificationImage.gameObject.SetActive(true);
            notificationText.text = notificationValue > 9 ? "9+" : notificationValue.ToString();
        }
        else
        {
            notificationImage.gameObject.SetActive(false);
        }
    }

    public List<GameObject> GetMainScrollElements()
    {
        // Returns the live list, so callers see later recycles and additions.
        return mainScrollElements;
    }

    private void ClearMainScrollElements()
    {
        // Hands the pooled objective elements back to the pool; unlike the mission lists, nothing
        // is destroyed here.
        mainScrollElementPool.Free(mainScrollElements);
    }

    private void ClearDailyScrollElements()
    {
        for (var i = 0; i < dailyScrollElements.Count; i++)
        {
            // Unity's Destroy takes effect at the end of the frame, and the list is cleared right
            // away so no stale references remain.
            Destroy(dailyScrollElements[i]);
        }

        dailyScrollElements.Clear();
    }

    private void ClearAllianceScrollElements()
    {
        for (var i = 0; i < allianceScrollElements.Count; i++)
        {
            Destroy(allianceScrollElements[i]);
        }

        allianceScrollElements.Clear();
    }

    public override bool BlockInput()
    {
        // This window always reports that it blocks input.
        return true;
    }

    public override GameObject[] GetMainHudBGOverlapObjects()
    {
        MainHUDPanel mainHudPanel = UIController.GetUIController().mainHudPanel;
        // The main currency HUD is the only object reported as overlapping this window.
        return new GameObject[] { mainHudPanel.GetCurrentHUD().mainCurrencyHUDPanel.gameObject };
    }

    /// <summary>
    /// Both video-mission filters call this; while it returns true, only the ad SDK availability
    /// checks decide whether ad missions are shown or counted.
    /// </summary>
    public static bool CanPlayVideoMissions()
    {
        return true;
    }
}
