/*
 * Builds a display name for a world map tile so its location can be bookmarked. GetTileName first
 * fetches the cached grid data for the given realm and coordinates, returning null when there is
 * no session, realm controller or grid. It then classifies the tile with GetTileType and picks a
 * name source for each class: a localized server location name, the main facility or outpost label
 * with owner names, or a silo description from the game scene. Classification checks cities before
 * locations and locations before silos, so a tile holding a city is never named as a resource or
 * silo.
 */
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Scene;

namespace MeltaTro.Bookmark
{
	/// <summary>
	/// A class that can extract information required to bookmark a location.
	/// </summary>
	public static class BookmarkUtils
	{
		/// <summary>
		/// Gets the name of a tile. E.g. city name.
		/// </summary>
		public static string GetTileName(long realmUid, int x, int y)
		{
			// Without grid data there is nothing to classify, so the caller gets null rather than
			// a generic name.
			var data = GetBookmarkGrid(realmUid, x, y);
			if (data == null)
				return null;

			var tileType = GetTileType(data, x, y);

			switch (tileType)
			{
				case TileInfoPanelType.Resource:
				case TileInfoPanelType.Alien:
				case TileInfoPanelType.BlackOps:
				case TileInfoPanelType.CrashedDropship:
                case TileInfoPanelType.CovertTestingStation:
                case TileInfoPanelType.Invader:
					// Each of these types was chosen from a world location at the tile, so that
					// location's server-side name key is localized.
					var location = data.GetLocationAt(x, y);
					return LanguageContext.GetServerLanguageEntry(location.GetName());
				case TileInfoPanelType.City:
                case TileInfoPanelType.CityTitle:
                    // City and CityTitle differ only in classification; both get the same facility
                    // label.
                    return GetCityName(data, x, y);
				case TileInfoPanelType.Outpost:
					return GetOutpostName(data, x, y);
                case TileInfoPanelType.Silo:
                    {
                        // Silo names come from the scene's silo description keyed by coordinates,
                        // not from the grid, because GetTileType found the silo through an
                        // adjacent-location search in the player's own realm cache.
                        var staticSiloType = GameScene.Get().siloDescription.GetStaticSiloNameFromCoords(x, y);
                    return GameScene.GetSiloDescription(staticSiloType);
					}
				default:
					var loc = data.GetLocationAt(x, y);
					// Default covers Basic and OtherRegion; unlike the cases above it null-checks
					// the location, so an empty tile yields null.
					return loc != null ? LanguageContext.GetServerLanguageEntry(loc.GetName()) : null;
			}
		}

		static string GetCityName(RealmGridData data, int x, int y)
		{
			var realmCity = data.GetRealmCityAt(x, y);
			// With an owner the result is the facility label followed by the owner's name in
			// parentheses, e.g. label + " (Name)"; without one it is just the label.
			return realmCity.player != null
				? LanguageContext.GetScriptLanguageEntry("main_facility_text") + " (" + realmCity.player.GetDisplayName() + ")"
				: LanguageContext.GetScriptLanguageEntry("main_facility_text");
		}

		static string GetOutpostName(RealmGridData data, int x, int y)
		{
			var realmCity = data.GetRealmCityAt(x, y);
			// A positive city Tag puts the outpost's own display name between the label and the
			// owner's name in parentheses; otherwise only the label and the owner's name are used.
			return realmCity.city.Tag > 0
				? LanguageContext.GetScriptLanguageEntry("outpost_text") + " " + realmCity.city.GetDisplayName() + " (" + realmCity.player.GetDisplayName() + ")"
				: LanguageContext.GetScriptLanguageEntry("outpost_text") + " (" + realmCity.player.GetDisplayName() + ")";
		}

		/// <summary>
		/// Gets the type of tile at a location referencing <see cref="RealmGridData"/>.
		/// </summary>
		static TileInfoPanelType GetTileType(RealmGridData data, int x, int y)
		{
			// With no grid data the tile is OtherRegion when the map shows a realm other than the
			// player's own, and Basic otherwise.
			if (data == null)
			{
				var gameScene = GameScene.Get();
				var worldRealmId = gameScene.worldMapController.GetCurrentRealmId();
				var currentPlayerRealmUid = Player.GetCurrentPlayer().realmUID.GetUniqueId();
				if (worldRealmId != currentPlayerRealmUid)
					return TileInfoPanelType.OtherRegion;

				return TileInfoPanelType.Basic;
			}

			var city = data.GetRealmCityAt(x, y);
			if (city != null)
			{
				// Only a city whose Subtype is "home" counts as the main facility; any other
				// subtype is an outpost.
				if (city.city.Subtype.Equals("home"))
				{
                    // A titled owner promotes the home city to CityTitle.
                    if(city.player != null && city.player.Title != null)
                        return TileInfoPanelType.CityTitle;

                    return TileInfoPanelType.City;
                }
				else
				{
					return TileInfoPanelType.Outpost;
				}
			}

			var location = data.GetLocationAt(x, y);
			if (location != null)
			{	
				// Resource tiles are checked before unit tiles, so they take precedence.
				if (location.IsResourceTile())
				{
					return TileInfoPanelType.Resource;
				}

				if (location.IsUnitTile())
				{
					// A unit tile whose base type matches none of these cases falls through to the
					// silo check below.
					switch (location.Subtype.GetWorldLocationBaseType())
					{
						case WorldLocationBaseType.Aliens: return TileInfoPanelType.Alien;
						case WorldLocationBaseType.BlackOpsSector: return TileInfoPanelType.BlackOps;
						case WorldLocationBaseType.CrashedDropship: return TileInfoPanelType.CrashedDropship;
                        case WorldLocationBaseType.CovertTestingStation: return TileInfoPanelType.CovertTestingStation;
                        case WorldLocationBaseType.Invader: return TileInfoPanelType.Invader;
					}
				}
			}

			var siloLoc = GetSiloLocation(x, y);
			if (siloLoc != null)
			{
				return TileInfoPanelType.Silo;
			}

			return TileInfoPanelType.Basic;		
		}

		static Location GetSiloLocation(int x, int y)
		{
			var player = Player.GetCurrentPlayer();
			if (player == null)
				return null;

			var ctrl = RealmController.Get();
			if (ctrl == null)
				return null;

			// The current player's realm cache is searched here, not the realm passed to
			// GetTileName.
			var cache = ctrl.GetRealmCache(player.realmUID.GetUniqueId());
			// Might be across a realm boundary, get adjacent location
			return cache.GetAdjacentLocation(Location.MissileSiloSubtype, x, y, 3, 3);			
		}

		/// <summary>
		/// Gets the best corresponding <see cref="RealmGridData"/> in cache for a given realm and coordinates.
		/// </summary> 
		static RealmGridData GetBookmarkGrid(long realmUid, int x, int y)
		{
			// Each missing link returns null so callers can treat null as an unknown tile.
			var session = GameSession.GetCurrentSession();
			if (session == null)
				return null;

			var ctrl = session.GetRealmController();
			if (ctrl == null)
				return null;

			var cache = ctrl.GetRealmCache(realmUid);
			return cache.GetGridDataFromTile(x, y);
		}
	}
}
