/*
 * Builds the territory overlay mesh for one rectangular chunk of the tile grid. Each owned tile is
 * placed on a grid rotated 45 degrees. It gets up to two raised overlay quads, for locked and
 * unsupplied state, plus four half-size quadrant quads. Each quadrant's UVs are picked from one
 * quarter of the texture by whether three neighbouring tiles share its owner, and GetTerritorySet
 * loads those neighbours into a reused 2x2 working set just before each quadrant call. Quads are
 * sorted into submeshes by the owner's alignment with the current player. The MeshData buffer is
 * reset at the start, filled, then copied into an existing or a new Mesh.
 */
using MeltaTro.Data;
using UnityEngine;

public class TerritoryMeshGenerator
{
    /// <summary>
    /// One submesh for each group index 0 through 9 declared below. Both generators read groups[0]
    /// to groups[9] from MeshData, so a new group index means raising this count and MeshData
    /// needing that many group lists.
    /// </summary>
    public static byte TerritorySubMeshCount = 10;

    /// <summary>
    /// Group indices are used both as submesh numbers and as the group passed to MeshData. Each
    /// alignment has a plain, a locked and a no-supply variant; friendlyGroup is declared last but
    /// holds index 0.
    /// </summary>
    private static byte enemyGroup = 1;
    private static byte napGroup = 2;
    /// <summary>
    /// Used only for locked tiles that have no owning alliance, so it never depends on the player's
    /// alignment.
    /// </summary>
    private static byte lockedNeutralGroup = 3;
    private static byte lockedFriendlyGroup = 4;
    private static byte lockedEnemyGroup = 5;
    private static byte lockedNAPGroup = 6;
    private static byte noSupplyFriendlyGroup = 7;
    private static byte noSupplyEnemyGroup = 8;
    private static byte noSupplyNAPGroup = 9;
    private static byte friendlyGroup = 0;

