/*
 * Root HUD controller that holds inspector references to the game's panels and manages when the
 * chat panel is visible. Awake picks the mobile layout as the current HUD and destroys the
 * standalone one. Every chat and timer method reads that current HUD, so they all assume Awake has
 * run. Start subscribes to world and city selection changes, while OnEnable and OnDisable add and
 * remove the activity-stack and session chat handlers. Chat is hidden when an activity opens, a
 * tile, march or city slot is selected, or the timer panel expands, and it is shown again
 * according to the HUD state. System chat messages whose source is "nuke" fill in the nuclear
 * launch popup, which opens at once or waits until the activity stack is empty.
 */
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Activity;
using UnityEngine;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using UI.Windows.ShardReactor;
using LitJson;

public class MainHUDPanel : MonoBehaviour {
	public PlatformSpecificHUD standaloneHUD;
	public PlatformSpecificHUD mobileHUD;

	/// <summary>
	/// Set only in AssignCurrentHUD during Awake, and never reassigned afterwards; GetCurrentHUD
	/// returns null before Awake has run.
	/// </summary>
	private PlatformSpecificHUD currentHUD;

	public ChallengeHUDPanel eventsHudPanel;

	public VipPanel vipPanel;
	public DailyRewardPanel dailyRewardPanel;
	public PeriodicRewardPanel periodicRewardPanel;
	public DailyRewardGuidePanel dailyRewardGuidePanel;
	public ItemsPanel itemsPanel;
	public ItemsResourcePanel itemResourcePanel;
	public FloatingMessagePanelController floatingMessagePanelController;
	public MissionPanel missionPanel;
	public SettingsPanel settingsPanel;
	public ChallengePanel challengePanel;
	public NotificationsPanel notificationsPanel;
	public ShopPanel shopPanel;
	public MedicalBayPanel medicalBayPanel;
	public UnitProductionPanel productionPanel;
	public TradePanel tradePanel;
	public HeroPanel heroPanel;
	public ContainmentPanel containmentPanel;
	public OutpostEngineeringPanel outpostPanel;
	public SecurityStationPanel reinforcementsPanel;
	public OperationsPanel operationsPanel;
	public HangerBayPanel hangarBayPanel;
	public FacilityOverviewMainPanel overviewPanel;
	public DroneDeploymentPanel droneDeploymentPanel;
	public DroneMissionResultPanel droneMissionResultPanel;
	public RankingsPanel rankingsPanel;
	public RankingsCategoryPanel rankingsCategoryPanel;
	public AllianceInformationPanel allianceInformationPanel;
	public AllianceNapPanel allianceNapPanel;
	public AllianceRecommendedPanel allianceRecommendedPanel;
	public CasinoPanel casinoPanel;
	public PlayerRenamePanel playerRenamePanel;

	public BuffPanel buffPanel;
	public CurrencyPanel premiumCurrencyHUDPanel;

	public CombatPanel combatPanel;
	public CombatResultsPanel combatResultsPanel;
	public BattleReportPanel battleReportPanel;
	public TeleportPanel teleportPanel;
	public UpgradeOutpost upgradeOutpostPanel;
	public ViewOutpost viewOutpostPanel;
	public DemolishOutpostPanel demolishOutpostPanel;
	public ScoutingReportPanel scoutReportPanel;
	public IncomingMarchReportPanel incomingMarchReportPanel;
	public OutpostSlotRequired outpostSlotRequired;
	public MOVAvailablePanel movAvailablePanel;
	public AlienReportPanel alienReportPanel;
	public DeploymentPanel deploymentPanel;
	public HudStateManager hudStateManager;

