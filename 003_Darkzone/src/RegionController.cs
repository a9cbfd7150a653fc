/*
 * Builds the region map by fetching the realm list, placing one Region prefab per realm on
 * square-spiral grid cells around the centre, and moving the camera. SpawnRegionMap creates the
 * map backdrop once and calls PopulateRegions, which clears old tiles and runs a RealmListTask.
 * OnRealmsReceived places the tiles only while the HUD is still on the region map, then zooms to
 * the player's home realm. GetPosition measures cells from (centerX - 1, centerY - 1), which is
 * also the spiral origin, so the first realm lands on the grid origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using UnityEngine;

using Realm = MeltaTro.Data.Realm;
using RealmVector = MeltaTro.Data.RealmVector;


public class RegionController : MonoBehaviour
{
    /// <summary>
    /// World distance covered by one grid step along x (width) and z (height).
    /// </summary>
    public static readonly float TileWidth = 200f;
    public static readonly float TileHeight = 100f;
    
    public GameObject regionMapPrefab;
    public Region regionPrefab;
    public GameObject selectedRegionPrefab;

    public RegionReportPanel regionReportPanel;
    public RegionStatusInfoPanel regionStatusPanel;

    public Camera regionCamera;

    public CameraController cameraController;

    GameObject regionMap;

    List<RegionInstance> regionInstances;

    /// <summary>
    /// Grid size and centre; every use of centerX and centerY subtracts one.
    /// </summary>
    public int width = 9;
    public int height = 9;
    public int centerX = 5;
    public int centerY = 5;
    
    public RegionController()
    {
        // The list exists from construction, so lookups made before any realms arrive return null
        // instead of failing on a missing list.
        regionInstances = new List<RegionInstance>(1);
    }

    public RegionInstance GetRegionInstance(int x, int y)
    {
        // Linear scan that returns the first instance whose spiral cell matches, or null.
        for (int i = 0; i < regionInstances.Count; i++)
        {
            RegionInstance regionInstance = regionInstances[i];
            if (regionInstance.position.x == x && regionInstance.position.y == y)
                return regionInstance;
        }

        return null;
    }

    public RegionInstance GetRegionInstance(long realmUid)
    {
        for (int i = 0; i < regionInstances.Count; i++)
        {
            RegionInstance regionInstance = regionInstances[i];
            // Matches on the realm's unique id rather than on grid position.
            if (regionInstance.region.GetRegion().UniqueId == realmUid)
                return regionInstance;
        }

        return null;
    }

    public List<RegionInstance> GetRegionInstances()
    {
        return regionInstances;
    }

    public void OnEnable()
    {
        
    }

    public void OnDisable() {
        
    }

    private void ClearInstances()
    {
        for (int i = 0; i < regionInstances.Count; i++)
        {
            RegionInstance regionInstance = regionInstances[i];
            // Destroys each tile object and then empties the list; the region map backdrop itself
            // is kept.
            Destroy(regionInstance.region.gameObject);
        }
        regionInstances.Clear();
    }
    
    private void OnRealmsReceived(object sender, EventArgs e)
    {
        // The realm list arrives as the event sender, and anything else is ignored.
        List<Realm> realms = sender as List<Realm>;
        if (realms == null)
        {
            return;
        }
        
        HudState hudState = HudStateManager.GetHudState();
        // The results are dropped if the HUD has left the region map by the time they arrive.
        if (hudState != HudState.RegionMap)
        {
            return;
        }

        List<RealmVector> spiral = GenerateSpiral(realms.Count, centerX - 1, centerY - 1);
        
        for (int index = 0; index < realms.Count; index++) {
            Realm realm = realms[index];

            Region instance = Instantiate(regionPrefab);

            // Cells are taken from the front in spiral order, so the realm at index i gets the
            // i-th spiral cell.
            RealmVector spiralPosition = spiral[0]; 
            spiral.RemoveAt(0);
            
            // With centre 5 the first cell is (4,4), which GetPosition maps to (0, 50, -6000);
            // adding the offset below gives (0, 50, -5980).
            Vector3 tilePosition = GetPosition(spiralPosition.x, spiralPosition.y, 50f);
            tilePosition += new Vector3(0, 0, 20);
            instance.transform.position = tilePosition;

            regionInstances.Add(new RegionInstance(instance, spiralPosition));
            instance.SetRegion(realm);
        }
        
        ZoomToHome();
    }

    public static List<RealmVector> GenerateSpiral(int size, int startX, int startY) {
        // Starting at -1 falls into the last branch, so the first step is y++. Segment lengths
        // then run 1, 1, 2, 2, 3, 3 and so on, and the direction wraps after 3. Trace from (4,4)
        // with size 5: (4,4), (4,5), (3,5), (3,4), (3,3).
        var direction = -1; // direction of movement: 0 left, 1 up, 2 right, 3 down
        var steps = 0;
        var stepsInSegment = 1;
        var segmentsComplete = 1;
        var x = startX;
        var y = startY;

        var result = new List<RealmVector>();

        for (var i = 0; i < size; i++) {
            result.Add(new RealmVector(x, y));
            if (direction == 0) x--;
            else if (direction == 1) y--;
            else if (direction == 2) x++;
            else y++;

            segmentsComplete--;
            // At the end of a segment the direction turns, and every second turn makes the next
            // segments one cell longer.
            if (segmentsComplete == 0) {
                direction++;
                if (direction == 4) {
                    direction = 0;
                }
                steps++;
                if (steps == 2) {
                    steps = 0;
                    stepsInSegment++;
                }
                segmentsComplete = stepsInSegment;
            }
        }

        return result;
    }

    public List<RealmVector> GenerateEdge(int radius)
    {
        // Radius 0 yields only the origin.
        if (radius == 0) {
            return new List<RealmVector>(1) { new RealmVector(0, 0) };
        }
        List<RealmVector> result = new List<RealmVector>();
        int n = radius;
        int o = -n;
        for (int i = n, j = o; j <= i; j++) {
            for (int k = o; k <= n; k++) {
                // Keeps only cells on the border of the square from -radius to radius: 8 cells for
                // radius 1 and 8 × radius in general, ordered by j and then k.
                if ((j == o) || (j == n) || (k == o) || (k == n))
                {
                    result.Add(new RealmVector(j, k));
                }
            }
        }
        return result;
    }

    public RealmVectorStruct GetRegionPosition(RealmVectorStruct startPosition)
    {
        // Shifts both coordinates up by one.
        return new RealmVectorStruct(startPosition.x + 1, startPosition.y + 1);
    }
    
    //Get the position relative to the center
    private Vector3 GetPosition(int tileX, int tileY, float worldHeightY)
    {
        Vector3 offset = new Vector3(0, worldHeightY, -6000);
        int rx = tileX - (centerX - 1);
        int ry = tileY - (centerY - 1);
        // Example with centre 5: tile (6,3) gives rx 2 and ry -1, so the position is (400,
        // worldHeightY, -6100).
        return new Vector3(offset.x + (rx * TileWidth), offset.y, offset.z + (ry * TileHeight));
    }

    
    public Vector3 GetTileCenter(int x, int z)
    {
        // Rotated grid mapping: (1,0) gives q 1 and r 1, so (200, 0, 200); (0,0) gives (0, 0,
        // 100).
        int q = z + x;
        int r = x - z;
        
        return new Vector3(r * TileWidth, 0, (q + 1) * TileHeight);
    }

    public void PopulateRegions()
    {
        // Clearing first keeps repeated calls from stacking duplicate tiles.
        ClearInstances();

        RealmListTask allRealmsTask = new RealmListTask();
        allRealmsTask.OnRealmsReceived += OnRealmsReceived;
        allRealmsTask.Execute();
    }

    public void SpawnRegionMap()
    {
        // The backdrop is created only once and placed at this controller's position; later calls
        // just repopulate it.
        if (regionMap == null)
        {
            regionMap = Instantiate<GameObject>(regionMapPrefab);
            regionMap.transform.position = gameObject.transform.position;
        }
        PopulateRegions();
    }

    public GameObject GetRegionMap()
    {
        return regionMap;
    }
    
    public void ZoomToHome()
    {
        MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
        RegionInstance playerRegionInstance = GetRegionInstance(player.realmUID.GetUniqueId());
        // Nothing moves if the player's realm was not among the placed tiles.
        if (playerRegionInstance != null)
        {
            ZoomToPosition(playerRegionInstance.position.x, playerRegionInstance.position.y);
        }   
    }

    public void SnapToCenter()
    {
        SnapToPosition(centerX - 1, centerY - 1);
    }

    public void SnapToPosition(int x, int y)
    {
        // While the controller is inactive, both snap and zoom only log a warning. Snap uses
        // SnapCameraPosition, zoom uses SetCameraPosition, and both target height 0.
        if (!isActiveAndEnabled)
        {
            LogUtils.LogWarning("Ignoring snap to location as region controller is disabled");
            return;
        }
        
        Vector3 position = GetPosition(x, y, 0f);
        cameraController.SnapCameraPosition(position);
    }
    
    public void ZoomToCenter()
    {
        ZoomToPosition(centerX - 1, centerY - 1);
    }
    
    public void ZoomToPosition(int x, int y)
    {
        if (!isActiveAndEnabled)
        {
            LogUtils.LogWarning("Ignoring zoom to location as region controller is disabled");
            return;
        }
        Vector3 position = GetPosition(x, y, 0f);
        cameraController.SetCameraPosition(position);
    }
}

public class RegionInstance
{
    /// <summary>
    /// Pairs a spawned Region tile with the spiral grid cell it was placed on.
    /// </summary>
    public readonly Region region;
    public readonly RealmVector position;
    
    public RegionInstance(Region region, RealmVector position)
    {
        this.region = region;
        this.position = position;
    }

}