    /// <summary>
    /// Optimization version of the generate territory mesh method
    /// Generates a portion of the territory mesh via provided MeshData.
    /// </summary>
    public static void GenerateTerritoryMeshBuffered(
        Mesh mesh,
        MeshData territoryMeshData,
        TerritoryTile[,] territory,
        int chunkIndexX,
        int chunkIndexZ,
        int chunkWidth,
        int chunkHeight,
        Vector2 tileSize)
    {
        // The same MeshData is refilled on every call and all later steps only append to its
        // lists, so it is reset before anything is added.
        territoryMeshData.Reset();
        //Maintains a working set of surrounding tiles
        long[,] territorySet = new long[2, 2];
        // Fetched once per chunk; every owned tile's alignment is measured against this player.
        Player player = Player.GetCurrentPlayer();
        // Ends are exclusive: chunkIndexX 16 with chunkWidth 16 walks tX 16 to 31. The territory
        // array is indexed with these directly and without checks, so the chunk must lie inside
        // it.
        int lastIndexX = (chunkIndexX + chunkWidth);
        int lastIndexZ = (chunkIndexZ + chunkHeight);
        for (int tX = chunkIndexX; tX < lastIndexX; tX++)
        {
            for (int tZ = chunkIndexZ; tZ < lastIndexZ; tZ++)
            {
                TerritoryTile tile = territory[tX, tZ];
                if (tile == null)
                    continue;

                long ownerUID = tile.GetAllianceUid();
                // An alliance uid above zero means owned. Zero is also what GetTerritorySet stores
                // for off-map and null neighbours, so those never compare equal to an owner.
                if (ownerUID > 0)
                {
                    //Calculate the bottom left vertex of this particular territory tile
                    int tilePosZ = (tZ - chunkIndexZ) + (tX - chunkIndexX);
                    // Local tile offsets are turned into a diamond layout. With dx = 1, dz = 0 the
                    // tile lands at (1, 1); with dx = 0, dz = 1 it lands at (-1, 1); with both 1
                    // it lands at (0, 2).
                    int tilePosX = (tX - chunkIndexX) - (tZ - chunkIndexZ);
                    // With tileSize (2, 2), the tile at dx = 1, dz = 0 gets position (2, 0, 2).
                    Vector3 position = new Vector3((tilePosX) * tileSize.x, 0, tilePosZ * tileSize.y);

                    PlayerAlignmentType alignment = player.GetAlignmentWith(ownerUID);

                    // Overlays are raised above the quadrants: locked by 0.2 and unsupplied by
                    // 0.1, so a tile that is both gets two stacked quads at different heights.
                    if (tile.IsLocked())
                    {
                        GenerateOverlay(territoryMeshData, position, 0.2f, tileSize, GetLockedGroupForAlignment(alignment));
                    }

                    if (!tile.HasSupply())
                    {
                        GenerateOverlay(territoryMeshData, position, 0.1f, tileSize, GetNoSupplyGroupForAlignment(alignment));
                    }

                    // Any alignment outside Enemy, Friendly and NonAggression falls back to the
                    // enemy group.
                    byte territoryGroup = GetTerritoryGroupForAlignment(alignment);
                    // Each quadrant is half the tile size on both axes, so tileSize (2, 2) gives
                    // (1, 1).
                    Vector2 quadrantSize = new Vector2(0.5f * tileSize.x, 0.5f * tileSize.y);
                    // Each GetTerritorySet call overwrites all four cells of the shared set, so it
                    // must come right before the quadrant that reads it. The four centres (tX,tZ),
                    // (tX,tZ+1), (tX+1,tZ+1) and (tX+1,tZ) together cover the 3x3 block around the
                    // tile.
                    GetTerritorySet(territorySet, territory, tX, tZ);
                    GenerateBottomLeftQuadrant(territoryMeshData, territorySet, ownerUID, position, quadrantSize, territoryGroup);
                    GetTerritorySet(territorySet, territory, tX, tZ + 1);
                    GenerateTopLeftQuadrant(territoryMeshData, territorySet, ownerUID, position, quadrantSize, territoryGroup);
                    GetTerritorySet(territorySet, territory, tX + 1, tZ + 1);
                    GenerateTopRightQuadrant(territoryMeshData, territorySet, ownerUID, position, quadrantSize, territoryGroup);
                    GetTerritorySet(territorySet, territory, tX + 1, tZ);
                    GenerateBottomRightQuadrant(territoryMeshData, territorySet, ownerUID, position, quadrantSize, territoryGroup);
                }
                else if (tile.IsLocked())
                {
                    // An unowned but locked tile gets only the neutral locked overlay, with no
                    // quadrants and no alignment lookup.
                    int tilePosZ = (tZ - chunkIndexZ) + (tX - chunkIndexX);
                    int tilePosX = (tX - chunkIndexX) - (tZ - chunkIndexZ);
                    Vector3 position = new Vector3((tilePosX) * tileSize.x, 0, tilePosZ * tileSize.y);
                    GenerateOverlay(territoryMeshData, position, 0.2f, tileSize, lockedNeutralGroup);
                }
            }
        }

        // Clearing first drops the old triangle lists, so the new vertex list can be assigned even
        // when it is shorter than the previous chunk's.
        mesh.Clear();
        mesh.SetVertices(territoryMeshData.vertices);
        mesh.SetUVs(0, territoryMeshData.uvs);

        // The submesh count has to be set before SetTriangles can address submeshes 1 to 9.
        mesh.subMeshCount = TerritorySubMeshCount;
        for (int submesh = 0; submesh < mesh.subMeshCount; submesh++)
        {
            // Each group's index list becomes its own submesh, so a renderer can give every
            // alignment and state its own material slot.
            mesh.SetTriangles(territoryMeshData.groups[submesh], submesh);
        }
    }

