/*
 * Builds the action bar that appears when a tile or march is selected on the world map, and runs
 * whichever action the player clicks. Init stores the selected position, march and realm. UpdateUI
 * then rebuilds availableButtons from the realm cache, the march controller and the player's
 * state, and shows only those child WorldActionButtons whose action type is in that list. The
 * branch taken depends on context: viewing another realm, nuclear view, a blocked tile near a silo
 * or mothership, a selected march, or an ordinary tile with its city, location and territory. Each
 * click goes through OnClick to a handler that checks its own conditions again before opening a
 * panel or showing a notification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using MeltaTro.Utils;
using BelsaNex.ClientFramework.Time;
using Hero = MeltaTro.Data.Hero;
using MeltaTro.Bookmark;
using Scripts.UI.Wonder;
using Error = BelsaNex.ClientFramework.Net.Common.Error;
using BelsaNex.ClientUnity.Bookmark;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.WorldMap;
using Bookmark = BelsaNex.ClientUnity.Bookmark.Bookmark;
using BelsaNex.ClientUnity.Activity;

/// <summary>
/// Expects WorldActionButton children, each carrying a Button component, to exist when Awake runs;
/// position, selectedMarch and realmUid only hold meaningful values after Init has been called.
/// </summary>
public class WorldSelectionPanel : MonoBehaviour {
	/*
	 * Text descriptions for information popups.
	 */
	[Translate("Maximum Oupost")]
	public const string maximumOutpostsReachedTitle = "maximum_outposts_reached_title";
	/// <summary>
	/// Formatted with OutpostEngineeringPanel.MAX_OUTPOSTS in BuildOutpost, so the text needs
	/// exactly one placeholder.
	/// </summary>
	[Translate("You have reached the Outpost Limit of {0}.")]
	public const string maximumOutpostsReachedMessage = "maximum_outposts_reached_message";
	[Translate("Nuclear Launch Aborted")]
	public static readonly string NoNukesTitle = "no_active_missile_silo_title";
	[Translate("No missile silo can launch any nukes right now.")]
	public static readonly string NoNukesMessage = "no_active_missile_silo_message";
	/// <summary>
	/// Formatted in BookmarkLocation with the bookmarked x then y coordinates.
	/// </summary>
	[Translate("Position [ {0}, {1} ] has been added to your bookmarks.")]
	public static readonly string BookmarkAddedTag = "bookmark_added";
	[Translate("Bookmark has already been added.")]
	public static readonly string BookmarkAlreadyAddedTag = "bookmark_already_added";
	[Translate("Facility Shielded")]
	public const string targetShieldedTitle = "city_protected_shielded_title";
	[Translate("The target facility is protected by a shield.")]
	public const string targetShieldedMessage = "city_protected_shielded_message";
	[Translate("Enemy Attack Warning")]
	public const string confirmAlienAttackTitle = "alien_report_confirm_attack_title";
	/// <summary>
	/// Shown by ConfirmAttackNpc with Cancel and Ok buttons when the enemy units' total power
	/// exceeds 65% of the player's power; only Ok continues the attack.
	/// </summary>
	[Translate("Attacking these Enemies will likely end in defeat, are you sure you want to continue?")]
	public const string confirmAlienAttackMessage = "alien_report_confirm_attack_message";


	[Translate("Scout not ready")]
	public static readonly string ScoutDelayTitle = "scout_delay_title";
	/// <summary>
	/// Filled with the remaining seconds computed by IsScoutAvailable and formatted through
	/// StringUtils.SafeFormat in StartMarchUI.
	/// </summary>
	[Translate("Wait {0} seconds before the next Scout can be sent.")]
	public static readonly string ScoutDelayMessage = "scout_delay_message";

	/*
	 * Rally text popup descirptions.
	 */
	[Translate("This player does not have a rally.")]
	public const string noRallyFoundToJoin = "no_rally_found_to_join";
	/// <summary>
	/// Used by StartRally to refuse a second rally while the player already has one in progress.
	/// </summary>
	[Translate("You already have a Rally in progress.")]
	public const string rallyInProgress = "rally_in_progress";

	/// <summary>
	/// Filled once in Awake from the child components; 19 is only the starting capacity, and the
	/// list grows if more children are found.
	/// </summary>
	private List<WorldActionButton> buttons = new List<WorldActionButton>(19);
	/// <summary>
	/// Every grid, territory, silo, mothership and march lookup in this class uses this tile. Init
	/// sets it, and when the selected march is interacting Init replaces it with that march's
	/// destination.
	/// </summary>
	private RealmVector position;
	/// <summary>
	/// Null means tile mode; when set, the march-specific button rules in GetMarchAvailableButtons
	/// apply instead of the tile rules.
	/// </summary>
	private March selectedMarch;
	/// <summary>
	/// The realm being viewed. It is compared with the player's own realm to detect cross-realm
	/// viewing and is passed to the realm cache and securable-controller lookups.
	/// </summary>
	private long realmUid;
	/// <summary>
	/// Rebuilt on every UpdateUI; each top-level builder clears it first and helpers only append.
	/// Duplicates such as Attack added twice are harmless because visibility only checks Contains.
	/// </summary>
	private List<WorldActionType> availableButtons = new List<WorldActionType>();
	public void Awake() {
		var foundButtons = GetComponentsInChildren<WorldActionButton>();
		// Runs once per component lifetime, so each button gets exactly one listener for as long
		// as the object exists.
		for (int i = 0; i < foundButtons.Length; i++) {
			var item = foundButtons[i];
			buttons.Add(item);
			var button = item.gameObject.GetComponent<Button>();
            var action = item.actionType;
            // The action type is copied into a variable scoped to the loop body, so each lambda
            // keeps its own button's action rather than sharing a single loop value.
            button.onClick.AddListener(() => OnClick(action));
		}
	}

	public void OnEnable()
	{
        // Rebuilds before subscribing so the bar is correct the moment it appears, even if no
        // march event arrives.
        UpdateUI();
        var playerEvents = PlayerEvents.Get();
        if (playerEvents != null) {
            // Paired with the unsubscribe in OnDisable; together they keep a single handler
            // attached across repeated enable and disable cycles.
            playerEvents.MarchEvent += OnMarchEvent;
        }

        var uicontroller = UIController.GetUIController();
		// On PC resolution the alliance help panel is hidden while this bar is open; OnDisable
		// restores it through UpdateHelpAlliesPanel.
		if (uicontroller != null && uicontroller.GetResolutionMode() == UIResolutionMode.PC) //  PC only. Game Requirement.
        {
			uicontroller.mainHudPanel.GetCurrentHUD().allianceHUDPanel.helpAlliesPanel.SetActive(false);
        }		
	}

	public void OnDisable()
	{
		var playerEvents = PlayerEvents.Get();
		if (playerEvents != null) {
			playerEvents.MarchEvent -= OnMarchEvent;   
		}

		var uicontroller = UIController.GetUIController();
		if (uicontroller != null && uicontroller.GetResolutionMode() == UIResolutionMode.PC) //  PC only. Game Requirement.
        {
	        // Recomputes the alliance help panel state on PC only, mirroring the hide done in
	        // OnEnable.
	        uicontroller.mainHudPanel.GetCurrentHUD().allianceHUDPanel.UpdateHelpAlliesPanel();
        }		
	}

	private void OnMarchEvent(object sender, EventArgs e)
	{
		// Casts without checking the type, so MarchEvent must always be raised with
		// MarchEventArgs.
		var mae = (MarchEventArgs)e;
		var march = mae.March;
		// Only marches headed for the selected tile matter. A march arriving (Interacting) or
		// leaving (Returning) changes which attack, scout, recall or secure buttons apply there;
		// other stages are ignored.
		if (march != null && march.DestinationX == position.x && march.DestinationY == position.y) {
			if (march.Stage == MarchStage.Interacting) {
				UpdateUI();
			} else if (march.Stage == MarchStage.Returning) {
				UpdateUI();
			}
        }
	}

    public void Init(WorldMapSelection selection, long realmUid) {
        position = selection.GetSelection();
		selectedMarch = selection.GetSelectedMarch();
		// A march sitting on a tile is drawn at its destination, so tile lookups are pointed there
		// instead of at the raw selection point.
		if (selectedMarch != null && selectedMarch.Stage == MarchStage.Interacting) {
			position = new RealmVector(selectedMarch.DestinationX, selectedMarch.DestinationY);
		}
		this.realmUid = realmUid;
	    // While the panel is inactive the rebuild is deferred, because OnEnable calls UpdateUI
	    // anyway.
	    if (gameObject.activeSelf) {
		    UpdateUI();
	    }
    }

    /// <summary>
    /// Returns null when there is no session or realm controller. Callers treat null as having no
    /// tile data, which hides every button or aborts the action.
    /// </summary>
    private RealmGridData GetCurrentGrid() {
	    var session = GameSession.GetCurrentSession();
	    if (session == null) {
		    return null;
	    }
	    var realmController = session.GetRealmController();
	    if (realmController == null) {
		    return null;
	    }
	    // Uses realmUid (the viewed realm) rather than the player's home realm, so cross-realm
	    // tiles resolve against the right cache.
	    var realmCache = realmController.GetRealmCache(realmUid);
	    return realmCache.GetGridDataFromTile(position.x, position.y);
    }

    /// <summary>
    /// Same lookup chain as GetCurrentGrid but returns the territory claim on the tile; null means
    /// no territory, which several tile rules accept as buildable.
    /// </summary>
    private TerritoryTile GetTerritory() {
	    var session = GameSession.GetCurrentSession();
	    if (session == null) {
		    return null;
	    }
	    var realmController = session.GetRealmController();
	    if (realmController == null) {
		    return null;
	    }
	    var realmCache = realmController.GetRealmCache(realmUid);
	    return realmCache.GetTerritoryFromTile(position.x, position.y);
    }

    private void UpdateUI() {
    	// Guards calls that arrive before Awake has collected the buttons, or when the object has
    	// none.
    	if (buttons.Count == 0) {
    		return;
		}
	    RealmGridData data = GetCurrentGrid();
		if (data != null) {
            // Branch priority is cross-realm first, then nuclear view, then blocked tiles, then
            // ordinary tiles. For example, a blocked tile in another realm goes through
            // GetCrossRealmButtons, which does its own blocked check.
            WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
			if (IsViewingOtherRealm()) {
				GetCrossRealmButtons(data);
			} else if (HudStateManager.GetHudState() == HudState.NuclearWorldView) {
				GetNukeButton();
			} else if (worldMap != null && worldMap.IsBlocked(position.x, position.y)) {
				GetAvailableButtonsBlocked(data);
		    } else {
				GetAvailableButtons(data);
			}
		} else {
			// With no grid data for the tile every button ends up hidden, because the visibility
			// loop below treats an empty list as showing nothing.
			availableButtons.Clear();
		}
			
		for (int i = 0; i < buttons.Count; i++) {
			var item = buttons[i];
			// For example, if the list holds Info and Attack, only the buttons whose actionType is
			// Info or Attack stay active and every other child is deactivated.
			bool visible = availableButtons.Count > 0 ? availableButtons.Contains(item.actionType) : false;
		    item.gameObject.SetActive(visible);
		}
    }

    private void GetNukeButton() {
		// Nuclear view offers a launch on any tile, whatever the tile contains.
		availableButtons.Clear();
	    availableButtons.Add(WorldActionType.NukeLaunch);
    }

    private bool IsViewingOtherRealm() {
	    var player = Player.GetCurrentPlayer();
	    // A missing player counts as viewing the home realm, so the normal button rules run.
	    return player != null && player.realmUID.GetUniqueId() != realmUid;
    }

	private void OnClick(WorldActionType actionType) {
		// Most march actions funnel into StartMarchUI with different intents; Attack, Rally,
		// RallyJoin and Secure go through handlers that validate first. FreeRecall and Recall
		// share the same confirm panel.
		switch (actionType) {
			case WorldActionType.ViewCity:
				var hudStateManager = UIController.GetUIController().mainHudPanel.hudStateManager;
				if (hudStateManager != null) {
					hudStateManager.Toggle();
				}
				break;
			case WorldActionType.Harvest:
				StartMarchUI(MarchIntent.Gather);
				break;
			case WorldActionType.Attack:
				StartAttackMarch();
				break;
			case WorldActionType.Rally:
				StartRally();
				break;
			case WorldActionType.RallyJoin:
				StartJoinRally();
				break;
			case WorldActionType.Trade:
				StartMarchUI(MarchIntent.Delivery);
				break;
			case WorldActionType.Teleport:
				StartTeleport();
				break;
			case WorldActionType.Build:
				BuildOutpost();
				break;
			case WorldActionType.Transfer:
				StartMarchUI(MarchIntent.Transfer);
				break;
			case WorldActionType.Reinforce:
				StartMarchUI(MarchIntent.Assist);
				break;
			case WorldActionType.Secure:
                StartSecureUI();
                break;
			case WorldActionType.Capture:
				StartMarchUI(MarchIntent.Contest);
				break;
			case WorldActionType.Scout:
				StartMarchUI(MarchIntent.AttackScout);
				break;
			case WorldActionType.Outpost:
				SelectRelevantOutPostUI();
				break;
			case WorldActionType.ViewAlien:
				ViewAlien();
				break;
			case WorldActionType.Bookmark:
				BookmarkLocation();
				break;
			case WorldActionType.Boost:
				BoostMarch();
				break;
			case WorldActionType.FreeRecall:
			case WorldActionType.Recall:
				ShowRecallMarchPanel();
				break;
			case WorldActionType.Info:
				ShowPlayerInfoPanel();
				break;
			case WorldActionType.Relocate:
				StartRelocate();
				break;
			case WorldActionType.NukeLaunch:
				LaunchNuke();
				break;
			case WorldActionType.SiloInfo:
				ShowSiloLeaderboardPanel();
				break;
			case WorldActionType.Redeploy:
				ShowFilledDeployPanel();
				break;
			case WorldActionType.Rename:
				ShowRenamePanel();
				break;
            case WorldActionType.Mothership:
                WonderUtils.ShowMothershipPanel(realmUid);
				break;
			default:
				// Reached for any action type without a case here; the text is hard-coded rather
				// than localised.
				NotificationBox.Show("Missing", "This action is missing.", NotificationStyle.Error, NotificationButtonStyle.DefaultButtonOk);
				break;
		} 
	}

    private void StartSecureUI() {
        Player player = Player.GetCurrentPlayer();
        // Securing requires an alliance; without one the shared alliance-required error text is
        // shown instead of the march panel.
        if (player.HasAlliance()) {
            StartMarchUI(MarchIntent.Secure);
        } else {
            string title = LanguageContext.GetScriptLanguageEntry("error_text");
            string message = ErrorDescriptions.Instance.Get(Error.E_ALLIANCE_MUST_JOIN);
            NotificationBox.Show(title, message, NotificationStyle.Error, NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonOk);
        }
    }


    private void LaunchNuke() {
		// The active silo comes from the default securable controller, not the one for realmUid,
		// so the launch source does not depend on which realm is being viewed.
		WorldMapSecurableController securableController = WorldMapSecurableController.Get();
	    WorldMapSilo silo = securableController.GetCurrentActiveSilo();
	    if (silo == null) {
	    	// confirm show no nukes possible
	    	string title = LanguageContext.GetScriptLanguageEntry(NoNukesTitle);
	    	string message = LanguageContext.GetScriptLanguageEntry(NoNukesMessage);
		    NotificationBox.Show(title, message, NotificationStyle.Attention, NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonOk);
            return;
	    }

		// The task takes the silo's location as its origin and the selected tile as its target;
		// the voice line plays before the task is executed.
		var nukeTask = new LaunchNukeTask(silo.GetLocation(), position.x, position.y);
		SoundManager.instance.PlayMissileLaunchDetectedVoiceFX();
		nukeTask.Execute();
	}

	private void BoostMarch() {
	    var marchboostPanel = UIController.GetUIController().mainHudPanel.deploymentPanel.marchBoostPanel;
	    // Only offered for the player's own marches that are not interacting and not rallies, so
	    // selectedMarch is non-null here.
	    marchboostPanel.Init(selectedMarch, null);
	    ActivityManager.Show(marchboostPanel, true);
	}

	private void ShowFilledDeployPanel()
	{
		var realmController = RealmController.Get();
		// Uses the world map controller's current realm rather than realmUid. If that cache has no
		// grid data for the march destination, a single-tile request is issued before the panel
		// opens.
		var realmCache = realmController.GetRealmCache(WorldMapController.Get().GetCurrentRealmId());
		if (realmCache.GetGridDataFromTile(selectedMarch.DestinationX, selectedMarch.DestinationY) == null)
		{
			realmController.RequestGridSingle(realmCache.RealmUid, selectedMarch.DestinationX, selectedMarch.DestinationY, false);
		}

		var uicontroller = UIController.GetUIController();
		var marchStartPanel = uicontroller.marchUI.marchStartPanel;
		// The panel is prefilled with the existing march's intent and destination, so redeploying
		// re-targets the same kind of attack at the same tile.
		marchStartPanel.Init(selectedMarch.Intent, new RealmVector(selectedMarch.DestinationX, selectedMarch.DestinationY));
		ActivityManager.Show(marchStartPanel, false);
	}

	private void ShowRenamePanel()
	{
		ActivityManager.Show(UIController.GetUIController().mainHudPanel.playerRenamePanel, true);
	}

    private void ShowRecallMarchPanel() {
		var uicontroller = UIController.GetUIController();
		var recallConfirm = uicontroller.mainHudPanel.recallConfirmPanel;
		// Reached from both Recall and FreeRecall; the confirm panel receives the march and works
		// out the difference itself.
		recallConfirm.Init(selectedMarch);
		ActivityManager.Show(recallConfirm, false);
    }

	private void StartJoinRally() {
		var player = Player.GetCurrentPlayer();
		// The checks run in order — alliance, any rallies, grid, city on the tile, that city
		// owner's briefing rally, not already joined, not full — and each failure shows its own
		// error and stops.
		if (!player.HasAlliance() || player.NetworkAlliance == null) {
			NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry("rally_text"),
				LanguageContext.GetScriptLanguageEntry("error_generic_require_alliance_message"),
				NotificationStyle.Error,
				NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonOk
				);
			return;
		}
		var allianceRallyCache = player.Controller.GetRallyCache();
		if (!allianceRallyCache.HasRallies()) {
			NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry("error_text"),
				LanguageContext.GetScriptLanguageEntry(noRallyFoundToJoin),
				NotificationStyle.Error,
				NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonOk
				);
			return;
		}
		var grid = GetCurrentGrid();
		if (grid == null) {
			NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry("error_text"),
				LanguageContext.GetScriptLanguageEntry(noRallyFoundToJoin),
				NotificationStyle.Error,
				NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonOk
				);
			return;
		}
		RealmCity realmCity = grid.GetRealmCityAt(position.x, position.y);
		if (realmCity == null) {
			NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry("error_text"),
				LanguageContext.GetScriptLanguageEntry(noRallyFoundToJoin),
				NotificationStyle.Error,
				NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonOk
				);
			return;
		}
		// The rally is looked up by the owner of the city on the tile, so selecting another
		// member's home finds the rally they are briefing.
		Rally rally = allianceRallyCache.GetBriefingRally(realmCity.player.UniqueId);
		if (rally == null) {
			NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry("error_text"),
				LanguageContext.GetScriptLanguageEntry(noRallyFoundToJoin),
				NotificationStyle.Error,
				NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonOk
				);
			return;
		}
		Structure situationRoom = rally.GetSituationRoom();
		// If the situation room already holds a unit group for this player, they have joined; a
		// join march already on its way counts the same.
		UnitGroup unitGroup = situationRoom.GetUnitGroup(player.UniqueId);
		if (unitGroup != null || RallyUtils.HasAlreadySentJoinMarch(position.x, position.y)) {
			NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry("error_text"),
				ErrorDescriptions.Instance.Get(Error.E_ALLIANCE_ARMY_ALREADY_MARCHED),
				NotificationStyle.Error,
				NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonOk
				);
			return;
		}
		if (rally.IsFull()) {
			NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry("error_text"),
				ErrorDescriptions.Instance.Get(Error.E_ALLIANCE_RALLY_FULL),
				NotificationStyle.Error,
				NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonOk
				);
			return;
		}
		// Calls the two-argument overload, which passes the rally into the march start panel.
		StartJoinRally(MarchIntent.JoinRally, rally);
	}

	private void StartAttackMarch() {
		// Without grid data nothing happens and no message is shown.
		RealmGridData grid = GetCurrentGrid();
		if (grid == null) {
			return;
		}
		Location targetLocation = grid.GetLocationAt(position.x, position.y);
		// An enemy march occupying the tile takes precedence over whatever the tile holds, so
		// attacking it targets the march (AttackMarch) rather than the location or city.
		if (HasEnemyMarchInteracting()) {
			StartMarchUI(MarchIntent.AttackMarch);
		} else if (targetLocation != null && targetLocation.IsMonsterTile()) {
			AttackInvader();
		} else if (targetLocation != null && targetLocation.IsUnitTile()) {
			// Unit tiles go through a power comparison that may ask for confirmation before
			// DoAttackNpc starts the march.
			ConfirmAttackNpc(targetLocation);
		} else {
			RealmCity realmCity = grid.GetRealmCityAt(position.x, position.y);
			// A shielded city blocks the attack with a notification; without a shield, or with no
			// city, the march starts as AttackPlayerDestroy.
			if (realmCity != null && realmCity.city.HasShield()) {
				string title = LanguageContext.GetScriptLanguageEntry(targetShieldedTitle);
				string message = LanguageContext.GetScriptLanguageEntry(targetShieldedMessage);
				NotificationBox.Show(title, message);
				return;
			}
			StartMarchUI(MarchIntent.AttackPlayerDestroy);
		}
	}

	/// <summary>
	/// Only grid-null combined with no march is rejected. With a march but no grid, the city and
	/// location lookups below are skipped.
	/// </summary>
	private void StartRally() {
		// Exits silently if the UI controller or march UI is missing, before any rally checks run.
		var uiController = UIController.GetUIController();
		if (uiController == null || uiController.marchUI == null) {
			return;
		}
		RealmGridData grid = GetCurrentGrid();
		if (grid == null && selectedMarch == null) {
			return;
		}
        Player player = Player.GetCurrentPlayer();
        // Only one rally may be in progress per player; the warning uses the celebration display
        // type and no panel opens.
        if (player.HasRallyInProgress()) {
            var title = LanguageContext.GetScriptLanguageEntry("alert_text");
            var message = LanguageContext.GetScriptLanguageEntry(rallyInProgress);
            NotificationBox.Show(title, message, NotificationStyle.Attention, NotificationBoxDisplayType.Celebration, NotificationButtonStyle.DefaultButtonOk);
            return;
        }

		RealmCity realmCity = grid != null ? grid.GetRealmCityAt(position.x, position.y) : null;
		Location location = grid != null ? grid.GetLocationAt(position.x, position.y) : null;
		
		var createRallyPanel = uiController.mainHudPanel.createRallyPanel;
        // The panel target name is chosen by priority: the selected march's owner, then the city
        // owner (unless the city is shielded), then the location name.
        if (selectedMarch != null) {
            createRallyPanel.Init(position, selectedMarch.GetOwner().Name);
        } else if (realmCity != null) {
			if (realmCity.city.HasShield()) {
				string title = LanguageContext.GetScriptLanguageEntry(targetShieldedTitle);
				string message = LanguageContext.GetScriptLanguageEntry(targetShieldedMessage);
				NotificationBox.Show(title, message);
				return;
			}
            createRallyPanel.Init(position, realmCity.city.Owner.GetName());
        } else if (location != null) {
			createRallyPanel.Init(position, location.GetName());
		}
        
        // Opened as a new activity, unlike most panels here which use ActivityManager.Show.
        ActivityManager.NewActivity(createRallyPanel);
	}
	

	
	public void ConfirmAttackNpc(Location location) {
		Player player = Player.GetCurrentPlayer();
		// Only 65% of the player's power is counted, and the cast truncates. For example, power
		// 10000 gives 6500; an NPC stack of 30 units at power 250 totals 7500, which exceeds it,
		// so the warning appears.
		long alliancePercentage = (long)(player.Power * 0.650f);	
		long npcPower = 0;
	
		for (int i = 0; i < location.units.Count; i++) {
			// Each unit entry contributes quantity times per-unit power; an empty units list gives
			// an NPC power of 0, which never triggers the warning.
			long unitPower = location.units[i].Quantity * location.units[i].Power;
			npcPower += unitPower;
		}

		// Ties go straight to the attack, since the warning appears only when the NPC power is
		// strictly greater.
		if (alliancePercentage < npcPower) {
			string title = LanguageContext.GetScriptLanguageEntry(confirmAlienAttackTitle);
			string message = LanguageContext.GetScriptLanguageEntry(confirmAlienAttackMessage);
			AbstractNotificationBox messageBox = NotificationBox.Show(
				title,
				message, 
				NotificationStyle.Attention,
		        NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonCancel,
				NotificationButtonStyle.DefaultButtonOk
			);
			if (messageBox != null) {
				// The attack continues only from the box's result callback; when Show returns null
				// no callback is attached and nothing else happens.
				messageBox.ResultEvent += NotificationResultEvent;
			}
		} else {
			DoAttackNpc();
		}
	}

	private void NotificationResultEvent(AbstractNotificationBox messageBox, NotificationBoxResult result) {
		// Ok closes the current activity before the march panel opens; Cancel or any other result
		// does nothing.
		if (result == NotificationBoxResult.Ok) {
		    ActivityManager.Close(false);
			DoAttackNpc();
		}
	}
	
	private void AttackInvader() {
		var uiController = UIController.GetUIController();
		if (uiController == null || uiController.mainHudPanel == null) {
			return;
		}
		RealmGridData grid = GetCurrentGrid();
		// Returns only when both the grid and a selected march are missing; the location lookup
		// below still reads the grid.
		if (grid == null && selectedMarch == null) {
			return;
		}
		var invaderAttackPanel = uiController.mainHudPanel.invaderAttackPanel;
		Location location = grid.GetLocationAt(position.x, position.y);

		Hero hero = Player.GetCurrentHero();
		// When no current hero is available, the hero held by an enemy is passed instead, so the
		// panel can still be initialised with a hero.
		if (hero == null) {
			Player player = Player.GetCurrentPlayer();
			hero = player.GetHeroCapturedByEnemy();
		}		
		// The invader panel receives the hero and the location on the selected tile and is shown
		// with the second argument true.
		invaderAttackPanel.Init(hero, location);
		ActivityManager.Show(invaderAttackPanel, true);
	}	

	private void DoAttackNpc() {
		StartMarchUI(MarchIntent.AttackNpc);
	}

	private void BookmarkLocation() {
		var player = Player.GetCurrentPlayer();
	    var bookmarkManager = GameManager.Instance.BookmarkManager;
		// A duplicate bookmark for the same player and coordinates shows an error toast and
		// nothing is added.
		if (bookmarkManager.ContainsBookmark(player, position.x, position.y)) {
			string title = LanguageContext.GetScriptLanguageEntry("error_text");
			string message = LanguageContext.GetScriptLanguageEntry(BookmarkAlreadyAddedTag);
			GenericToastPanel.ShowToast(title, message, ToastStyle.Error);
			return;
		}
		// The tile name is resolved against the player's own realm id, not realmUid.
		bookmarkManager.AddBookmark(player, new Bookmark(position.x, position.y, BookmarkUtils.GetTileName(player.realmUID.GetUniqueId(), position.x, position.y)));

		string successTitle = LanguageContext.GetScriptLanguageEntry("success_text");
		string successMessage = string.Format(LanguageContext.GetScriptLanguageEntry(BookmarkAddedTag), position.x, position.y);
		GenericToastPanel.ShowToast(successTitle, successMessage, ToastStyle.Success);

		// hide button
		for (int i = 0; i < buttons.Count; i++) {
			var item = buttons[i];
			if (item.actionType == WorldActionType.Bookmark) {
				item.gameObject.SetActive(false);
				break;
			}
		}
	}

	private void SelectRelevantOutPostUI() {
	    RealmGridData gridData = GetCurrentGrid();
		if (gridData == null) {
			return;
		}
	    RealmCity targetRealmCity = gridData.GetRealmCityAt(position.x, position.y);
		// Only outpost cities are handled; any other tile returns without feedback.
		if (targetRealmCity == null || !targetRealmCity.city.IsOutpost()) {
			return;
		}
		Structure structure = targetRealmCity.city.GetOutpostStructure();
		if (structure == null) {
			LogUtils.LogError("Structure was null when expecting an outpost");
			return;
		}
		Player player = Player.GetCurrentPlayer();
        // Own outposts open the management panel with this outpost selected, same-alliance
        // outposts open a read-only single view, and all others do nothing.
        if (targetRealmCity.player.UniqueId == player.UniqueId) {
			// yours
			var uiController = UIController.GetUIController();
	        ActivityManager.Show(uiController.mainHudPanel.outpostPanel, true);
			uiController.mainHudPanel.outpostPanel.SelectOutpostByCity(targetRealmCity.city);
        } else if (targetRealmCity.player.allianceUID.GetUniqueId() == player.allianceUID.GetUniqueId()) {
			// theirs
			ShowOutpostSingleUI(targetRealmCity);
        } else {
			// enemies
        }
	}

    private void ShowOutpostSingleUI(RealmCity realmCity) {
        var uicontroller = UIController.GetUIController();
        var viewOutpostPanel = uicontroller.mainHudPanel.viewOutpostPanel;
        viewOutpostPanel.SetRealmCity(realmCity);
	    ActivityManager.Show(viewOutpostPanel, false);
    }

    private void ViewAlien() {
		RealmGridData gridData = GetCurrentGrid();
        if (gridData == null) {
            return;
        }
		// The location may be null; it is passed to the report panel as is.
		Location location = gridData.GetLocationAt(position.x, position.y);
        var uicontroller = UIController.GetUIController();
        var alienReportPanel = uicontroller.mainHudPanel.alienReportPanel;
        alienReportPanel.setLocationData(location);
		ActivityManager.Show(alienReportPanel, false);
	}
	
	// Start Building From World Map
	private void BuildOutpost() {
		// check max outpost amount
		Player player = Player.GetCurrentPlayer();
		// Adds nothing to the outpost maximum, so availableSlots equals
		// MarchUtils.GetOutpostMaximum for the player.
		const int extraByFree = 0;
		int availableSlots = extraByFree + MarchUtils.GetOutpostMaximum(player);
		int currentOutposts = player.GetNumOutposts();
		// The hard cap is checked before the per-player slot count. For example, with a maximum of
		// 3 and 3 outposts the slot-required panel opens, and with 2 outposts the build panel
		// opens.
		if (currentOutposts == OutpostEngineeringPanel.MAX_OUTPOSTS) //exceed max outpost limit
		{
			string title = LanguageContext.GetScriptLanguageEntry(maximumOutpostsReachedTitle);
			string message = LanguageContext.GetScriptLanguageEntry(maximumOutpostsReachedMessage);
			string result = string.Format(message, OutpostEngineeringPanel.MAX_OUTPOSTS); // Replace [number] with MAX_OUTPOST number
			NotificationBox.Show(title, result,  NotificationStyle.Attention, NotificationBoxDisplayType.Default, new NotificationButtonStyle(NotificationBoxButton.DefaultOkTag));
		}
		else if (currentOutposts >= (availableSlots)) // exceed available slot 
		{
			var uicontroller = UIController.GetUIController();
			if (uicontroller == null || uicontroller.marchUI == null) {
				return;
			}

			var gameSession = GameSession.GetCurrentSession();
			if (gameSession == null) {
				return;
			}
			var outpostSlotRequired=uicontroller.mainHudPanel.outpostSlotRequired;
		ActivityManager.Show(outpostSlotRequired, false);
		}else{ 

			var uicontroller = UIController.GetUIController();
			if (uicontroller == null || uicontroller.marchUI == null) {
				return;
			}
	
			var gameSession = GameSession.GetCurrentSession();
			if (gameSession == null) {
				return;
			}
	                       
			// The location may be null on an empty tile; the build panel is initialised with
			// whatever is found.
			RealmGridData gridData = GetCurrentGrid();
			Location location = gridData.GetLocationAt(position.x, position.y);
			
			var buildPanel = uicontroller.marchUI.buildOutpostPanel;
			buildPanel.Init(position, location);
			ActivityManager.Show(buildPanel, false);
	     }	
	}

	private void ShowPlayerInfoPanel() {
		var uiController = UIController.GetUIController();
		if (uiController == null) {
			return;
		}
		RealmGridData gridData = GetCurrentGrid();
		if (gridData == null) {
			return;
		}
		// Each missing piece — controller, grid, city or city owner — ends the action silently.
		RealmCity realmCity = gridData.GetRealmCityAt(position.x, position.y);
		if (realmCity == null) {
			return;
		}
		var player = realmCity.player;
		if (player == null) {
			return;
		}
		var profilePanel = uiController.playerProfileCompact;
		profilePanel.Init(player);
		ActivityManager.Show(profilePanel, PanelType.Base, false);
	}

	private void ShowSiloLeaderboardPanel() {
		var uiController = UIController.GetUIController();
		if (uiController == null) {
			return;
		}
		var player = Player.GetCurrentPlayer();
		if (player == null) {
			return;
		}
		// Looks up the silo from the viewed realm's cache, using the selected position.
		var siloLocation = GetSiloLocation(realmUid);
		if (siloLocation == null) {
			return;
		}
		WorldMapSecurableController securableController = WorldMapSecurableController.Get(realmUid);
		WorldMapSilo worldMapSilo = securableController.GetSilo(siloLocation);
		if (worldMapSilo != null) {
			var siloLeaderboardPanel = uiController.mainHudPanel.siloLeaderboardPanel;
			siloLeaderboardPanel.Init(worldMapSilo);
			ActivityManager.Show(siloLeaderboardPanel, PanelType.Base, false);
		}
	}

    
	// Join Rally For World Map - This function directly starts a universal march from tile data for join rally
    public void StartJoinRally(MarchIntent marchIntent, Rally rally) {
	    var uicontroller = UIController.GetUIController();
	    if (uicontroller == null || uicontroller.marchUI == null) {
		    return;
	    }
        RealmGridData gridData = GetCurrentGrid();
        if (gridData == null) {
            return;
        }

        var marchStartPanel = uicontroller.marchUI.marchStartPanel;
        // Passing the rally lets the start panel attach the march to that specific rally; the
        // march start panel is then opened as a new activity.
        marchStartPanel.Init(marchIntent, position, rally);

	    ActivityManager.NewActivity(marchStartPanel);
    }

    // Start Universal March From World Map - This function directly starts a universal march from tile data
    public void StartMarchUI(MarchIntent marchIntent) {
		var uicontroller = UIController.GetUIController();
		if (uicontroller == null || uicontroller.marchUI == null) {
			return;
		}
        RealmGridData gridData = GetCurrentGrid();
        if (gridData == null) {
            return;
        }

        // Only scouting has a client-side cooldown check; other intents go straight to the panel.
        if (marchIntent == MarchIntent.AttackScout) {
        	long remainingTime;
        	if (!IsScoutAvailable(out remainingTime)) {
		        string title = LanguageContext.GetScriptLanguageEntry(ScoutDelayTitle);
		        string message = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(ScoutDelayMessage), remainingTime);
		        NotificationBox.Show(title, message);
		        return;
	        }
        }

        var marchStartPanel = uicontroller.marchUI.marchStartPanel;
        // The march panel is opened at the selected position with the requested intent; the panel
        // works out the target details from there.
        marchStartPanel.Init(marchIntent, position);

	    ActivityManager.NewActivity(marchStartPanel);
    }

    private static bool IsScoutAvailable(out long timeRemaining) {
	    Player player = Player.GetCurrentPlayer();
	    if (player != null) {
		    // The remaining time is in seconds of server time. For example, a next allowed time of
		    // 1000 and a server time of 970 give 30 and not ready; at 1000 or later the value is 0
		    // or negative and scouting is allowed.
		    timeRemaining = player.NextAllowedScoutTime - TimerManager.GetServerTimeSeconds();
		    return timeRemaining <= 0;
	    }
	    // With no player, scouting is reported as unavailable and the remaining time is 0, so the
	    // message would read zero seconds.
	    timeRemaining = 0;
	    return false;
    }

    private void StartTeleport() {
	    var uicontroller = UIController.GetUIController();
	    var teleportPanel = uicontroller.mainHudPanel.teleportPanel;
        Player player = Player.GetCurrentPlayer();
        // With a rally in progress, teleporting needs confirmation. The callback reads position
        // and realmUid when Ok is pressed, so a later Init before the click changes the
        // destination used.
        if (player.HasRallyInProgress()) {
            var title = LanguageContext.GetScriptLanguageEntry("warning_text");
            var message = LanguageContext.GetScriptLanguageEntry("teleport_rally_warning_text");
            var box = NotificationBox.Show(title, message, NotificationStyle.Attention, NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonCancel, NotificationButtonStyle.DefaultButtonOk);
            box.ResultEvent += (messageBox, result) => {
                if (result == NotificationBoxResult.Ok) {
                    teleportPanel.Init(position, realmUid);
                    ActivityManager.NewActivity(teleportPanel);
                }
            };
        } else {
            teleportPanel.Init(position, realmUid);
            ActivityManager.NewActivity(teleportPanel);
        }
    }

	private void StartRelocate() {
		var uicontroller = UIController.GetUIController();
		var relocateUnavailablePanel = uicontroller.mainHudPanel.relocateUnavailablePanel;
		// The unavailable panel is asked first; when it reports unavailable it explains why, and
		// the relocate panel is never opened.
		if (relocateUnavailablePanel.IsUnavailable()) {
			relocateUnavailablePanel.Init();
			ActivityManager.NewActivity(relocateUnavailablePanel);
		} else {
			var relocatePanel = uicontroller.mainHudPanel.relocatePanel;
			relocatePanel.Init(realmUid, position);
			ActivityManager.NewActivity(relocatePanel);
		}
	}

    private void GetAvailableButtonsBlocked(RealmGridData data)
    {
        // Clears first so an early return leaves nothing visible.
        availableButtons.Clear();
        if (position == null || data == null) {
            return;
        }
		Player player = Player.GetCurrentPlayer();
		if (player == null) {
			return;
		}
		// A selected march takes priority. Otherwise the silo is checked before the mothership,
		// and a blocked tile near neither ends with an empty list, hiding every button.
		if (selectedMarch != null) {
			GetMarchAvailableButtons(data);
		} else {
	        Location location = GetSiloLocation(realmUid);
	        WorldMapSilo worldSilo = WorldMapSecurableController.Get(realmUid).GetSilo(location);
	        if (worldSilo != null) {
		        GetSiloButtons(player, worldSilo);
		        return;
	        }
	        Location mothership = GetMothershipLocation(realmUid);
	        if (mothership != null) {
		        GetMothershipButtons(player, mothership);
		        return;
	        }
		}
    }

    private void GetSiloButtons(Player player, WorldMapSilo worldSilo) {
        // Combat and secure actions on a silo are offered only while it is contested and the
        // player is both home in, and currently in, the viewed realm; SiloInfo is offered in every
        // case.
        if (worldSilo.IsContested() && realmUid == player.HomeRealm && realmUid == player.realmUID.GetUniqueId()) {
	        if (HasEnemyMarchInteracting()) {
		        availableButtons.Add(WorldActionType.Attack);
		        availableButtons.Add(WorldActionType.Scout);
	        }
	        WorldMapMarch worldMapMarch = GetInteractingMarch();
			if (worldMapMarch == null) {
		        availableButtons.Add(WorldActionType.Secure);
	        } else if (worldMapMarch.player.UniqueId == player.UniqueId && worldMapMarch.March.Intent != MarchIntent.Rally) {
				availableButtons.Add(WorldActionType.Recall);
			}
        }
        availableButtons.Add(WorldActionType.SiloInfo);
    }

    private void GetMothershipButtons(Player player, Location mothership) {
	    // The mothership button is always added; the actions below need the player to be home in,
	    // and currently in, the viewed realm.
	    availableButtons.Add(WorldActionType.Mothership);
	    if (realmUid == player.HomeRealm && realmUid == player.realmUID.GetUniqueId()) {
		    if (HasEnemyMarchInteracting()) {
			    availableButtons.Add(WorldActionType.Attack);
			    availableButtons.Add(WorldActionType.Scout);
		    }
		    WorldMapMarch worldMapMarch = GetInteractingMarch();
		    if (worldMapMarch == null) {
		    	// - must be at least two away from active tiles to be able to block
			    if (Math.Abs(mothership.X - position.x) >= 2 || Math.Abs(mothership.Y - position.y) >= 2) {
				    availableButtons.Add(WorldActionType.Secure);
			    }
		    } else if (worldMapMarch.player.UniqueId == player.UniqueId && worldMapMarch.March.Intent != MarchIntent.Rally) {
			    availableButtons.Add(WorldActionType.Recall);
		    }
	    }
    }

    private void GetAvailableButtons(RealmGridData data) {
        availableButtons.Clear();
        // Clears first; a missing position, grid or player leaves the list empty and all buttons
        // hidden.
        if (position == null || data == null) {
            return;
        }
        Player player = Player.GetCurrentPlayer();
        if (player == null) {
            return;
        }
        // A selected march switches to march buttons, and the tile's own contents are then
        // ignored.
        if (selectedMarch != null) {
            GetMarchAvailableButtons(data);
        } else {
            GetTileButtons(data);
        }
    }

    private void GetCrossRealmButtons(RealmGridData data) {
	    availableButtons.Clear();
	    Player player = Player.GetCurrentPlayer();
	    if (player == null) {
		    return;
	    }
        WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
        // Blocked tiles in another realm still get silo and mothership buttons; other tiles get
        // only Info and Relocate.
        if (worldMap != null && worldMap.IsBlocked(position.x, position.y)) {
			GetAvailableButtonsBlocked(data);
		} else {
			GetCrossRealmTileButtons(data);			
		}
    }

	private void GetMarchAvailableButtons(RealmGridData data) {
		// Own marches get Boost, Redeploy and Recall variants. Other players' marches get buttons
		// only when unfriendly and interacting at the tile, judged by HasEnemyMarchInteracting.
		if (selectedMarch.IsOwnedByCurrentPlayer()) {
			// Boost is not offered to a march already interacting or to a rally march.
			if ( selectedMarch.Stage != MarchStage.Interacting && selectedMarch.Intent != MarchIntent.Rally) {
                availableButtons.Add(WorldActionType.Boost);
            }
			if (selectedMarch.Stage == MarchStage.Marching) {
				// Redeploy applies only to attack intents that are still on the way.
				var redeployableMarch = new List<MarchIntent>() {
					MarchIntent.AttackMarch, MarchIntent.AttackPlayerRaid, MarchIntent.AttackPlayerDestroy, MarchIntent.AttackPlayerCapture, MarchIntent.AttackNpc
				};
				if (redeployableMarch.Contains(selectedMarch.Intent)) {
					availableButtons.Add(WorldActionType.Redeploy);
				}
			}			
			if (selectedMarch.CanRecall(true)) {
				// FreeRecall and Recall are exclusive and both are withheld from rally marches;
				// CanRecall is called with true.
				if (selectedMarch.FreeRecall) {
					if (selectedMarch.Intent != MarchIntent.Rally) {
						availableButtons.Add(WorldActionType.FreeRecall);
					}
				} else {
					if (selectedMarch.Intent != MarchIntent.Rally) {
						availableButtons.Add(WorldActionType.Recall);
					}
				}
			}
        } else if (HasEnemyMarchInteracting()) {
	        availableButtons.Add(WorldActionType.Scout);
	        availableButtons.Add(WorldActionType.Attack);
	        // An enemy march can be rallied against only while it is interacting on a secure,
	        // contest or gather mission, and only if this player may send rallies.
	        if (selectedMarch.Stage == MarchStage.Interacting) {
		        var rallyableMarches = new List<MarchIntent>() {
			        MarchIntent.Secure, MarchIntent.Contest, MarchIntent.Gather
		        };
		        if (rallyableMarches.Contains(selectedMarch.Intent) && CanSendRally()) {
		            availableButtons.Add(WorldActionType.Rally);
		        }
	        }
        }

        // find silo & mothership
        if (selectedMarch.Stage == MarchStage.Interacting && selectedMarch.Intent == MarchIntent.Secure) {
        	if (GetSiloLocation(realmUid) != null) {
        		availableButtons.Add(WorldActionType.SiloInfo);
        	} else if (GetMothershipLocation(realmUid) != null) {
		        availableButtons.Add(WorldActionType.Mothership);
	        }
        }
    }
    
    private void GetCrossRealmTileButtons(RealmGridData data) {
	    Player player = Player.GetCurrentPlayer();
	    
		// Any city on a foreign tile can be inspected with Info.
		RealmCity realmCity = data.GetRealmCityAt(position.x, position.y);
		if (realmCity != null) {
		    availableButtons.Add(WorldActionType.Info);
		}

		// Relocate needs a valid teleport destination in realmUid and a loaded realm that
		// RegionUtils allows relocating to; a null Realm skips it.
		if (WorldMapUtils.IsTeleportDestinationValid(player, position.x, position.y, realmUid) == WorldMapUtils.TeleportValidation.Good) {
			RealmController realmController = RealmController.Get();
			RealmCache realmCache = realmController.GetRealmCache(realmUid);
			if (realmCache.Realm != null && RegionUtils.CanRelocateTo(realmCache.Realm)) {
				availableButtons.Add(WorldActionType.Relocate);
			}
		}
    }

    private void GetTileButtons(RealmGridData data) {
	    Player player = Player.GetCurrentPlayer();
	    Hero hero = player.GetHero();
	    // A hero alone counts as having units, so a player with a hero but no troops can still
	    // march.
	    bool hasUnits = HasUnits() || hero != null;
	    // haveTransport gates the location actions below; the carrier check is made with 0L.
	    bool haveTransport = hasUnits && MarchUtils.IsCarrierUnlocked(player, 0L);

	    // The player's own city data is preferred over grid data for the same tile; without one,
	    // the grid's city (which may belong to anyone) is used.
	    City city = player.GetCity(position.x, position.y); // gives us outposts
	    RealmCity realmCity = city != null ? new RealmCity(player, city) : data.GetRealmCityAt(position.x, position.y); // gives us lost colonies
	    
	    TerritoryTile territory = GetTerritory();
	    
	    // City buttons are added first; the location, territory and enemy rules below append to
	    // them.
	    if (realmCity != null) {
		    GetCityButtons(data, realmCity, haveTransport);
	    }
	    bool hasEnemy = HasEnemyMarchInteracting();
	    bool hasPlayerMarch = HasPlayerMarch(player);
	    Location location = data.GetLocationAt(position.x, position.y);
		// Only locations with units get ViewAlien, and only for these four base types; other
		// subtypes add nothing here.
		if (location != null && location.HasUnits()) {
			switch (location.Subtype.GetWorldLocationBaseType()) {
				case WorldLocationBaseType.Aliens:
					availableButtons.Add(WorldActionType.ViewAlien);
					break;
				case WorldLocationBaseType.BlackOpsSector:
					availableButtons.Add(WorldActionType.ViewAlien);
					break;
				case WorldLocationBaseType.CrashedDropship:
					availableButtons.Add(WorldActionType.ViewAlien);
					break;
				case WorldLocationBaseType.CovertTestingStation:
					availableButtons.Add(WorldActionType.ViewAlien);
					break;
			}
		}
	    // When the player already has an interacting march on the tile, build, harvest, attack,
	    // rally and scout are all skipped.
	    if (!hasPlayerMarch) {// cannot do any other tile action if player have march already
		    if (location != null && haveTransport) {
			    if (location.IsHarvestTile()) {
			    	// do not show build button if there is territory on tile that is not friendly
				    if (territory == null || territory.IsNeutral() || territory.IsFriendlyTerritory(player.allianceUID.GetUniqueId())) {
					    if (realmCity == null) {
						    availableButtons.Add(WorldActionType.Build);
					    }
				    }
			    } else if (location.IsResourceTile() && !hasEnemy) {
				    availableButtons.Add(WorldActionType.Harvest);
			    } else if (location.IsUnitTile() && location.HasUnits()) {
				    availableButtons.Add(WorldActionType.Attack);
				    if (CanSendRally()) {
					    availableButtons.Add(WorldActionType.Rally);
				    }
			    } else if (location.IsMonsterTile()) {
					availableButtons.Add(WorldActionType.Attack);
					availableButtons.Remove(WorldActionType.Capture);
			    }
		    }
		    if (realmCity == null) {
				// Scout is offered for empty tiles and ordinary locations, not for unit or monster
				// tiles, and never when a city is present.
				if (location == null || (!location.IsUnitTile() && !location.IsMonsterTile())) {
		        	// do not show scout if there is an active city on the tile or location is an alien base
		        	availableButtons.Add(WorldActionType.Scout);
			    }
		    }
	    }

	    bool locationOrCityExists = realmCity != null || location != null;
	    // Teleport requires a tile with neither a city nor a location and a valid destination in
	    // realmUid.
	    if (!locationOrCityExists && CanTeleport(player, position.x, position.y)) {
		    availableButtons.Add(WorldActionType.Teleport);
	    }

	    // Capture needs territory, no enemy march, supply reach and an unlocked tile. Neutral
	    // territory can be captured by any alliance member; foreign territory only when it belongs
	    // to a different alliance than the player's.
	    if (territory != null && !hasEnemy) {
		    if (territory.IsNeutral() || territory.IsFriendlyTerritory()) {
			    if (player.HasAlliance() && territory.IsNeutral() && CanSupply() && !IsLocked(player.allianceUID.GetUniqueId())) {
				    availableButtons.Add(WorldActionType.Capture);
			    }
		    } else {
			    if (CanSupply() && !IsLocked(player.allianceUID.GetUniqueId())) {
				    long allianceUid = territory.GetAllianceUid();
				    if (player.HasAlliance() && player.allianceUID.GetUniqueId() != allianceUid) {
					    availableButtons.Add(WorldActionType.Capture);
				    }
			    }
		    }
	    }

	    // An enemy march on the tile adds Attack whatever else the tile holds; StartAttackMarch
	    // then routes it to AttackMarch.
	    if (hasEnemy) {
		    availableButtons.Add(WorldActionType.Attack);
	    }
	    
	    // Build on bare neutral or friendly territory also needs deployable units and no realm
	    // location adjacent to the tile.
	    if (!locationOrCityExists && territory != null) {
	    	if (territory.IsNeutral() || territory.IsFriendlyTerritory()) {
			    if (HasDeployableUnits() && !HasAdjacentRealmLocation()) {
				    availableButtons.Add(WorldActionType.Build);
			    }
	    	}
	    }	    
    }

    private bool HasUnits() {
	    var player = Player.GetCurrentPlayer();
	    // Any city with at least one unit is enough; a null unit list counts as empty.
	    List<City> cities = player.GetCities();
	    for (int i = 0; i < cities.Count; i++) {
		    var city = cities[i];
		    List<Unit> units = city.GetUnits();
		    if (units != null && units.Count > 0) {
			    return true;
		    }
	    }
	    return false;
    }

	private void GetBookmarkButton() {
		var bookmarkManager = GameManager.Instance.BookmarkManager;
		var player = Player.GetCurrentPlayer();
		// Adds Bookmark only when this player has no bookmark at the tile.
		if (!bookmarkManager.ContainsBookmark(player, position.x, position.y)) {
			availableButtons.Add(WorldActionType.Bookmark);
		}
	}

	private void GetCityButtons(RealmGridData data, RealmCity realmCity, bool canMarch) {
		Player player = Player.GetCurrentPlayer();
		// Info is added for every city, whoever owns it.
		availableButtons.Add(WorldActionType.Info);
	    // Own cities get management actions; other cities need canMarch and then split into
	    // same-alliance support actions or enemy scout, attack and rally actions.
	    if (realmCity.player.UniqueId == player.UniqueId) {
		    if (realmCity.city.IsHome()) {
			    availableButtons.Add(WorldActionType.ViewCity);
				availableButtons.Add(WorldActionType.Rename);
		    	// Transfer needs units or a hero in some other city, since the target city itself
		    	// is excluded from the check.
		    	if (HasDeployableUnitsTo(realmCity.city)) {
				    availableButtons.Add(WorldActionType.Transfer);
			    }
		    } else if (realmCity.city.IsOutpost()) {
				if (HasDeployableUnitsTo(realmCity.city)) {
				    availableButtons.Add(WorldActionType.Transfer);
				}
			    availableButtons.Add(WorldActionType.Outpost);
		    }
	    } else if (canMarch) {
		    // Reinforce needs a Security Station in the player's home and Trade a Global Network;
		    // RallyJoin appears only when the member's briefing rally is in progress.
		    if (player.HasAlliance() && realmCity.player.allianceUID.Equals(player.allianceUID)) {
				if (HasDeployableUnitsTo(realmCity.city) && player.GetHome().HasStructure(StructureType.SecurityStation)) {
					availableButtons.Add(WorldActionType.Reinforce);
				}
			    if (player.GetHome().HasStructure(StructureType.GlobalNetwork) && realmCity.player.UniqueId != player.UniqueId) {
				    availableButtons.Add(WorldActionType.Trade);
			    }
			    if (realmCity.city.IsOutpost()) {
				    availableButtons.Add(WorldActionType.Outpost);
			    }
			    if (player.NetworkAlliance != null && realmCity.city.IsHome()) {
				    var allianceRallyCache = player.Controller.GetRallyCache();
				    if (allianceRallyCache != null) {
					    Rally rally = allianceRallyCache.GetBriefingRally(realmCity.player.UniqueId);
					    if (rally != null && rally.IsInProgress()) {
						    availableButtons.Add(WorldActionType.RallyJoin);
					    }
				    }
			    }    
		    } else {
			    // Scout is hidden when the city has a shield or anti-scout; Attack is always
			    // offered for enemy cities.
			    if (!realmCity.city.HasShield() && !realmCity.city.HasAntiScout()) {
				    availableButtons.Add(WorldActionType.Scout);
			    }
			    availableButtons.Add(WorldActionType.Attack);
			    if (CanSendRally()) {
				    availableButtons.Add(WorldActionType.Rally);
			    }
		    }
	    }

    }

    private bool CanSendRally() {
	    Player player = Player.GetCurrentPlayer();
	    // Sending a rally needs an alliance, a Situation Room in the home city above level 0, and
	    // the rank permission named "rally".
	    if (!player.HasAlliance()) {
		    return false;
	    }
	    Structure situationRoom = player.GetHome().GetStructureByBuildingType(StructureType.SituationRoom);
	    if (situationRoom == null) {
		    return false;
	    }
	    if (situationRoom.Level == 0) {
		    return false;
	    }
	    return player.AllianceRank.HasPermission("rally");
    }

    private WorldMapMarch GetInteractingMarch() {
	    var gameScene = GameScene.Get();
	    if (gameScene != null) {
		    // Looks for a march interacting at the selected tile, from any player.
		    WorldMapMarch worldMapMarch = gameScene.worldMapController.marchController.GetMarchByDestination(position.x, position.y, MarchStage.Interacting);
		    if (worldMapMarch != null) {
			    return worldMapMarch;
		    }
	    }
	    return null;
    }

    private bool HasPlayerMarch(Player player) {
	    var gameScene = GameScene.Get();
	    if (gameScene != null) {
		    WorldMapMarch worldMapMarch = gameScene.worldMapController.marchController.GetMarchByDestination(position.x, position.y, MarchStage.Interacting);
		    // True only when the interacting march at the tile belongs to the given player.
		    if (worldMapMarch != null && worldMapMarch.player.UniqueId == player.UniqueId) {
			    return true;
		    }
	    }
	    return false;
    }

    private bool HasEnemyMarchInteracting() {
	    var gameScene = GameScene.Get();
	    if (gameScene != null) {
		    WorldMapMarch worldMapMarch = gameScene.worldMapController.marchController.GetMarchByDestination(position.x, position.y, MarchStage.Interacting);
		    if (worldMapMarch != null) {
			    // Friendliness is judged by IsFriendlyWith against the current player; a march by
			    // a friendly player, including the player's own, does not count.
			    if (!worldMapMarch.player.IsFriendlyWith(Player.GetCurrentPlayer())) {
				    return true;
			    }
		    }
	    }
	    return false;
    }

    /// <summary>
    /// Uses the player's own realm cache, not realmUid, together with the alliance id passed in.
    /// </summary>
    private bool IsLocked(long allianceUid) {
	    Player player = Player.GetCurrentPlayer();
	    if (player == null) {
		    return false;
	    }
	    RealmController realmController = RealmController.Get();
	    if (realmController == null) {
		    return false;
	    }
	    RealmCache realmCache = realmController.GetRealmCache(player.realmUID.GetUniqueId());
	    return realmCache.IsLocked(position.x, position.y, allianceUid);
    }

    /// <summary>
    /// Supply reach is also checked against the player's own realm cache at the selected tile.
    /// </summary>
    private bool CanSupply() {
	    Player player = Player.GetCurrentPlayer();
	    if (player == null) {
		    return false;
	    }
	    RealmController realmController = RealmController.Get();
	    if (realmController == null) {
		    return false;
	    }
	    RealmCache realmCache = realmController.GetRealmCache(player.realmUID.GetUniqueId());
	    return realmCache.CanSupply(position.x, position.y);
    }

    /// <summary>
    /// Returns true when the player or controller is missing, which makes the caller withhold the
    /// Build action.
    /// </summary>
    private bool HasAdjacentRealmLocation() {
	    Player player = Player.GetCurrentPlayer();
	    if (player == null) {
		    return true;
	    }
	    RealmController realmController = RealmController.Get();
	    if (realmController == null) {
		    return true;
	    }
	    RealmCache realmCache = realmController.GetRealmCache(player.realmUID.GetUniqueId());
	    return realmCache.IsAdjacentToRealmLocation(position.x, position.y);
    }

    private Location GetSiloLocation(long realmId) {
    	var realmController = RealmController.Get();
	    if (realmController == null) {
		    return null;
	    }
	    var realmCache = realmController.GetRealmCache(realmId);
	    // Asks the viewed realm's cache for a missile-silo-subtype location near the tile, passing
	    // the arguments 3 and 3.
	    return realmCache.GetAdjacentLocation(Location.MissileSiloSubtype, position.x, position.y, 3, 3);
    }

    private Location GetMothershipLocation(long realmId) {
	    var realmController = RealmController.Get();
	    if (realmController == null) {
		    return null;
	    }
	    var realmCache = realmController.GetRealmCache(realmId);
	    // Same search for the mothership subtype, passing 5 and 5 instead of the silo's 3 and 3.
	    return realmCache.GetAdjacentLocation(Location.MotherShipSubtype, position.x, position.y, 5, 5);
    }

    private bool HasDeployableUnits() {
	    // Passing null excludes no city, so any city with a hero or units qualifies.
	    return HasDeployableUnitsTo(null);
	}

    private bool HasDeployableUnitsTo(City city) {
	    var player = Player.GetCurrentPlayer();
	    List<City> cities = player.GetCities();
	    for (int i = 0; i < cities.Count; i++) {
		    var c = cities[i];
		    // Compares by reference, so only the exact target city object is skipped.
		    if (ReferenceEquals(c, city)) {
			    continue;
		    }
		    Structure structure = c.GetPrimaryHeroStructure();
		    // A hero stationed in a city's primary hero structure counts as deployable even when
		    // that city has no units.
		    if (structure != null && structure.HasHero()) {
			    return true;
		    }
		    List<Unit> units = c.GetUnits();
		    if (units.Count > 0) {
			    return true;
		    }
	    }
	    return false;
    }

    private bool CanTeleport(Player player, int x, int y) {
        if (player == null) {
            return false;
        }
		// Valid means the teleport check for realmUid returns Good; a missing player is never
		// valid.
		if (WorldMapUtils.IsTeleportDestinationValid(player, x, y, realmUid) != WorldMapUtils.TeleportValidation.Good) {
			return false;
		}
        return true;
    }
}
