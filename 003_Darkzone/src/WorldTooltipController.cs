/*
 * Shows one info panel for the tile or march selected on the world map. OnSelectionChanged finds
 * the selected tile's grid data in the cache of the realm currently shown and classifies it with
 * GetPanelType. It then reuses or spawns the matching panel prefab under the scene's UI canvas,
 * positions it beside the tile, or at a fixed offset for marches, and passes it the city,
 * location, silo or territory data it needs. The single live panel is held in tileInfoPanel, and
 * RemoveTileInfoPanel destroys it when the selection clears or the tile has no grid data.
 */
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;

public class WorldTooltipController
{
    /// <summary>
    /// This holds the one live panel, and it is null when none is shown. Its concrete class matches
    /// the type GetPanelType returned, which the casts in OnSelectionChanged rely on.
    /// </summary>
    private ITileInfoPanel tileInfoPanel;

    /// <summary>
    /// Supplies the map builder used to locate tile tops when placing the panel.
    /// </summary>
    private readonly WorldSelectionController selectionController;

    public WorldTooltipController(WorldSelectionController selectionController)
    {
        this.selectionController = selectionController;
    }

    public void OnSelectionChanged(WorldMapSelection selection)
    {
        RealmVector selectedPosition = selection.GetSelection();
        March selectedMarch = selection.GetSelectedMarch();

        // A cleared selection removes any panel that is showing.
        if (selectedPosition == null)
        {
            RemoveTileInfoPanel();
            return;
        }

        if (selectedPosition != null)
        {
            RealmGridData data = GetGridData(selectedPosition);
            // Without grid data there is nothing to describe, so the panel is removed rather than
            // left showing the previous tile.
            if (data == null)
            {
                RemoveTileInfoPanel();
                return;
            }

            // A selected march takes priority over whatever is on the tile.
            TileInfoPanelType type = GetPanelType(data, selectedPosition, selection.GetSelectedMarch());

            // Spawning comes before positioning and filling because both act on tileInfoPanel,
            // which SpawnTileInfoPanel may replace.
            SpawnTileInfoPanel(type, selectedMarch);
            if (type == TileInfoPanelType.March)
            {
                PositionMarchInfoPanel(selectedPosition);
            }
            else
            {
                PositionTileInfoPanel(selectedPosition);
            }

            // Each case casts to the concrete panel class that SpawnTileInfoPanel chose for the
            // same type. City-like cases read a RealmCity at the tile, and location cases read a
            // Location.
            switch (type)
            {
                case TileInfoPanelType.City:
                    {
                        RealmCity city = data.GetRealmCityAt(selectedPosition.x, selectedPosition.y);
                        TileInfoPanelCity p = (TileInfoPanelCity) tileInfoPanel;
                        p.SetCity(city, selectedPosition.x, selectedPosition.y);
                        break;
                    }

                case TileInfoPanelType.CityTitle:
                    {
                        RealmCity city = data.GetRealmCityAt(selectedPosition.x, selectedPosition.y);
                        TileInfoPanelCityTitle p = (TileInfoPanelCityTitle) tileInfoPanel;
                        p.SetCity(city, selectedPosition.x, selectedPosition.y);
                        break;
                    }

                case TileInfoPanelType.Outpost:
                    {
                        RealmCity city = data.GetRealmCityAt(selectedPosition.x, selectedPosition.y);
                        TileInfoPanelOutpost p = (TileInfoPanelOutpost) tileInfoPanel;
                        p.SetCity(city, selectedPosition.x, selectedPosition.y);
                        break;
                    }

                case TileInfoPanelType.Resource:
                    {
                        Location location = data.GetLocationAt(selectedPosition.x, selectedPosition.y);
                        TileInfoPanelResource p = (TileInfoPanelResource) tileInfoPanel;
                        p.SetLocation(location, selectedPosition.x, selectedPosition.y);
                        break;
                    }

                case TileInfoPanelType.Alien:
                    {
                        Location location = data.GetLocationAt(selectedPosition.x, selectedPosition.y);
                        TileInfoPanelAlien p = (TileInfoPanelAlien) tileInfoPanel;
                        p.SetAlienLocation(location, selectedPosition.x, selectedPosition.y);
                        break;
                    }

                case TileInfoPanelType.BlackOps:
                    {
                        Location location = data.GetLocationAt(selectedPosition.x, selectedPosition.y);
                        TileInfoBlackOps p = (TileInfoBlackOps)tileInfoPanel;
                        p.SetAlienLocation(location, selectedPosition.x, selectedPosition.y);
                        break;
                    }
                case TileInfoPanelType.CrashedDropship:
                    {
                        Location location = data.GetLocationAt(selectedPosition.x, selectedPosition.y);
                        TileInfoCrashedDropship p = (TileInfoCrashedDropship)tileInfoPanel;
                        p.SetAlienLocation(location, selectedPosition.x, selectedPosition.y);
                        break;
                    }
                case TileInfoPanelType.CovertTestingStation:
                    {
                        Location location = data.GetLocationAt(selectedPosition.x, selectedPosition.y);
                        TileInfoResearchStation p = (TileInfoResearchStation)tileInfoPanel;
                        p.SetAlienLocation(location, selectedPosition.x, selectedPosition.y);
                        break;
                    }
                case TileInfoPanelType.Invader:
                    {
                        Location location = data.GetLocationAt(selectedPosition.x, selectedPosition.y);
                        TileInfoPanelInvader p = (TileInfoPanelInvader) tileInfoPanel;
                        p.SetAlienLocation(location, selectedPosition.x, selectedPosition.y);
                        break;
                    }

                case TileInfoPanelType.March:
                    {
                        MarchInfoPanel p = (MarchInfoPanel) tileInfoPanel;
                        p.SetMarch(selectedMarch);
                        break;
                    }
                case TileInfoPanelType.Wonder:
                    {
                        TileInfoPanelWonder p = (TileInfoPanelWonder)tileInfoPanel;
                        p.SetWonderXY(selectedPosition.x, selectedPosition.y);
                        break;
                    }
                case TileInfoPanelType.Silo:
                    {
                        TileInfoPanelSilo p = (TileInfoPanelSilo)tileInfoPanel;
						// The silo is looked up by the location the silo search found, not by the
						// selected coordinates. The lookup uses the securable controller of the
						// realm currently shown.
						Location location = GetSiloLocation(selectedPosition.x, selectedPosition.y);
                        WorldMapSilo silo = WorldMapSecurableController.Get(GameScene.Get().worldMapController.GetCurrentRealmId()).GetSilo(location);
                        p.SetSilo(silo, selectedPosition.x, selectedPosition.y);
                        break;
                    }
                // This case covers Basic and every other unlisted type. A tile with a location
                // shows its localized name, and otherwise the territory tile decides the text.
                default:
                    {
                        Location location = data?.GetLocationAt(selectedPosition.x, selectedPosition.y);
                        if (location != null)
                        {
                            ((TileInfoPanel) tileInfoPanel).Set(LanguageContext.GetServerLanguageEntry(location.GetName()), selectedPosition.x, selectedPosition.y);
                        }
                        else
                        {
                            // The order of checks matters. A locked tile reads as locked even if
                            // an alliance holds it, and an unlocked tile without an alliance reads
                            // as empty, the same as having no tile.
                            TerritoryTile tile = data.GetTerritoryAt(selectedPosition.x, selectedPosition.y);

                            if (tile == null)
                            {
                                ((TileInfoPanel) tileInfoPanel).SetEmpty(selectedPosition.x, selectedPosition.y);
                            }
                            else if (tile.IsLocked())
                            {
                                ((TileInfoPanel) tileInfoPanel).SetLocked(selectedPosition.x, selectedPosition.y);
                            }
                            else if (tile.HasAlliance())
                            {
                                ((TileInfoPanel) tileInfoPanel).SetControl(tile.GetAllianceUid(), data.GetAllianceTag(tile.GetAllianceUid()), selectedPosition.x, selectedPosition.y);
                            }
                            else
                            {
                                ((TileInfoPanel) tileInfoPanel).SetEmpty(selectedPosition.x, selectedPosition.y);
                            }
                        }

                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Finds a missile silo near (x, y) using a 3 by 3 search in the cache of the realm currently
    /// shown on the map; null if there is no player or realm controller.
    /// </summary>
    private Location GetSiloLocation(int x, int y)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return null;
        }

        RealmController realmController = RealmController.Get();
        if (realmController == null)
        {
            return null;
        }

        RealmCache cache = realmController.GetRealmCache(GameScene.Get().worldMapController.GetCurrentRealmId());
        return cache.GetAdjacentLocation(Location.MissileSiloSubtype, x, y, 3, 3);
    }

    /// <summary>
    /// This is the same lookup as GetSiloLocation, but for the mothership subtype with 5 and 5 in
    /// place of 3 and 3. A hit makes GetPanelType return Wonder.
    /// </summary>
    private Location GetMothershipLocation(int x, int y)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return null;
        }

        RealmController realmController = RealmController.Get();
        if (realmController == null)
        {
            return null;
        }

        RealmCache cache = realmController.GetRealmCache(GameScene.Get().worldMapController.GetCurrentRealmId());
        return cache.GetAdjacentLocation(Location.MotherShipSubtype, x, y, 5, 5);
    }

