/*
 * Tile tooltip for a location at a map tile. SetAlienLocation fills the title, the localized
 * location name and a health percentage, and starts a three-second UpdateLoop. UpdateLoop re-reads
 * the tile in the current realm and either refreshes the panel or, once the location is gone,
 * stops itself and removes the panel.
 */
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class TileInfoBlackOps : TileInfoPanel
{
	public Image divider;
	public Text locationName;
	public Text healthValue;

	public void SetAlienLocation(Location location, int x, int y)
	{
		this.x = x;
		this.y = y;
		Set(LanguageContext.GetScriptLanguageEntry("human_activity_text"), x, y);

		var name = LanguageContext.GetServerLanguageEntry(location.Name);
		locationName.text = name;

		healthValue.text = CostUtils.DisplayPercentageUnsigned(CovertActivityCanvas.GetHealthValueFromLocation(location));
		// UpdateLoop calls back into this method, so without this guard each refresh would add
		// another repeating loop. The first run is immediate.
		if (!IsInvoking("UpdateLoop"))
		{
			InvokeRepeating("UpdateLoop", 0, 3);
		}
	}

	private void UpdateLoop()
	{
		GameSession session = GameSession.GetCurrentSession();
		RealmController realmController = session.GetRealmController();
		GameScene gameScene = GameScene.Get();
		long worldRealm = gameScene.worldMapController.GetCurrentRealmId();
		RealmCache realmCache = realmController.GetRealmCache(worldRealm);

		// Looks up by the coordinates stored in SetAlienLocation rather than by the location
		// object.
		RealmGridData realmGridData = realmCache.GetGridDataFromTile(x, y);
		Location location = realmGridData.GetLocationAt(x, y);
		if (location != null)
		{
			SetAlienLocation(location, x, y);
		}
		else
		{
			CancelInvoke();
			WorldSelectionController.GetSelectionController().tooltipController.RemoveTileInfoPanel();
		}
	}

	public override TileInfoPanelType GetPanelType()
	{
		return TileInfoPanelType.BlackOps;
	}
}
