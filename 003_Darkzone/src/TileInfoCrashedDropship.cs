/*
 * Tile tooltip for a downed dropship location, using the same refresh cycle as the black-ops panel
 * but a fixed rescue label instead of the location's own name. SetAlienLocation fills the panel
 * and starts a three-second UpdateLoop. That loop refreshes from the tile in the current realm, or
 * cancels itself and removes the panel when the location disappears.
 */
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class TileInfoCrashedDropship : TileInfoPanel
{
	public Image divider;
	public Text locationName;
	public Text healthValue;

	public void SetAlienLocation(Location location, int x, int y)
	{
		this.x = x;
		this.y = y;
		Set(LanguageContext.GetScriptLanguageEntry("downed_dropship_text"), x, y);
		locationName.text = LanguageContext.GetScriptLanguageEntry("rescue_troops_text");
		healthValue.text = CostUtils.DisplayPercentageUnsigned(CovertActivityCanvas.GetHealthValueFromLocation(location));
		// UpdateLoop re-enters this method on every tick, so this guard stops the repeating loops
		// from stacking.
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

		// Looks up by the stored coordinates; a tile that no longer holds a location ends the
		// loop.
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
		return TileInfoPanelType.CrashedDropship;
	}
}