    /// <summary>
    /// Reads from the realm currently shown on the map, which can differ from the player's own
    /// realm. The result is whatever the cache holds for the tile, which may be null.
    /// </summary>
    private RealmGridData GetGridData(RealmVector vector)
    {
        GameSession session = GameSession.GetCurrentSession();
        RealmController realmController = session.GetRealmController();

        GameScene gs = GameScene.Get();
        long CurrentRealmUid = gs.worldMapController.GetCurrentRealmId();

        RealmCache cache = realmController.GetRealmCache(CurrentRealmUid);
        RealmGridData data = cache.GetGridDataFromTile(vector.x, vector.y);
        return data;
    }

    private void PositionTileInfoPanel(RealmVector vector)
    {
        if (tileInfoPanel == null)
        {
            LogUtils.LogWarning("Tile info panel was null!");
            return;
        }

        WorldMapBuilder builder = selectionController.builder;
        Vector3 tileTop = builder.GetTileTop(vector.x, vector.y);
        // Builder tile positions are offset by the builder's world position before projecting. The
        // viewport result runs 0 to 1 across the screen, and later scaling by the canvas size
        // turns it into canvas units.
        Vector3 viewport = Camera.main.WorldToViewportPoint(tileTop + builder.transform.position);

        RectTransform rect = (RectTransform) tileInfoPanel.GetGameObject().transform;
        float height = rect.sizeDelta.y;
        // Scene or canvas lookups that fail leave the panel where it was.
        AbstractScene scene = (AbstractScene) GameManager.GetSceneManagerHelper().GetScene();

        if (scene == null)
        {
            return;
        }

        Canvas canvas = scene.GetUiCanvas();
        if (canvas == null)
        {
            return;
        }

        RectTransform canvasRect = canvas.GetComponent<RectTransform>();

        int y = (int) canvasRect.sizeDelta.y;

        // Should the anchor point switch?
        if (y > 0 && viewport.y * y + height > y)
        {
            tileTop = builder.GetTileBottom(vector.x, vector.y);
            rect.pivot = new Vector2(0.5f, 1);
        }
        else
        {
            rect.pivot = new Vector2(0.5f, 0);
        }


        // The same viewport point is used in both branches, so only the pivot decides whether the
        // panel extends up or down from it.
        Vector3 anchorPosition = new Vector3(viewport.x * canvasRect.sizeDelta.x, viewport.y * canvasRect.sizeDelta.y, 0);
        rect.anchoredPosition = anchorPosition;
    }