	public HeroLevelUpPanel heroLevelUpPanel;
	public HeadquartersUpgradePanel headquartersUpgradePanel;
	public MarchWarningHUD marchWarningHUDPanel;
	public ToastAreaPanel toastAreaPanel;
	public BookmarkPanel bookmarkPanel;
	public ChallengeRewardPanel challengeRewardPanel;
	public PlayerInfoPanel playerInfoPanel;
	public RecallConfirmPanel recallConfirmPanel;
	public SwitchAccountPanel switchAccountPanel;
	public RateUsPanel rateUsPanel;
	public NewsPanel newsPanel;
	public ShopPurchaseCompletePanel shopPurchaseCompletePanel;
	public HelpPanel helpPanel;
	public DailyShardBoosterRewardPanel dailyShardBoosterRewardPanel;
	public GenericToastPanel genericToastPrefab;
	public RelocatePanel relocatePanel;
	public ReturningMovingPlayer returningMovingPlayer;
	public RelocateUnavailablePanel relocateUnavailablePanel;
	public SiloLeaderboardPanel siloLeaderboardPanel;
	public CityShieldHUDPanel cityShieldHUDPanel;
	public NuclearLaunchPopupPanel nuclearSiloLaunchPanel;
	public SupportPanel supportPanel;
	public ActiveMissileSilosPanel activeMissileSilosPanel;
	public RalliesOverviewPanel ralliesOverviewPanel;
	public CreateRallyPanel createRallyPanel;
	public RallyTroopInformationPanel rallyTroopInformationPanel;
	public BlockedListPanel blockedListPanel;
	public ShelterPanel shelterPanel;
	public ShardCondenserFacebookPanel shardReactorFacebookPanel;
	public ShardCondenserPanel shardReactorMainPanel;
	public ShardReactorLoadingPanel shardReactorLoadingPanel;
	public InvaderAttackPanel invaderAttackPanel;
	public MultipleUseItemPanel multipleItemUsePanel;
	public RegionClosurePanel regionClosurePanel;

	public RegionTransferInfoPanel regionTransferInfoPanel;

	public GameObject eventHUDPanel;
	public GameObject loadingSwirl;

	public GameObject enabledUIGroup;
	public GameObject disabledUIGroup;
	public GameObject hudTopGroup;
	public GameObject hudRightGroup;

	/// <summary>
	/// Created in Start, so GetHudHidingController returns null if it is called before Start.
	/// </summary>
	private HudHidingController hudHidingController;

	public AllianceHelpPanel allianceHelpPanel;
	public ViewGearPanel viewGearPanel;
	public HeroArmoryPanel heroArmoryPanel;
	public LootBoxRewardPanel lootBoxRewardPanel;
	public LootBoxPercentageInformationPanel LootBoxPercentageInformationPanel;

	/// <summary>
	/// Awake runs before OnEnable and Start, so currentHUD is already set when the first chat,
	/// activity or selection handler fires.
	/// </summary>
	void Awake() {
		AssignCurrentHUD();
	}

	public void Start() {
		// The selection subscriptions are made once in Start, while the activity and chat
		// subscriptions follow OnEnable and OnDisable.
		WorldSelectionController.GetSelectionController().selection.SelectionChanged += OnWorldSelectionChanged;
		CitySelectionController.GetSelectionController().selection.SelectionChanged += OnCitySelectionChanged;
		
		hudHidingController = new HudHidingController(this);
		hudHidingController.Init();
	}

	private void AssignCurrentHUD() {
		// The mobile layout is always chosen; the standalone HUD's resolutionMode is not
		// consulted.
		currentHUD = mobileHUD;
		mobileHUD.gameObject.SetActive(true);

		//Cleanup the platform we don't use
		if (standaloneHUD) {
			// Cleanup destroys the standalone HUD's GameObject. The Unity object truth test skips
			// this when the field is unassigned or already destroyed.
			standaloneHUD.Cleanup();
		}
	}
	
	public PlatformSpecificHUD GetCurrentHUD() {
		return currentHUD;
	}
	
	public void OnEnable() {
		ActivityManager activityManager = ActivityManager.GetActivityManager();
		// Only the first push onto and the last pop from the activity stack are observed, so
		// nested activities do not toggle chat repeatedly.
		activityManager.FirstActivityStarted += ActivityStarted;
		activityManager.LastActivityEnded += ActivityEnded;

		GameSession session = GameSession.GetCurrentSession();
		// With no current session, no chat handler is attached, so nuke popups cannot be triggered
		// until the panel is re-enabled with a session.
		if (session != null) {
			session.netProcessor.ChatEvents += OnChatReceived;
		}
	}

	public void OnDisable() {
		ActivityManager activityManager = ActivityManager.GetActivityManager();
		activityManager.FirstActivityStarted -= ActivityStarted;
		activityManager.LastActivityEnded -= ActivityEnded;

		GameSession session = GameSession.GetCurrentSession();
		if (session != null) {
			session.netProcessor.ChatEvents -= OnChatReceived;
		}
	}
	