    /// <summary>
    /// Generates a territory mesh for the provided territory 2D array of tiles
    /// .x index => chunkIndexX: starting index of x in the territory array
    /// .y index => chunkIndexZ: starting index of z in the territory array
    /// .z index => chunkWidth: number of tiles on x in the territory array to generate the mesh for
    /// .w index => chunkHeight: number of tiles on z in the territory array to generate the mesh for
    /// </summary>
    public static Mesh GenerateTerritoryMeshBuffered(
        MeshData territoryMeshData,
        TerritoryTile[,] territory,
        int chunkIndexX,
        int chunkIndexZ,
        int chunkWidth,
        int chunkHeight,
        Vector2 tileSize)
    {
        // Builds the same geometry as the overload that fills an existing Mesh; only the final
        // step differs.
        territoryMeshData.Reset();
        //Maintains a working set of surrounding tiles
        long[,] territorySet = new long[2, 2];
        Player player = Player.GetCurrentPlayer();
        int lastIndexX = (chunkIndexX + chunkWidth);
        int lastIndexZ = (chunkIndexZ + chunkHeight);
        for (int tX = chunkIndexX; tX < lastIndexX; tX++)
        {
            for (int tZ = chunkIndexZ; tZ < lastIndexZ; tZ++)
            {
                TerritoryTile tile = territory[tX, tZ];
                if (tile == null)
                    continue;

                long ownerUID = tile.GetAllianceUid();
                if (ownerUID > 0)
                {
                    //Calculate the bottom left vertex of this particular territory tile
                    int tilePosZ = (tZ - chunkIndexZ) + (tX - chunkIndexX);
                    int tilePosX = (tX - chunkIndexX) - (tZ - chunkIndexZ);
                    Vector3 position = new Vector3((tilePosX) * tileSize.x, 0, tilePosZ * tileSize.y);

                    PlayerAlignmentType alignment = player.GetAlignmentWith(ownerUID);

                    if (tile.IsLocked())
                    {
                        GenerateOverlay(territoryMeshData, position, 0.2f, tileSize, GetLockedGroupForAlignment(alignment));
                    }

                    if (!tile.HasSupply())
                    {
                        GenerateOverlay(territoryMeshData, position, 0.1f, tileSize, GetNoSupplyGroupForAlignment(alignment));
                    }

                    byte territoryGroup = GetTerritoryGroupForAlignment(alignment);
                    Vector2 quadrantSize = new Vector2(0.5f * tileSize.x, 0.5f * tileSize.y);
                    GetTerritorySet(territorySet, territory, tX, tZ);
                    GenerateBottomLeftQuadrant(territoryMeshData, territorySet, ownerUID, position, quadrantSize, territoryGroup);
                    GetTerritorySet(territorySet, territory, tX, tZ + 1);
                    GenerateTopLeftQuadrant(territoryMeshData, territorySet, ownerUID, position, quadrantSize, territoryGroup);
                    GetTerritorySet(territorySet, territory, tX + 1, tZ + 1);
                    GenerateTopRightQuadrant(territoryMeshData, territorySet, ownerUID, position, quadrantSize, territoryGroup);
                    GetTerritorySet(territorySet, territory, tX + 1, tZ);
                    GenerateBottomRightQuadrant(territoryMeshData, territorySet, ownerUID, position, quadrantSize, territoryGroup);
                }
                else if (tile.IsLocked())
                {
                    int tilePosZ = (tZ - chunkIndexZ) + (tX - chunkIndexX);
                    int tilePosX = (tX - chunkIndexX) - (tZ - chunkIndexZ);
                    Vector3 position = new Vector3((tilePosX) * tileSize.x, 0, tilePosZ * tileSize.y);
                    GenerateOverlay(territoryMeshData, position, 0.2f, tileSize, lockedNeutralGroup);
                }
            }
        }

        // A fresh Mesh is made on every call and handed to the caller, who then owns it;
        // territoryMeshData stays reusable for the next chunk.
        Mesh result = new Mesh();
        result.SetVertices(territoryMeshData.vertices);
        result.SetUVs(0, territoryMeshData.uvs);

        result.subMeshCount = TerritorySubMeshCount;
        for (int submesh = 0; submesh < result.subMeshCount; submesh++)
        {
            result.SetTriangles(territoryMeshData.groups[submesh], submesh);
        }

        return result;
    }