    /// <summary>
    /// The checks run in a fixed order: march, silo, mothership, city, resource, unit, monster, and
    /// finally Basic. The first match wins, so a tile where the silo search finds a silo gets the
    /// Silo panel even if a city stands on it.
    /// </summary>
    private TileInfoPanelType GetPanelType(RealmGridData data, RealmVector vector, March march)
    {
        if (march != null)
        {
            return TileInfoPanelType.March;
        }

        if (data == null)
        {
            // Without grid data, a tile in a realm other than the player's own gets OtherRegion,
            // and one in the player's own realm gets Basic.
            GameScene gs = GameScene.Get();
            long CurrentRealmUid = gs.worldMapController.GetCurrentRealmId();

            // Not in our region, don't try to draw the information
            if (CurrentRealmUid != Player.GetCurrentPlayer().realmUID.GetUniqueId())
            {
                return TileInfoPanelType.OtherRegion;
            }

            return TileInfoPanelType.Basic;
        }

        Location silo = GetSiloLocation(vector.x, vector.y);
        if (silo != null)
        {
            return TileInfoPanelType.Silo;
        }

        Location motherShip = GetMothershipLocation(vector.x, vector.y);
        if (motherShip != null)
        {
            return TileInfoPanelType.Wonder;
        }

        RealmCity city = data.GetRealmCityAt(vector.x, vector.y);
        if (city != null)
        {
            // Only the "home" subtype counts as a main city, and every other city subtype shows as
            // an Outpost. A home city whose player has a title gets the CityTitle panel.
            if (city.city.Subtype.Equals("home"))
            {
                if (city.player != null && city.player.Title != null)
                {
                    return TileInfoPanelType.CityTitle;
                }
                else
                {
                    return TileInfoPanelType.City;
                }
            }
            else
            {
                return TileInfoPanelType.Outpost;
            }
        }

        Location location = data.GetLocationAt(vector.x, vector.y);
        // A null location skips each remaining test and ends at Basic.
        if (location != null && location.IsResourceTile())
        {
            return TileInfoPanelType.Resource;
        }

        if (location != null && location.IsUnitTile())
        {
            // Unit tiles are split by base type, and any base type other than Aliens,
            // BlackOpsSector or CrashedDropship falls through to CovertTestingStation.
            WorldLocationBaseType worldLocationBaseType = EnumUtils.GetWorldLocationBaseType(location.Subtype);
            if (worldLocationBaseType == WorldLocationBaseType.Aliens)
            {
                return TileInfoPanelType.Alien;
            }
            else if (worldLocationBaseType == WorldLocationBaseType.BlackOpsSector)
            {
                return TileInfoPanelType.BlackOps;
            }
            else if (worldLocationBaseType == WorldLocationBaseType.CrashedDropship)
            {
                return TileInfoPanelType.CrashedDropship;
            }
            else
            {
                return TileInfoPanelType.CovertTestingStation;
            }
        }

        // Monster tiles are tested after resource and unit tiles, so a location passing more than
        // one test takes the earlier panel.
        if (location != null && location.IsMonsterTile())
        {
            return TileInfoPanelType.Invader;
        }

        return TileInfoPanelType.Basic;
    }

