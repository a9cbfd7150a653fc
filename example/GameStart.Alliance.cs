// The game scene's alliance screens as the scene file holds them: the HUD's alliance and help buttons, the
// alliance hub, the buttons whose listeners the scene wires (in the screens and in the pacts' and the
// rankings' rows), the serialized values the screens read.
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class GameStart
{
	/// <summary>
	/// The alliance screens: the mobile HUD's (the layout the game uses) alliance button (it opens the alliance windows), whose help
	/// allies panel (a member sees it) is the HUD's help button; the alliance list's search button, the
	/// bulletin board's save button, the close buttons of the ranks' and the rallies' info windows, the back
	/// and close buttons of a rally's troop information; the
	/// members' refresh rate; a member's profile with its home realm on a
	/// row of its own; the pact row's view and remove buttons; the alliance hub beside the alliance
	/// windows, its buttons opening them; and the rankings' rows.
	/// </summary>
	static partial void AddAllianceScreens(GameScene scene)
	{
		UIController ui = scene.uiController;
		AllianceRecommendedPanel recommended = ui.allianceRecommendPanel;
		AllianceHelpPanel help = ui.mainHudPanel.allianceHelpPanel;
		PlatformSpecificHUD layout = ui.mainHudPanel.mobileHUD;
		Wire(layout.allianceHUDPanel.gameObject.AddComponent<Button>(), recommended.OnAllianceButtonClick);
		layout.allianceHUDPanel.helpAlliesPanel = layout.allianceHelpPanel.gameObject;
		Wire(help.gameObject.AddComponent<Button>(), help.OnHelpClicked);
		Wire(recommended.searchButton, recommended.OnSearchButtonClick);

		AllianceInformationPanel information = recommended.allianceInformationPanelScript;
		information.updateRateMinutes = 5;
		AllianceEditBulletinBoardPanel bulletin = information.allianceEditBulletinBoardPanel;
		AddButton(bulletin.gameObject, "Save Button", bulletin.OnSaveClick);
		AllianceRanksInfoPanel ranks = information.allianceSettingsMenuPanel.viewRanksPanel;
		AddButton(ranks.gameObject, "Close Button", ranks.OnCloseClick);
		RalliesInfoPanel ralliesInfo = ui.mainHudPanel.ralliesOverviewPanel.infoPanel;
		AddButton(ralliesInfo.gameObject, "Close Button", ralliesInfo.OnCloseClick);
		RallyTroopInformationPanel rallyTroops = ui.mainHudPanel.rallyTroopInformationPanel;
		Wire(rallyTroops.backButton.AddComponent<Button>(), rallyTroops.OnButtonBackClick);
		AddButton(rallyTroops.gameObject, "Close Button", rallyTroops.OnButtonCloseClick);

		PlayerProfileCompact profile = ui.playerProfileCompact;
		GameObject homeRealmRow = new GameObject("Home Realm Row");
		homeRealmRow.transform.SetParent(profile.transform, false);
		profile.homeRealmName.transform.SetParent(homeRealmRow.transform, false);

		ScrollElementAllianceNap pact = ui.mainHudPanel.allianceNapPanel.scrollElementPrefab.GetComponent<ScrollElementAllianceNap>();
		Wire(pact.viewButton, pact.OnViewAllianceClick);
		Wire(pact.removeButton, pact.OnRemoveAllianceClick);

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
		Wire(player.gameObject.AddComponent<Button>(), player.OnViewPlayerButtonPress);
		LeaderboardRankAlliance alliance = hud.rankingsPanel.spawnableAllianceComponent.GetComponent<LeaderboardRankAlliance>();
		Wire(alliance.gameObject.AddComponent<Button>(), alliance.OnViewAllianceButtonPress);
	}
}
