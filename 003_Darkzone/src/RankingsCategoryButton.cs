/*
 * Opens the rankings panel for the list type set on this button, in the realm currently shown on
 * the world map. When there is no GameScene, or the map reports zero or a negative realm, the
 * player's own realm is used.
 */
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;

public class RankingsCategoryButton : MonoBehaviour
{
    public RealmTopListType toplistType;

    public void OnCategoryButtonClick()
    {
        RankingsPanel RankingsPanel = UIController.GetUIController().mainHudPanel.rankingsPanel;
        RankingsPanel.Init(GetCurrentViewingRealmUid(), toplistType);

        ActivityManager.Show(RankingsPanel, false);
    }

    private long GetCurrentViewingRealmUid()
    {
        long uid = Player.GetCurrentPlayer().realmUID.GetUniqueId();
        
        GameScene gameScene = GameScene.Get();
        if(gameScene == null)
        {
            return uid;
        }

        long viewingRealm = gameScene.worldMapController.worldMapView.GetViewingRealm();

        return viewingRealm <= 0 ? uid : viewingRealm;
    }
}
