/*
 * Builds the localized display name for a bookmarked map tile. GetTileName fetches the tile's grid
 * data from the given realm's cache through GetBookmarkGrid, classifies the tile with GetTileType,
 * then picks a naming rule: the location name for resource and unit sites, facility text plus
 * owner for cities and outposts, and the silo description for silos. Classification and naming
 * query the same grid data at the same coordinates, so for city, outpost and location-based types
 * the object the naming branch reads was already found non-null.
 */
using Darkzone.Game.Data;
using Darkzone.Game.Scene;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Scene;

namespace Darkzone.Bookmark
{
    public static class BookmarkUtils
    {
        /// <summary>
        /// Returns null when no session, realm controller or grid data is available. Unlike the
        /// other branches, the silo name comes from the scene's silo description rather than from
        /// the grid data.
        /// </summary>
        public static string GetTileName(long realmUid, int x, int y)
        {
            RealmGridData gridData = GetBookmarkGrid(realmUid, x, y);
            if (gridData == null)
            {
                return null;
            }

            TileInfoPanelType panelType = GetTileType(gridData, x, y);
            if (gridData == null)
            {
                return null;
            }

            switch (panelType)
            {
                case TileInfoPanelType.Resource:
                case TileInfoPanelType.Alien:
                case TileInfoPanelType.BlackOps:
                case TileInfoPanelType.CrashedDropship:
                case TileInfoPanelType.ResearchStation:
                    // The location is non-null here, since GetTileType only returns these types
                    // after finding a location at the same tile.
                    Location location = gridData.GetLocationAt(x, y);
                    return LanguageContext.GetServerLanguageEntry(location.GetName());
                case TileInfoPanelType.City:
                    return GetCityName(gridData, x, y);
                case TileInfoPanelType.Outpost:
                    return GetOutpostName(gridData, x, y);
                case TileInfoPanelType.Silo:
                {
                    // The silo kind is looked up from the coordinates alone, then turned into its
                    // description text.
                    SiloType siloType = GameScene.Get().siloDescription.GetStaticSiloNameFromCoords(x, y);
                    return GameScene.GetSiloDescription(siloType);
                }
                // Basic and any other type fall back to the location's name, or null when the tile
                // has no location.
                default:
                    Location location2 = gridData.GetLocationAt(x, y);
                    return location2 == null ? null : LanguageContext.GetServerLanguageEntry(location2.GetName());
            }
        }

        /// <summary>
        /// Only reached for City tiles, for which GetTileType found a RealmCity. The result has the
        /// form "&lt;facility text&gt; (&lt;player name&gt;)".
        /// </summary>
        private static string GetCityName(RealmGridData data, int x, int y)
        {
            var realmCity = data.GetRealmCityAt(x, y);
            return LanguageContext.GetScriptLanguageEntry("main_facility_text") + " (" + realmCity.player.GetDisplayName() + ")";
        }

        private static string GetOutpostName(RealmGridData data, int x, int y)
        {
            var realmCity = data.GetRealmCityAt(x, y);
            // A Tag of zero or below leaves the outpost's own name out, giving "<outpost text>
            // (<player>)"; otherwise it is "<outpost text> <outpost name> (<player>)".
            if (realmCity.city.Tag <= 0)
            {
                return LanguageContext.GetScriptLanguageEntry("outpost_text") + " (" + realmCity.player.GetDisplayName() + ")";
            }

            return LanguageContext.GetScriptLanguageEntry("outpost_text") + " " + realmCity.city.GetDisplayName() + " (" + realmCity.player.GetDisplayName() + ")";
        }

        /// <summary>
        /// Checks run in a fixed order: a city or outpost wins over any location on the tile, a
        /// resource tile wins over a unit tile, and the silo check runs only when nothing else
        /// matched. A unit tile whose base type is none of the four listed falls through to the
        /// silo check and then to Basic.
        /// </summary>
        private static TileInfoPanelType GetTileType(RealmGridData data, int x, int y)
        {
            // With no grid data, the result depends only on whether the world map shows the
            // current player's own realm.
            if (data == null)
            {
                GameScene gameScene = GameScene.Get();
                long currentRealmId = gameScene.worldMapController.GetCurrentRealmId();
                if (currentRealmId != Player.GetCurrentPlayer().realmUID.GetUniqueId())
                {
                    return TileInfoPanelType.OtherRegion;
                }
                return TileInfoPanelType.Basic;
            }

            RealmCity city = data.GetRealmCityAt(x, y);
            if (city != null)
            {
                // Only the "home" subtype counts as the main city; every other subtype is treated
                // as an outpost.
                if (city.city.Subtype.Equals("home"))
                {
                    return TileInfoPanelType.City;
                }

                return TileInfoPanelType.Outpost;
            }

            Location resource = data.GetLocationAt(x, y);

            if (resource != null && resource.IsResourceTile())
            {
                return TileInfoPanelType.Resource;
            }

            if (resource != null && resource.IsUnitTile())
            {
                switch (EnumUtils.GetWorldLocationBaseType(resource.Subtype))
                {
                    case WorldLocationBaseType.Aliens:
                        return TileInfoPanelType.Alien;
                    case WorldLocationBaseType.BlackOpsSector:
                        return TileInfoPanelType.BlackOps;
                    case WorldLocationBaseType.CrashedDropship:
                        return TileInfoPanelType.CrashedDropship;
                    case WorldLocationBaseType.ResearchStation:
                        return TileInfoPanelType.ResearchStation;
                }
            }

            var silo = GetSiloLocation(x, y);
            if (silo != null)
            {
                return TileInfoPanelType.Silo;
            }

            return TileInfoPanelType.Basic;
        }

        /// <summary>
        /// Searches the current player's realm, not a realm passed by the caller, for a missile
        /// silo location around the tile, passing the extents 3 and 3.
        /// </summary>
        private static Location GetSiloLocation(int x, int y)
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

            RealmCache realmCache = realmController.GetRealmCache(player.realmUID.GetUniqueId());
            return realmCache.GetAdjacentLocation(Location.MissileSiloSubtype, x, y, 3, 3);
        }

        /// <summary>
        /// Resolves through the current GameSession to the realm cache for realmUid and returns the
        /// grid data that contains the tile; null when there is no session or realm controller.
        /// </summary>
        private static RealmGridData GetBookmarkGrid(long realmUid, int x, int y)
        {
            GameSession currentSession = GameSession.GetCurrentSession();
            if (currentSession == null)
            {
                return null;
            }

            RealmController realmController = currentSession.GetRealmController();
            if (realmController == null)
            {
                return null;
            }

            var realmCache = realmController.GetRealmCache(realmUid);
            return realmCache.GetGridDataFromTile(x, y);
        }
    }
}
