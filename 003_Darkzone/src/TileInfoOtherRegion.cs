/*
 * Fills a tile tooltip with the name of the realm the world map currently shows, or with the
 * inherited empty title when that realm isn't cached. It then sets the tile coordinates and panel
 * position.
 */
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class TileInfoOtherRegion : TileInfoPanel
{
	public void SetOtherRegion(int x, int y)
	{
		GameScene gameScene = GameScene.Get();
		long realmUid = gameScene.worldMapController.GetCurrentRealmId();
		RealmController realmController = RealmController.Get();
		RealmCache realmCache = realmController.GetRealmCache(realmUid);
		if (realmCache.Realm != null)
		{
			title.text = LanguageContext.GetScriptLanguageEntry(RegionUtils.regionColon) + " " + realmCache.Realm.GetName();
		}
		else
		{
			title.text = LanguageContext.GetScriptLanguageEntry(emptyTitleTag);
		}
		location.text = "[" + x + ", " + y + "]";
		SetPosition(x, y);
	}
}