	private void OnChatReceived(object sender, System.EventArgs e) {
		// Assumes the chat event always carries NetworkChatEventArgs; any other EventArgs type
		// throws InvalidCastException here.
		NetworkChatEventArgs msg = (NetworkChatEventArgs) e;

		WorldMapController map = WorldMapController.Get();

		//Skip nuke if new city or mid transition
		if (map == null || map.cameraController.IsCameraLocked()) return;
		
		// Only messages with the System display type are parsed as JSON; player chat is ignored.
		if (msg.chat != null && msg.chat.display == (int)ChatDisplayType.System) {
			string json = msg.chat.content;
			LitJson.JsonData data = JsonUtils.ConvertToJsonData(json);
			string source = data.Get("source").GetString();

			// The comparison is exact and case-sensitive, so a source of "Nuke" does not open the
			// popup.
			if (source != null && source.Equals("nuke")) {
				int fromX = data.Get("from_x").GetInt(true);
				int fromY = data.Get("from_y").GetInt(true);
				int targetX = data.Get("target_x").GetInt(true);
				int targetY = data.Get("target_y").GetInt(true);

				// A negative target coordinate on either axis drops the message without touching
				// the popup.
				if (targetX >= 0 && targetY >= 0) {
					LitJson.JsonData aName = data.Get("alliance_name");
					// A missing alliance name becomes empty. A tag "ABC" is shown as "[ABC]", and
					// a missing tag adds no brackets.
					string name = aName != null ? (string) aName : string.Empty;
					LitJson.JsonData aTag = data.Get("alliance_tag");
					string allianceTag = aTag != null ? "[" + (string) aTag + "]" : string.Empty ;
					// The silo description comes from the launch origin coordinates, not from the
					// target.
					SiloType type = GameScene.Get().siloDescription.GetStaticSiloNameFromCoords(fromX, fromY);
					string description = GameScene.GetSiloDescription(type);
					UIController uiController = UIController.GetUIController();
					
					NuclearLaunchPopupPanel popup = uiController.mainHudPanel.nuclearSiloLaunchPanel;
					// The popup is filled in before the tutorial check, so its data is updated
					// even when it will not be shown.
					popup.Init(name, allianceTag, description, fromX, fromY, targetX, targetY);
				
					if (uiController.tutorialController.IsTutorialInProgress()) {
						return; //Don't show nuke messages to players in the tutorial
					}
					// The popup only opens on an empty activity stack. Otherwise it waits for the
					// last activity to close. Several nukes arriving while busy share one
					// subscription.
					if (!ActivityManager.HasActivity ()) {
						ActivityManager.Show (uiController.mainHudPanel.nuclearSiloLaunchPanel);
					} else {
						ActivityManager activityManager = ActivityManager.GetActivityManager();
						activityManager.LastActivityEnded -= OnActivityEnded;
						activityManager.LastActivityEnded += OnActivityEnded;
					}
				} 
			}
		}
	}

	/// <summary>
	/// Deferred half of the nuke popup, subscribed by OnChatReceived. It keeps waiting while any
	/// activity remains on the stack. Once the stack is empty, it opens the popup and unsubscribes
	/// itself, so the popup opens only once however many nukes arrived.
	/// </summary>
	public void OnActivityEnded(IActivity source) {
		if (this.IsDestroyed () || ActivityManager.HasActivity ()) return;
		ActivityManager.NewActivity (UIController.GetUIController ().mainHudPanel.nuclearSiloLaunchPanel);
		ActivityManager activityManager = ActivityManager.GetActivityManager();
		activityManager.LastActivityEnded -= OnActivityEnded;
	}

	/// <summary>
	/// A tile or march selection hides chat and the region HUD. Any other selection, including
	/// clearing it, goes to the state-dependent restore path.
	/// </summary>
	private void OnWorldSelectionChanged(WorldMapSelection selection) {
		if (this.IsDestroyed ()) return;
		if (selection.HasTileSelection() || selection.HasMarchSelection()) {
			HandleWorldSelectionChatHideSelection();
		} else {
			HandleWorldSelectionOtherSelection();
		}
	}
	
