/*
 * Window listing the silos that the player's alliance holds, each as a
 * NuclearLaunchControlComponent with its own timer, under a message naming the alliance. Opening
 * goes through OnLaunchControlButtonClick, which shows the activity and calls Init. The
 * select-target button first checks the player's alliance permission and the controller's current
 * active silo. Only then does it switch the HUD into its nuclear world view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;

public class NuclearLaunchControlPanel : WindowPanel
{
	/// <summary>
	/// The localized entry keeps a {0} slot for the alliance name, filled in Init.
	/// </summary>
	[BelsaNex.ClientUnity.Localization.Translate.TranslateAttribute("{0}, you have Missiles ready to fire!", false)]
	public static readonly string nuclearLaunchMessage = "nuclear_launch_message";

	public Text missilesReadyMessage;
	public Button selectTarget;
	public Transform scrollView;
	public GameObject missilePrefab;
	public Button closeButton;
	public Button backButton;

	List<GameObject> scrollElements;

	/// <summary>
	/// The list and the button listeners are set up once, here, so reopening the panel adds no
	/// extra listeners.
	/// </summary>
	private void Awake()
	{
		scrollElements = new System.Collections.Generic.List<GameObject> ();
		closeButton.onClick.AddListener (OnCloseClick);
		backButton.onClick.AddListener (OnBackClick);
		selectTarget.onClick.AddListener (OnMissilesReadyClick);
	}

	public void OnLaunchControlButtonClick()
	{
		if (!isActiveAndEnabled) {
			ActivityManager.NewActivity (this, true);
			Init ();
		} else if (isActiveAndEnabled) {
			ActivityManager.Close (true);
		}
	}

	public void Init()
	{
		UnityUtils.ClearGameObjectList (scrollElements);

		WorldMapSecurableController controller = WorldMapSecurableController.Get();
		// When the data is not yet loaded, Init only requests it and returns, leaving the list
		// empty and the message unchanged.
		if (!controller.IsLoaded()) {
			controller.RequestSecurables ();
			return;
		}

		List<WorldMapSilo> silos = controller.GetSilos ();

		Player player = Player.GetCurrentPlayer ();
		for (int i = 0; i < silos.Count; ++i)
		{
			WorldMapSilo silo = silos [i];

			// A row is added only for an active silo whose leading alliance is the player's; a
			// player without an alliance gets no rows.
			if (silo.IsActive() &&
                player.allianceUID.HasUniqueId() &&
                silo.GetLeadingAllianceUid() == player.allianceUID.GetUniqueId())
				AddElement (silo);
		}

		// The alliance name is wrapped in a rich-text colour tag before being put into the
		// localized message.
		missilesReadyMessage.text = string.Format(LanguageContext.GetScriptLanguageEntry(nuclearLaunchMessage), "<color=#50D8FF>" + player.NetworkAlliance.Name + "</color>");
	}

	private void AddElement(WorldMapSilo silo)
	{
		GameObject instance = UnityUtils.InstantiateFromPrefab (missilePrefab, scrollView);
		NuclearLaunchControlComponent launchControl = instance.GetComponent<NuclearLaunchControlComponent> ();

		launchControl.Init (silo);
		scrollElements.Add (instance);
	}

	private void OnMissilesReadyClick()
	{
        Player player = Player.GetCurrentPlayer();
        // Without an alliance, a rank, or the location-activate permission, the player gets an
        // error box and nothing else happens.
        if (!player.allianceUID.HasUniqueId() || player.AllianceRank == null || !player.AllianceRank.HasPermission(Alliance.AllianceLocationActivatePermission))
        {
			NotificationBox.Show 
			(
				LanguageContext.GetScriptLanguageEntry ("error_text"),
				LanguageContext.GetScriptLanguageEntry ("nuclear_strike_permission"),
				NotificationStyle.Attention,
				BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonOk
				);
			return;
		}

		// A null silo means there is nothing to launch from, so a no-nukes notice is shown instead
		// of changing the view.
		WorldMapSilo silo = WorldMapSecurableController.Get().GetCurrentActiveSilo();
        if (silo == null)
        {
			string title   = LanguageContext.GetScriptLanguageEntry(WorldSelectionPanel.NoNukesTitle);
			string message = LanguageContext.GetScriptLanguageEntry(WorldSelectionPanel.NoNukesMessage);
			NotificationBox.Show(title, 
				message,
				NotificationStyle.Attention,
				BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonOk);
			return;
		}

        UIController uiController = UIController.GetUIController();
        if (uiController != null)
		{
			MainHUDPanel hud = uiController.mainHudPanel;
            // From the top view the button opens the nuclear world view; if that view is already
            // showing, it just closes this window.
            if (hud.hudStateManager.State == HudState.TopView)
				hud.hudStateManager.ShowNuclearWorld (true);
			else if (hud.hudStateManager.State == HudState.NuclearWorldView)
				ActivityManager.Close (true);
		}
	}
    
	private void OnCloseClick()
	{
		ActivityManager.Close (true);
	}

	private void OnBackClick()
	{
		ActivityManager.Back ();
	}

	public override bool BlockInput() {
		return true;
	}
}
