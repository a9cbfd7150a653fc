/*
 * Shows an alert for a march notification, with localized message and button text chosen by attack
 * type. A defensive attack whose destination is the player's home tile also starts the city attack
 * effect. If another activity is open, the panel waits on LastActivityEnded and opens itself once
 * none remain; otherwise it opens at once. The view button sends attack notifications to the
 * combat panel and sends anything else to the world map, zooming to the march's start. When the
 * HUD is not already in world view, it switches first and zooms only after that change completes.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;

using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;


public class CombatDetectedPanel : WindowPanel {

	/// <summary>
	/// Each constant is a key passed to LanguageContext.GetScriptLanguageEntry in
	/// ShowCombatDetectedPanel; the attribute pairs it with its display text.
	/// </summary>
	[Translate("Your units have engaged the enemy!", false)]
	public const string engagedDeploymentText = "engaged_deployment_text"; 

	[Translate("A incoming Deployment has been detected!", false)]
	public const string incomingDeploymentText = "incoming_deployment_text";

	[Translate("View Combat!", false)]
	public const string viewCombatText = "view_combat_text";

	[Translate("View Deployment!", false)]
	public const string viewDeploymentText = "view_deploymet_text";

	public Button viewCombatButton;
	public Text buttonText;
	public Text informationText;

	public enum AttackType
	{
		offensive_attack,
		incoming_warning,
		defensive_attack
	}

	/// <summary>
	/// Kept for the view button and the world-map callback, which both read it after this method
	/// returns.
	/// </summary>
	private MarchNotification marchNotification;

	public void ShowCombatDetectedPanel(AttackType attackType, MarchNotification marchNotification)
	{
		this.marchNotification = marchNotification;
		switch(attackType)
		{
		case AttackType.offensive_attack:			
			// Offensive and defensive attacks share the same texts; only the defensive case adds
			// the home check below.
			informationText.text = LanguageContext.GetScriptLanguageEntry(engagedDeploymentText, null);
			buttonText.text = LanguageContext.GetScriptLanguageEntry(viewCombatText , null);
			break;
		case AttackType.defensive_attack:
			informationText.text = LanguageContext.GetScriptLanguageEntry(engagedDeploymentText, null);
			buttonText.text = LanguageContext.GetScriptLanguageEntry(viewCombatText , null);
			// Coordinates must match exactly, so a defensive fight at an outpost or at a
			// deployment elsewhere does not start the city attack effect.
			Player player = Player.GetCurrentPlayer();
			int playerX = player.GetHome().GetX();
			int playerY = player.GetHome().GetY();
			if(playerX == marchNotification.destinationX && playerY == marchNotification.destinationY) {
				CityAttackController cityAttacked = CityAttackController.GetCityAttackController();
				cityAttacked.StartAttack();
			}
			break;
		case AttackType.incoming_warning:			
			informationText.text = LanguageContext.GetScriptLanguageEntry(incomingDeploymentText, null);
			buttonText.text = LanguageContext.GetScriptLanguageEntry(viewDeploymentText , null);
			break;
		}
		// Defers opening while something else is active; OnActivityEnded opens the panel later and
		// removes this subscription.
		if(ActivityManager.HasActivity()) {
			ActivityManager activityManager = ActivityManager.GetActivityManager();
			activityManager.LastActivityEnded += OnActivityEnded;
		} else {
			ActivityManager.NewActivity(this, true);
		}
	}

	/// <summary>
	/// The notification's runtime type picks the path: either of the two attack notification types
	/// builds CombatDisplayData and shows the combat panel, and any other type goes to the world
	/// map instead.
	/// </summary>
	public void OnViewButtonClick() {
		CombatPanel combatPanel = UIController.GetUIController().mainHudPanel.combatPanel.GetComponent<CombatPanel>();

		if(marchNotification is InteractAttackNpcMarchNotification) {
			CombatDisplayData displayData = new CombatDisplayData((InteractAttackNpcMarchNotification)marchNotification);
			combatPanel.SetDisplayData(displayData);
			combatPanel.Show();
		} else if(marchNotification is CombatMarchNotification) {
			CombatDisplayData displayData = new CombatDisplayData((CombatMarchNotification)marchNotification);
			combatPanel.SetDisplayData(displayData);
			combatPanel.Show();
		} else {
			HudStateManager hudStateManager = HudStateManager.Get();
			// A null manager counts as already in world view, so the zoom happens immediately in
			// the else branch.
			if(hudStateManager != null && hudStateManager.State != HudState.World) {
				hudStateManager.ShowWorld(false);
				// Subscribed after ShowWorld, and the callback below ignores any state other than
				// World.
				hudStateManager.OnStateChanged += this.OnWorldMapTransitionComplete;
			} else {
				WorldMapController worldMapController = WorldSelectionController.GetSelectionController().controller;
				worldMapController.ZoomToLocation(marchNotification.startX, marchNotification.startY);
				// Only this immediate-zoom path closes the activity here.
				ActivityManager.Close(true);
			}
		}			
	}

	/// <summary>
	/// Unsubscribes on the first World state, so each click zooms once even if the HUD changes
	/// state again later.
	/// </summary>
	void OnWorldMapTransitionComplete(HudState state) {

		HudStateManager hudStateManager = HudStateManager.Get();
		if(hudStateManager == null || state != HudState.World)
			return;

		hudStateManager.OnStateChanged -= this.OnWorldMapTransitionComplete;

		WorldMapController worldMapController = WorldSelectionController.GetSelectionController().controller;
		worldMapController.ZoomToLocation(marchNotification.startX, marchNotification.startY);

	}

	/// <summary>
	/// Raised each time an activity ends; the panel opens only when none remain, so a stack of open
	/// panels is waited out one by one.
	/// </summary>
	public void OnActivityEnded(IActivity source) {
		if(!ActivityManager.HasActivity()) {
			ActivityManager.NewActivity(this, true);
			ActivityManager activityManager = ActivityManager.GetActivityManager();
			activityManager.LastActivityEnded -= OnActivityEnded;
		}
	} 

	public void OnCloseClick() {
		ActivityManager.Close(true);
	}

	/// <summary>
	/// Returning true keeps input from reaching whatever sits behind the panel while it is shown.
	/// </summary>
	public override bool BlockInput() {
		return true;
	}
}