    private void SpawnTileInfoPanel(TileInfoPanelType panelType, March selectedMarch)
    {
        // The live panel is reused only when its type is unchanged. March panels are always
        // rebuilt, since their prefab varies with the march's intent and owner.
        if (tileInfoPanel == null || tileInfoPanel.GetPanelType() != panelType || tileInfoPanel.GetPanelType() == TileInfoPanelType.March)
        {
            if (tileInfoPanel != null)
            {
                RemoveTileInfoPanel();
            }

            Canvas canvas = GetCanvas();

            TileSelectionResources selectionResources = ResourceManager.GetTileInfoPanelResources();

            bool ally = false;
            // ally is true only when the selected march belongs to the current player. Tile panels
            // always pass AttackMarch and false, because they have no march.
            if (selectedMarch != null && selectedMarch.GetOwner().UniqueId == Player.GetCurrentPlayer().UniqueId)
            {
                ally = true;
            }

            ITileInfoPanel resource = selectionResources.GetPanel(panelType, selectedMarch != null ? selectedMarch.Intent : MarchIntent.AttackMarch, ally);
            // On a missing prefab the old panel has already been removed, so no panel remains.
            if (resource == null)
            {
                LogUtils.LogError("Unable to spawn " + panelType + " tile info panel, prefab was null.");
                return;
            }

            // The copy is parented to the UI canvas, and the panel interface is read from the
            // copy, not from the prefab.
            GameObject go = UnityUtils.Instantiate(resource.GetGameObject(), canvas.gameObject);
            tileInfoPanel = go.GetComponent<ITileInfoPanel>();
        }
    }

    private void PositionMarchInfoPanel(RealmVector marchVector)
    {
        MarchInfoPanel marchPanel = tileInfoPanel as MarchInfoPanel;
        if (marchPanel == null)
        {
            LogUtils.LogWarning("March info panel was null!");
            return;
        }

        AbstractScene scene = (AbstractScene) GameManager.GetSceneManagerHelper().GetScene();
        RectTransform canvasTransform = scene.GetUiCanvas().GetComponent<RectTransform>();
        // March panels ignore the tile's position and sit a quarter of the canvas width along x
        // from the canvas origin, for example 480 units on a 1920-wide canvas.
        marchPanel.transform.localPosition = new Vector3(canvasTransform.sizeDelta.x * .25f, 0);
    }

    private Canvas GetCanvas()
    {
        AbstractScene scene = (AbstractScene) GameManager.GetSceneManagerHelper().GetScene();
        if (scene == null)
        {
            LogUtils.LogError("Scene is not set.");
            // Callers receive null along with the logged error.
            return null;
        }

        return scene.GetUiCanvas();
    }

    public void RemoveTileInfoPanel()
    {
        // Casting to MonoBehaviour makes the comparison use Unity's overloaded equality, which
        // also treats an already destroyed panel object as null.
        if ((MonoBehaviour) tileInfoPanel != null)
        {
            Object.Destroy(tileInfoPanel.GetGameObject());
            tileInfoPanel = null;
        }
    }
}