    /// <summary>
    /// Maps the owner's alignment to the submesh for plain territory quadrants. Unlisted alignments
    /// return enemyGroup.
    /// </summary>
    static byte GetTerritoryGroupForAlignment(PlayerAlignmentType alignmentType)
    {
        switch (alignmentType)
        {
            case PlayerAlignmentType.Enemy:
                {
                    return enemyGroup;
                }
            case PlayerAlignmentType.Friendly:
                {
                    return friendlyGroup;
                }
            case PlayerAlignmentType.NonAggression:
                {
                    return napGroup;
                }
        }
        return enemyGroup;
    }

    /// <summary>
    /// Same mapping for the locked overlay; unlisted alignments return lockedEnemyGroup.
    /// </summary>
    static byte GetLockedGroupForAlignment(PlayerAlignmentType alignmentType)
    {
        switch (alignmentType)
        {
            case PlayerAlignmentType.Enemy:
                {
                    return lockedEnemyGroup;
                }
            case PlayerAlignmentType.Friendly:
                {
                    return lockedFriendlyGroup;
                }
            case PlayerAlignmentType.NonAggression:
                {
                    return lockedNAPGroup;
                }
        }
        return lockedEnemyGroup;
    }

    /// <summary>
    /// Same mapping for the no-supply overlay; unlisted alignments return noSupplyEnemyGroup.
    /// </summary>
    static byte GetNoSupplyGroupForAlignment(PlayerAlignmentType alignmentType)
    {
        switch (alignmentType)
        {
            case PlayerAlignmentType.Enemy:
                {
                    return noSupplyEnemyGroup;
                }
            case PlayerAlignmentType.Friendly:
                {
                    return noSupplyFriendlyGroup;
                }
            case PlayerAlignmentType.NonAggression:
                {
                    return noSupplyNAPGroup;
                }
        }
        return noSupplyEnemyGroup;
    }

    /// <summary>
    /// Adds one full-tile quad at the tile position, lifted by verticalOffset, into the given
    /// group.
    /// </summary>
    static void GenerateOverlay(MeshData territoryMeshData, Vector3 position, float verticalOffset, Vector2 tileSize, byte group)
    {
        // Vector3 is a struct passed by value, so lifting y here leaves the caller's position
        // unchanged for the quadrant calls that follow.
        position.y += verticalOffset;
        territoryMeshData.AddQuadrantTriangles(group);
        territoryMeshData.AddQuadrantVertices(position, tileSize);
        // Overlay UVs span the whole texture, 0 to 1 on both axes, unlike quadrants, which use one
        // quarter of it.
        territoryMeshData.uvs.Add(new Vector2(0, 0));
        territoryMeshData.uvs.Add(new Vector2(0, 1));
        territoryMeshData.uvs.Add(new Vector2(1, 1));
        territoryMeshData.uvs.Add(new Vector2(1, 0));
    }

