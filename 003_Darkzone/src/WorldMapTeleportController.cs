/*
 * Spawns teleport-out and teleport-in effects for a city at a world position. The friendly or
 * enemy prefab is chosen by whether the current player is friendly with the city's owner. The
 * spawned effect is wrapped in a TeleportOut or TeleportIn object for the caller. Both methods
 * return null when the tile info panel resources are unavailable, so callers must check before
 * using the result.
 */
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.EventSystems;

public class WorldMapTeleportController
{
    public WorldMapController worldMapController;

    public WorldMapTeleportController(WorldMapController worldMapController)
    {
        this.worldMapController = worldMapController;
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    public TeleportOut TeleportOut(City city, Vector3 position)
    {
        TileSelectionResources resource = ResourceManager.GetTileInfoPanelResources();

        if (resource == null)
        {
            return null;
        }

        Player player = Player.GetCurrentPlayer();
        bool ally = player.IsFriendlyWith(city.Owner);

        // Instantiate clones the prefab's whole GameObject and returns the TeleportScript on the
        // copy, and that copy's transform is then moved to the position.
        TeleportScript teleportEffect = ally ? UnityEngine.Object.Instantiate(resource.teleportOutPrefabFriendly) : UnityEngine.Object.Instantiate(resource.teleportOutPrefabEnemy);
        teleportEffect.gameObject.transform.position = position;

        TeleportOut teleportOut = new TeleportOut(city, teleportEffect);
        return teleportOut;
    }

    public TeleportIn TeleportIn(City city, Vector3 position)
    {
        TileSelectionResources resource = ResourceManager.GetTileInfoPanelResources();

        if (resource == null)
        {
            return null;
        }

        Player player = Player.GetCurrentPlayer();
        bool ally = player.IsFriendlyWith(city.Owner);

        // This mirrors TeleportOut, but with the teleport-in prefab pair.
        TeleportScript teleportEffect = ally ? UnityEngine.Object.Instantiate(resource.teleportInPrefabFriendly) : UnityEngine.Object.Instantiate(resource.teleportInPrefabEnemy);
        teleportEffect.gameObject.transform.position = position;

        TeleportIn teleportIn = new TeleportIn(city, teleportEffect);
        return teleportIn;
    }
}
