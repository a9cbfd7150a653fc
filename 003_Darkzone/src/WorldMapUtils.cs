/*
 * Checks whether a map tile can take a teleported city, and finds which grid cells a march's
 * straight path passes through. Teleport checking reads the session's realm cache and the shared
 * world map, then inspects the 3x3 block centred on the target and returns the first blocking
 * reason it finds. Grid lookup clips the march segment against each grid-sized box, with the grid
 * size read from server configuration. Also holds march particle rotations and linear
 * interpolation along a march.
 */
using UnityEngine;
using System.Collections.Generic;


using MeltaTro.Data;
using System;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data.WorldMap;
using BelsaNex.ClientUnity.Core;

public static class WorldMapUtils
{
    /// <summary>
    /// Valid and Good are aliases that share Success's value, so comparing against any of the three
    /// gives the same result.
    /// </summary>
    public enum TeleportValidation
    {
        Success,
        FailSystem,
        EnemyTerritory,
        NoGridData,
        BlockedOtherCity,
        CurrentLocation,
        BlockedInvasion,
        BlockedHarvest,
        BlockedResource,
        BlockedMarch,
        Blocked,
        Valid = Success,
        Good = Success
    }
    /// <summary>
    /// Checks run in a fixed order: session and realm controller, then territory ownership of the
    /// target, then the blocked-tile map, then each in-bounds tile of the 3x3 area. The first
    /// failing check decides the result, so the order matters when several apply.
    /// </summary>
    public static TeleportValidation IsTeleportDestinationValid(Player player, int x, int y, long realmUid)
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null)
        {
            return TeleportValidation.FailSystem;
        }

        RealmController realmController = session.GetRealmController();
        if (realmController == null)
        {
            return TeleportValidation.FailSystem;
        }

        RealmCache realmCache = realmController.GetRealmCache(realmUid);

        // Territory that is neither neutral nor friendly to the player's alliance rejects the
        // target before any grid data is read.
        TerritoryTile territory = realmCache.GetTerritoryFromTile(x, y);
        if (territory != null && !territory.IsNeutral() && !territory.IsFriendlyTerritory(player.allianceUID.GetUniqueId()))
        {
            return TeleportValidation.EnemyTerritory;
        }

        WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
        if (worldMap == null)
        {
            return TeleportValidation.FailSystem;
        }
        // Only the centre tile is tested against the blocked map; the neighbours are tested below
        // for cities, locations and marches.
        if (worldMap.IsBlocked(x, y))
        {
            return TeleportValidation.Blocked;
        }

        int endX = x + 1;
        int endY = y + 1;
        int mapWidth = worldMap.width;
        int mapHeight = worldMap.height;

        // Tiles outside the map are skipped rather than rejected, so a target on the map edge
        // checks only its in-bounds neighbours; for example, x = 0 scans columns 0 and 1.
        for (int cx = x - 1; cx <= endX; cx++)
        {
            if (!IsInBound(cx, mapWidth))
            {
                continue;
            }

            for (int cy = y - 1; cy <= endY; cy++)
            {
                if (!IsInBound(cy, mapHeight))
                {
                    continue;
                }
                
                // A missing grid for any scanned tile fails the whole check.
                RealmGridData gridData = realmCache.GetGridDataFromTile(cx, cy);
                if (gridData == null)
                {
                    return TeleportValidation.NoGridData;
                }
                
                // Any outpost, or any city owned by another player, in the 3x3 area blocks the
                // target. The player's own city is allowed on a neighbouring tile, but on the
                // target tile itself it reports CurrentLocation.
                RealmCity city = gridData.GetRealmCityAt(cx, cy);
                if (city != null)
                {
                    if (city.city.IsOutpost())
                    {
                        return TeleportValidation.BlockedOtherCity;
                    }
                    if (city.player.UniqueId != player.UniqueId)
                    {
                        return TeleportValidation.BlockedOtherCity;
                    }
                    if (cx == x && cy == y)
                    {
                        return TeleportValidation.CurrentLocation;
                    }
                }

                // Any location in the area blocks. Alien activity tiles and harvest tiles get
                // their own reasons, and all other locations count as resources.
                MeltaTro.Data.Location location = gridData.GetLocationAt(cx, cy);
                if (location != null)
                {
                    if (location.IsAlienActivityTile())
                    {
                        return TeleportValidation.BlockedInvasion;
                    }
                    if (location.IsHarvestTile())
                    {
                        return TeleportValidation.BlockedHarvest;
                    }
                    return TeleportValidation.BlockedResource;
                }
                // Only marches in the Interacting stage whose destination is this tile block it.
                RealmMarch march = realmCache.GetMarchCache().GetMarchByDestination(cx, cy, MarchStage.Interacting);

                if (march != null)
                {
                    return TeleportValidation.BlockedMarch;
                }
            }
        }
        return TeleportValidation.Success;
    }

    /// <summary>
    /// Casting to uint turns negative values into huge ones, so a single compare covers both 0
    /// &lt;= current and current &lt; max; for example, -1 becomes 4294967295 and fails.
    /// </summary>
    static bool IsInBound(int current, int max)
    {
        return (uint)current < max;
    }
        
    /// <summary>
    /// Shared march particle rotations, one per compass direction, each tilted -10 degrees on X
    /// with its own yaw.
    /// </summary>
    public static Quaternion marchParticleNE = Quaternion.Euler(new Vector3(-10, 240, 0));
    public static Quaternion marchParticleNW = Quaternion.Euler(new Vector3(-10, -240, 0));
    public static Quaternion marchParticleSE = Quaternion.Euler(new Vector3(-10, -60, 0));
    public static Quaternion marchParticleSW = Quaternion.Euler(new Vector3(-10, 60, 0));

    /// <summary>
    /// Progress 0 gives startPos, 1 gives end and 0.5 gives the midpoint. Values outside 0..1 are
    /// not clamped, so they extrapolate past the ends.
    /// </summary>
    public static Vector2 CurrentMarchPosition(Vector2 startPos, Vector2 end, float progress)
    {
        return startPos + (progress * (end - startPos));
    }

    /// <summary>
    /// Scans each grid box overlapping the march's bounding rectangle and keeps those the segment
    /// actually touches. It returns grid indexes, which are tile coordinates divided by the grid
    /// size.
    /// </summary>
    public static List<GridNode> GetIntersectingGrids(March march)
    {
        RealmVectorStruct start = new RealmVectorStruct(march.StartX, march.StartY);
        RealmVectorStruct end = new RealmVectorStruct(march.DestinationX, march.DestinationY);
        // The bounding rectangle limits the scan to boxes the segment could reach.
        int smallestX = start.x > end.x ? end.x : start.x;
        int biggestX = start.x < end.x ? end.x : start.x;
        int smallestY = start.y > end.y ? end.y : start.y;
        int biggestY = start.y < end.y ? end.y : start.y;

        List<GridNode> crossingGrids = new List<GridNode>();
        int gridTileSize = GetGridTileSize();
        // Iteration runs from the grid holding the smallest coordinate through the grid holding the
        // biggest one.
        for (int x = smallestX - smallestX % gridTileSize; x <= biggestX; x += gridTileSize)
        {
            // Aligning the start to a multiple of the grid size makes each step land on a grid's
            // first tile; for example, 123 with size 50 starts at 100.
            for (int y = smallestY - smallestY % gridTileSize; y <= biggestY; y += gridTileSize)
            {
                // Each box spans x to x + size inclusive on both ends, so a segment touching a
                // shared edge is counted in both neighbouring grids.
                if (PointInBox(start, end, new RealmVectorStruct(x, y), new RealmVectorStruct(x + gridTileSize, y + gridTileSize)))
                {
                    // Integer division turns the box's first tile into a grid index; for example,
                    // x = 150 with size 50 gives grid 3.
                    int gridX = x / gridTileSize;
                    int gridY = y / gridTileSize;
                    crossingGrids.Add(new GridNode(gridX, gridY));
                }
            }
        }
        return crossingGrids;
    }

    /// <summary>
    /// Tests whether segment lineA-lineB touches box boxA-boxB. It clips the segment's x range to
    /// the box, then takes the y span the line covers over that clipped range and clips that span
    /// to the box's y range. If either range ends up empty, there is no touch.
    /// </summary>
    static bool PointInBox(RealmVectorStruct lineA, RealmVectorStruct lineB, RealmVectorStruct boxA, RealmVectorStruct boxB)
    {
        int rangeMinX = Math.Min(lineA.x, lineB.x);
        int rangeMaxX = Math.Max(lineA.x, lineB.x);
        rangeMinX = (rangeMinX) < boxA.x ? boxA.x : rangeMinX;
        rangeMaxX = (rangeMaxX) > boxB.x ? boxB.x : rangeMaxX;

        if (rangeMinX > rangeMaxX) return false;

        int yMinRange = lineA.y;
        int yMaxRange = lineB.y;

        // A vertical segment (dx = 0) keeps its endpoint y values as the span, and these are
        // reordered below if needed.
        int dx = lineB.x - lineA.x;
        if (dx != 0)
        {
            // The slope is kept fractional so shallow lines are not treated as flat.
            float gradient = (float)(lineB.y - lineA.y) / dx;
            float yIntercept = lineA.y - gradient * lineA.x;
            float yAtMinX = gradient * rangeMinX + yIntercept;
            float yAtMaxX = gradient * rangeMaxX + yIntercept;
            // Floor and ceiling widen the span to whole tiles. For example, a segment from (0,0)
            // to (10,3) clipped to x 0..5 covers y 0..1.5, which widens to 0..2.
            yMinRange = Mathf.FloorToInt(Math.Min(yAtMinX, yAtMaxX));
            yMaxRange = Mathf.CeilToInt(Math.Max(yAtMinX, yAtMaxX));
        }
        // Only the vertical case can arrive reversed, because the sloped case already orders its
        // span.
        if (yMinRange > yMaxRange)
        {
            int tmp = yMaxRange;
            yMaxRange = yMinRange;
            yMinRange = tmp;
        }

        yMinRange = yMinRange < boxA.y ? boxA.y : yMinRange;
        yMaxRange = yMaxRange > boxB.y ? boxB.y : yMaxRange;

        if (yMinRange > yMaxRange) return false;

        return true;
    }

    /// <summary>
    /// Returns 50 when no server config is loaded. The same 50 is passed as the default for the
    /// grid_tile_size key.
    /// </summary>
    public static int GetGridTileSize()
    {
        ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
        return serverConfig != null ? serverConfig.GetInteger("grid_tile_size", 50) : 50;
    }
}