    #region New generation methods
    /// <summary>
    /// Quadrant at the tile position itself. Its set is centred on (tX,tZ), so [1,1] is the tile
    /// and it checks the edge neighbours [0,1] = (tX-1,tZ) and [1,0] = (tX,tZ-1), plus the diagonal
    /// [0,0] = (tX-1,tZ-1).
    /// </summary>
    static void GenerateBottomLeftQuadrant(MeshData quadrantData, long[,] tiles, long ownerID, Vector3 position, Vector2 quadrantSize, byte group)
    {
        quadrantData.AddQuadrantTriangles(group);
        quadrantData.AddQuadrantVertices(position, quadrantSize);
        // All three neighbours share the owner: the lower-right quarter of UV space is used, u
        // 0.515625 to 0.984375 and v 0.015625 to 0.484375. Each range sits 1/64 inside its half of
        // the texture.
        if (tiles[0, 1] == ownerID && tiles[0, 0] == ownerID && tiles[1, 0] == ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.015625f));
        }
        else if (tiles[0, 1] != ownerID && tiles[1, 0] != ownerID)
        {
            // Neither edge neighbour shares the owner, whatever the diagonal is: the upper-left
            // quarter is used.
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.984375f));
        }
        else if (tiles[0, 1] != ownerID && tiles[1, 0] == ownerID)
        {
            // Exactly one edge neighbour matches: the lower-left quarter is used. The two
            // one-sided cases list the same four corners in rotated order, which turns the image a
            // quarter turn between them.
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.015625f));
        }
        else if (tiles[0, 1] == ownerID && tiles[1, 0] != ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.484375f));
        }
        else if (tiles[0, 0] != ownerID && tiles[0, 1] == ownerID && tiles[1, 0] == ownerID)
        {
            // Reached only when both edge neighbours match and the first test failed, so the
            // diagonal must differ and this condition is always true here. Every call therefore
            // appends exactly four UVs, and the upper-right quarter is used.
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.984375f));
        }
    }

    /// <summary>
    /// Quadrant offset by one quadrant step on x and z. Its set is centred on (tX+1,tZ), so [0,1]
    /// is the tile itself; edges are [0,0] = (tX,tZ-1) and [1,1] = (tX+1,tZ), diagonal [1,0] =
    /// (tX+1,tZ-1). With quadrantSize (1, 1) and position (2, 0, 2) it starts at (3, 0, 3).
    /// </summary>
    static void GenerateBottomRightQuadrant(MeshData quadrantData, long[,] tiles, long ownerID, Vector3 position, Vector2 quadrantSize, byte group)
    {
        quadrantData.AddQuadrantTriangles(group);
        quadrantData.AddQuadrantVertices(position + new Vector3(quadrantSize.x, 0, quadrantSize.y), quadrantSize);
        if (tiles[0, 0] == ownerID && tiles[1, 0] == ownerID && tiles[1, 1] == ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.015625f));
        }
        else if (tiles[0, 0] != ownerID && tiles[1, 1] != ownerID)
        {
            // Same case order as the bottom-left quadrant, with corner orders rotated to fit this
            // side of the diamond.
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.984375f));
        }
        else if (tiles[0, 0] != ownerID && tiles[1, 1] == ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.484375f));
        }
        else if (tiles[1, 1] != ownerID && tiles[0, 0] == ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.484375f));
        }
        else if (tiles[1, 0] != ownerID && tiles[0, 0] == ownerID && tiles[1, 1] == ownerID)
        {
            // Both edges match and the diagonal differs whenever this is reached, so this last
            // branch always runs by now.
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.984375f));
        }
    }

    /// <summary>
    /// Quadrant two steps up z from the tile position. Its set is centred on (tX+1,tZ+1), so [0,0]
    /// is the tile; edges are [0,1] = (tX,tZ+1) and [1,0] = (tX+1,tZ), diagonal [1,1] =
    /// (tX+1,tZ+1). With position (2, 0, 2) it starts at (2, 0, 4).
    /// </summary>
    static void GenerateTopRightQuadrant(MeshData quadrantData, long[,] tiles, long ownerID, Vector3 position, Vector2 quadrantSize, byte group)
    {
        quadrantData.AddQuadrantTriangles(group);
        quadrantData.AddQuadrantVertices(position + new Vector3(0, 0, quadrantSize.y * 2), quadrantSize);
        if (tiles[0, 1] == ownerID && tiles[1, 1] == ownerID && tiles[1, 0] == ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.015625f));
        }
        else if (tiles[0, 1] != ownerID && tiles[1, 0] != ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.515625f));
        }
        else if (tiles[0, 1] != ownerID && tiles[1, 0] == ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.015625f));
        }
        else if (tiles[0, 1] == ownerID && tiles[1, 0] != ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.484375f));
        }
        else if (tiles[0, 1] == ownerID && tiles[1, 1] != ownerID && tiles[1, 0] == ownerID)
        {
            // As in the other quadrants, this final branch is certain to hold once the earlier
            // tests fail.
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.515625f));
        }
    }

    /// <summary>
    /// Quadrant one step back on x and up on z. Its set is centred on (tX,tZ+1), so [1,0] is the
    /// tile; edges are [0,0] = (tX-1,tZ) and [1,1] = (tX,tZ+1), diagonal [0,1] = (tX-1,tZ+1). With
    /// position (2, 0, 2) it starts at (1, 0, 3).
    /// </summary>
    static void GenerateTopLeftQuadrant(MeshData quadrantData, long[,] tiles, long ownerID, Vector3 position, Vector2 quadrantSize, byte group)
    {
        quadrantData.AddQuadrantTriangles(group);
        quadrantData.AddQuadrantVertices(position + new Vector3(-quadrantSize.x, 0, quadrantSize.y), quadrantSize);
        if (tiles[0, 0] == ownerID && tiles[0, 1] == ownerID && tiles[1, 1] == ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.015625f));
        }
        else if (tiles[0, 0] != ownerID && tiles[1, 1] != ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.515625f));
        }
        else if (tiles[0, 0] != ownerID && tiles[1, 1] == ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.015625f));
        }
        else if (tiles[1, 1] != ownerID && tiles[0, 0] == ownerID)
        {
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.015625f));
            quadrantData.uvs.Add(new Vector2(0.015625f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.484375f));
            quadrantData.uvs.Add(new Vector2(0.484375f, 0.015625f));
        }
        else if (tiles[0, 0] == ownerID && tiles[0, 1] != ownerID && tiles[1, 1] == ownerID)
        {
            // Both edges match and the diagonal differs whenever this is reached, so four UVs are
            // always added.
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.984375f));
            quadrantData.uvs.Add(new Vector2(0.984375f, 0.515625f));
            quadrantData.uvs.Add(new Vector2(0.515625f, 0.515625f));
        }
    }

    /// <summary>
    /// Fills the 2x2 set with owner uids of tiles x = tX-1 to tX and z = tZ-1 to tZ. The set index
    /// is the offset from the lower corner, so territorySet[0,0] is (tX-1,tZ-1) and
    /// territorySet[1,1] is (tX,tZ).
    /// </summary>
    static void GetTerritorySet(long[,] territorySet, TerritoryTile[,] territory, int tX, int tZ)
    {
        int tSetX = 0;
        int tSetZ = 0;
        for (int x = tX - 1; x < tX + 1; x++)
        {
            for (int z = tZ - 1; z < tZ + 1; z++)
            {
                // Bounds come from the realm size, not the chunk, so neighbours in adjacent chunks
                // are read and border quadrants pick the same UVs as if the map were one mesh.
                // Off-map cells store 0, which never matches an owner above zero.
                if (x < 0 || x >= RealmController.RealmTotalSize || z < 0 || z >= RealmController.RealmTotalSize)
                {
                    territorySet[tSetX, tSetZ] = 0;
                }
                else
                {
                    TerritoryTile tile = territory[x, z];
                    if (tile == null)
                    {
                        // An empty tile counts as unowned, the same as off-map.
                        territorySet[tSetX, tSetZ] = 0;
                    }
                    else
                    {
                        territorySet[tSetX, tSetZ] = tile.GetAllianceUid();
                    }
                }
                tSetZ++;
            }
            // The z counter restarts for each x column; both counters only ever reach 0 and 1.
            tSetZ = 0;
            tSetX++;
        }
    }
    #endregion
}
