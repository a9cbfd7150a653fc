/*
 * Tracks which realm the world map shows and switches between realms. Leaving a realm tears down
 * its event listener, cache, marches, swirl, active objects and contesting state. Entering a realm
 * requests rally and securable data, rebinds the territory meshes and refreshes the map if the map
 * is active.
 */
using UnityEngine;

using MeltaTro.Data;

public class WorldMapView
{
    readonly WorldMapController controller;

    /// <summary>
    /// -1 means no realm yet; only ids above zero trigger teardown on the next switch.
    /// </summary>
    long currentRealmId = -1;

    public WorldMapView(WorldMapController controller)
    {
        this.controller = controller;
    }

    public void SetViewingRealm(long realmId)
    {
        // The listener is disabled before the old cache expires and the marches clear. It is
        // re-enabled at the end, once the new realm is set.
        if (currentRealmId > 0)
        {
            controller.GetWorldMapEventListener().OnDisable();
            RealmController realmController = RealmController.Get();
            if (realmController != null)
            {
                RealmCache realmCache = realmController.GetRealmCache(currentRealmId);
                realmCache.Expire(true);
            }
            controller.marchController.ClearMarches();
            controller.DisableSwirl();
            controller.DeactivateActiveObjects();
            
            controller.GetWorldMapContestingController().Reset();
        }

        currentRealmId = realmId;

        // Rallies are requested only for the player's own realm when the player has an alliance.
        // This check must come after the assignment, because it reads currentRealmId.
        if (!IsViewingOtherRealm())
        {
            Player currentPlayer = Player.GetCurrentPlayer();
            if (currentPlayer != null && currentPlayer.NetworkAlliance != null)
            {
                AllianceRallyCache cache = currentPlayer.Controller.GetRallyCache();
                cache.RequestRallies();
            }
        }
        GameSession currentGame = GameSession.GetCurrentSession();
        if (currentGame != null)
        {
            RealmCache realmCache = currentGame.GetRealmController().GetRealmCache(currentRealmId);
            if (!realmCache.GetSecurableController().IsLoaded())
            {
                realmCache.GetSecurableController().RequestSecurables();
            }
        }
        controller.builder.territoryMeshManager.SetRealmUid(realmId);

        controller.GetWorldMapEventListener().OnEnable();


        if (controller.IsActive())
        {
            controller.TriggerWorldUpdate();
        }
    }

    public long GetViewingRealm()
    {
        return currentRealmId;
    }

    public bool IsViewingOtherRealm()
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null)
        {
            // With no current player, the view counts as the home realm.
            return false;
        }
        return !(currentPlayer.realmUID.GetUniqueId() == currentRealmId);
    }
}
