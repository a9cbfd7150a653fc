using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;

/// <summary>
/// A local world map view representation of a march in the server model
/// </summary>
public class WorldMapMarch {

    private readonly March march;
    public readonly Player player;

    // Gameobjects
    private MarchMesh marchMesh;
    private MarchDropship dropShip;

    private MarchBattle battle;

    public WorldMapMarch(Player player, March march)
    {
        this.player = player;
        this.march = march;
    }

    /// <summary>
    /// Represents the server model march
    /// </summary>
    public March March
    {
        get
        {
            return march;
        }
    }

    /// <summary>
    /// Creates the mesh and dropship on first request, so the first call has a scene side effect.
    /// </summary>
    public MarchMesh GetWorldObject()
    {
        if (marchMesh == null)
        {
            // Spawn the WorldObject/dropship
            SpawnDropShip();
        }

        return marchMesh;
    }

    public bool HasMesh()
    {
        return marchMesh != null || dropShip != null;
    }

    private void SpawnDropShip()
    {
        // Using the mothership dropship for now (future: marches in world map view should used a "ground" based unit)
        TileSelectionResources tileInfoResources = ResourceManager.GetTileInfoPanelResources();
        GameObject worldObjectGroup = GameScene.Get().worldObjectGroup;
        marchMesh = UnityUtils.Instantiate<MarchMesh>(tileInfoResources.marchPrefab, worldObjectGroup);
        // Rally marches get a rally dropship prefab. Every other intent gets the standard one.
        if (march.Intent == MarchIntent.Rally)
        {
            dropShip = UnityUtils.Instantiate<RallyDropship>(tileInfoResources.rallyDropshipPrefab, worldObjectGroup);
        }
        else
        {
            dropShip = UnityUtils.Instantiate<MarchDropship>(tileInfoResources.dropshipPrefab, worldObjectGroup);
        }

        dropShip.Init(march, marchMesh);

    }

    private bool IsEnemyShip()
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null)
        {
            // With no current player, every march is treated as an enemy.
            return true;
        }

        return !currentPlayer.IsFriendlyWith(player);
    }

    public MarchDropship GetDropShip()
    {
        return dropShip;
    }

    public void CreateBattle(Vector3 position)
    {
        // Spawn the batte prefab at the selected location
        TileSelectionResources resources = ResourceManager.GetTileInfoPanelResources();
        battle = GameObject.Instantiate(resources.marchBattlePrefab);

        // Places the battle at a fixed explosion height, whatever y the caller passed.
        position.y = WorldMapController.ExplosionHeight;
        battle.Init(GameScene.Get().worldObjectGroup.transform, position);
    }

    public MarchBattle GetBattle()
    {
        return battle;
    }

    public void UpdateMesh(bool forceMeshInit = false)
    {
        // Update the mesh data
        if (marchMesh != null)
        {
            // A march that has reached its target (progress 1 or more) or is interacting is
            // hidden, not drawn.
            if (march.Stage == MarchStage.Interacting
                || (march.Stage == MarchStage.Marching && march.GetProgress() >= 1f))
            {
                // Hide the mesh, because the entity has either already completed the route, or is currently interacting
                marchMesh.HideMesh();
            }
            else
            {
                marchMesh.SetAlignment(Player.GetCurrentPlayer().GetAlignmentWith(player));
                marchMesh.ShowMesh();

                // Set the progress- but only initialize the mesh pieces when needed (usually
                // the first time around)
                float progress = march.Stage == MarchStage.Interacting ? 0 : march.GetProgress();
                // Full mesh init runs only when there is no mesh data yet or it is forced.
                // Otherwise only progress moves.
                if (marchMesh.HasMeshData() && !forceMeshInit)
                {
                    marchMesh.SetProgress(progress);
                }
                else
                {
                    marchMesh.InitMarchMesh(progress);
                }
            }
        }
        else
        {
            LogUtils.LogWarning("UpdateMesh() called on March without a mesh");
        }
    }

    public void Destroy()
    {
        // Both objects must have been spawned first. A null mesh or dropship throws here.
        if (!marchMesh.IsDestroyed())
        {
            marchMesh.DestroyMesh();
            GameObject.Destroy(marchMesh.gameObject);
        }

        if (!dropShip.IsDestroyed())
        {
            GameObject.Destroy(dropShip.gameObject);
        }

        marchMesh = null;
        dropShip = null;
        // The battle reference is cleared, but its object is not destroyed here.
        battle = null;
    }
}
