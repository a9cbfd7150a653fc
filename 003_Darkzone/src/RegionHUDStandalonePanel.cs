/*
 * Extends the region HUD panel with a second name label and two containers. The merge container
 * shows while the current realm is shut down, and the plain container shows otherwise.
 */
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class RegionHUDStandalonePanel : RegionHUDPanel
{
    public GameObject noMergeRegionNameContainer;
    public GameObject mergeRegionNameContainer;
    public Text mergingRegionName;

    protected override void UpdateRegionMergeInfo()
    {
        base.UpdateRegionMergeInfo();

        GameScene gameScene = GameScene.Get();
        if (gameScene == null) return;

        long realmId = gameScene.worldMapController.GetCurrentRealmId();
        RealmController realmController = RealmController.Get();
        RealmCache realmCache = realmController.GetRealmCache(realmId);

        // The containers stay unchanged until realm data exists.
        if(realmCache != null && realmCache.Realm != null)
        {
            bool isRealmShutdown = realmCache.Realm.Shutdown;
            mergeRegionNameContainer.SetActive(isRealmShutdown);
            noMergeRegionNameContainer.SetActive(!isRealmShutdown);
        }
    }

    protected override bool UpdateRealmName()
    {
        string realmName = GetRealmName();
        regionName.text = realmName ?? "-";
        // Both labels get the same name, or "-" as a placeholder.
        mergingRegionName.text = realmName ?? "-";
        return realmName != null;
    }
}
