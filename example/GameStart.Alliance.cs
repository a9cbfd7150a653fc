// The game scene's alliance screens as the scene file holds them: the HUD's alliance and help buttons, the
// alliance hub, the buttons whose listeners the scene wires (in the screens and in the pacts' and the
// rankings' rows), the serialized values the screens read.
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class GameStart
{
	/// <summary>
	/// The alliance screens: each HUD layout's alliance button (it opens the alliance windows), whose help
	/// allies panel (a member sees it) is the HUD's help button; the alliance list's search button, the
	/// bulletin board's save button; the members' refresh rate; a member's profile with its home realm on a
	/// row of its own; the pact row's view and remove buttons; the alliance hub beside the alliance
	/// windows, its buttons opening them; and the rankings' rows.
	/// </summary>
	static partial void AddAllianceScreens(GameScene scene)
	{
		UIController ui = scene.uiController;
		AllianceRecommendedPanel recommended = ui.allianceRecommendPanel;
		AllianceHelpPanel help = ui.mainHudPanel.allianceHelpPanel;
		foreach (PlatformSpecificHUD layout in new[] { ui.mainHudPanel.standaloneHUD, ui.mainHudPanel.mobileHUD })
		{
			layout.allianceHUDPanel.gameObject.AddComponent<Button>().onClick.AddListener(recommended.OnAllianceButtonClick);
			layout.allianceHUDPanel.helpAlliesPanel = layout.allianceHelpPanel.gameObject;
		}
		help.gameObject.AddComponent<Button>().onClick.AddListener(help.OnHelpClicked);
		recommended.searchButton.onClick.AddListener(recommended.OnSearchButtonClick);

		AllianceInformationPanel information = recommended.allianceInformationPanelScript;
		information.updateRateMinutes = 5;
		AllianceEditBulletinBoardPanel bulletin = information.allianceEditBulletinBoardPanel;
		AddButton(bulletin.transform, "Save Button").onClick.AddListener(bulletin.OnSaveClick);

		PlayerProfileCompact profile = ui.playerProfileCompact;
		GameObject homeRealmRow = new GameObject("Home Realm Row");
		homeRealmRow.transform.SetParent(profile.transform, false);
		profile.homeRealmName.transform.SetParent(homeRealmRow.transform, false);

		ScrollElementAllianceNap pact = ui.mainHudPanel.allianceNapPanel.scrollElementPrefab.GetComponent<ScrollElementAllianceNap>();
		UnityEventTools.AddPersistentListener(pact.viewButton.onClick, pact.OnViewAllianceClick);
		UnityEventTools.AddPersistentListener(pact.removeButton.onClick, pact.OnRemoveAllianceClick);

		// The hub's fields take the scene's alliance windows as it is made (the information, log, store and
		// caches windows).
		Host.CreateSceneObject("AlliancePanel", typeof(AlliancePanel)).transform.SetParent(information.transform.parent, false);

		AddRankingsViews(ui.mainHudPanel);
	}

	/// <summary>
	/// The rankings' rows of a ranked player and alliance (the way to other players and alliances): their tap
	/// views the player's profile or the alliance. The rankings' HUD button and categories are the world
	/// screens'.
	/// </summary>
	private static void AddRankingsViews(MainHUDPanel hud)
	{
		LeaderboardRankPlayer player = hud.rankingsPanel.spawnablePlayerComponent.GetComponent<LeaderboardRankPlayer>();
		UnityEventTools.AddPersistentListener(player.gameObject.AddComponent<Button>().onClick, player.OnViewPlayerButtonPress);
		LeaderboardRankAlliance alliance = hud.rankingsPanel.spawnableAllianceComponent.GetComponent<LeaderboardRankAlliance>();
		UnityEventTools.AddPersistentListener(alliance.gameObject.AddComponent<Button>().onClick, alliance.OnViewAllianceButtonPress);
	}

	private static Button AddButton(Transform parent, string name)
	{
		GameObject button = new GameObject(name);
		button.transform.SetParent(parent, false);
		return button.AddComponent<Button>();
	}
}