	private void HandleWorldSelectionChatHideSelection() {
		currentHUD.chatPanel.HideChatPanel();
		currentHUD.regionHUDPanel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Does nothing in City state. In World state it shows chat and the region HUD. In RegionView
	/// it shows chat, moves chat off the realm room, and shows the region HUD only when the viewed
	/// realm is known and cannot be relocated to.
	/// </summary>
	private void HandleWorldSelectionOtherSelection() {
		HudState state = HudStateManager.GetHudState();

		if (state == HudState.City) return;
		
		currentHUD.chatPanel.ShowChatPanel();

		switch (state) {
			case HudState.World:
				currentHUD.regionHUDPanel.gameObject.SetActive(true);
				break;
			case HudState.RegionView:
				SetChatForRegion();

				GameScene scene = GameScene.Get();
				RealmCache cache = RealmController.Get().GetRealmCache(scene.worldMapController.worldMapView.GetViewingRealm());
				// A null Realm in the cache leaves the region HUD in whatever state it already
				// had.
				if (cache.Realm != null && !RegionUtils.CanRelocateTo(cache.Realm)) {
					currentHUD.regionHUDPanel.gameObject.SetActive(true);
				}
				break;
		}

		if (state == HudState.RegionView) {
			SetChatForRegion();
		}
	}
	
	/// <summary>
	/// Acts only when the realm room is active. It switches to the alliance room if the player has
	/// an alliance, otherwise to the message room; any other active room is left alone.
	/// </summary>
	private void SetChatForRegion() {
		GameSession session = GameSession.GetCurrentSession();
        if (session != null) {
        	MeltaTro.ChatSystem.ChatManager manager = session.chatManager;
			if (manager.ActiveRoom == ChatRoomType.Realm) {
				Player player = Player.GetCurrentPlayer();
				if (player.HasAlliance()) {
					manager.SetActiveRoom(ChatRoomType.Alliance);	
				} else {
					manager.SetActiveRoom(ChatRoomType.Message);	
				}
			}
        }
	}
	
	/// <summary>
	/// A city slot selection hides chat. Clearing it shows chat again unless the HUD is in World
	/// state, where the world-selection handler owns chat visibility.
	/// </summary>
	private void OnCitySelectionChanged(SceneSelection selection) {
		if (selection.HasSlotSelection()) {
			currentHUD.chatPanel.HideChatPanel();
		} else {
			if (HudStateManager.GetHudState() == HudState.World) return;
			currentHUD.chatPanel.ShowChatPanel();
		}
	}

	/// <summary>
	/// Runs only when the first activity opens, so chat stays hidden for the whole stack of
	/// activities.
	/// </summary>
	private void ActivityStarted(IActivity source) {
		currentHUD.chatPanel.HideChatPanel();
	}
	
	private void ActivityEnded(IActivity source) {
		// While the expanded timer panel is open, chat stays hidden even after all activities
		// close.
		if (currentHUD.expandedTimerPanel.activeSelf) return;

		// The state is read through UIController's mainHudPanel rather than this instance's own
		// field.
		HudStateManager hudManager = UIController.GetUIController().mainHudPanel.hudStateManager;
		switch (hudManager.State) {
			case HudState.City:
				CitySelectionController citySelectionController = CitySelectionController.GetSelectionController();
				if (!citySelectionController.selection.HasSlotSelection()) {
					currentHUD.chatPanel.ShowChatPanel();
				}
				break;
			case HudState.World:
				WorldSelectionController worldSelectionController = WorldSelectionController.GetSelectionController();
				if (!worldSelectionController.selection.HasTileSelection() && !worldSelectionController.selection.HasMarchSelection()) {
					currentHUD.chatPanel.ShowChatPanel();
				}
				break;
			// Region map and region view always show chat, then move it off the realm room.
			case HudState.RegionMap:
			case HudState.RegionView:
				currentHUD.chatPanel.ShowChatPanel();
				SetChatForRegion();
				break;
		}
	}

	/// <summary>
	/// A visible compact timer panel means the call expands; otherwise it collapses.
	/// </summary>
	public void ToggleTimerPanel() {
		if (currentHUD.timerPanel.activeSelf) {
			SetTimerPanelState(true);
		} else {
			SetTimerPanelState(false);
		}
	}

	/// <summary>
	/// Expansion only takes effect in high-resolution mode. Otherwise the compact panel is forced
	/// on, the expanded panel is left untouched, and chat is shown unless a city slot is selected.
	/// </summary>
	public void SetTimerPanelState(bool expanded) {
		if (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.HighResolution) {
			currentHUD.timerPanel.SetActive(!expanded);
			currentHUD.expandedTimerPanel.SetActive(expanded);
		
			if (expanded) {
				currentHUD.chatPanel.HideChatPanel();
			} else {
				// After collapsing, chat returns unless a city slot is selected; the HUD state is
				// not consulted here.
				CitySelectionController citySelectionController = CitySelectionController.GetSelectionController();

				if (!citySelectionController.selection.HasSlotSelection()) {
					currentHUD.chatPanel.ShowChatPanel();
				}
			}
		} else {
			currentHUD.timerPanel.SetActive(true);
			CitySelectionController citySelectionController = CitySelectionController.GetSelectionController();

			if (!citySelectionController.selection.HasSlotSelection()) {
				currentHUD.chatPanel.ShowChatPanel();
			}
		}
	}

	public HudHidingController GetHudHidingController() {
		return hudHidingController;
	}
}
