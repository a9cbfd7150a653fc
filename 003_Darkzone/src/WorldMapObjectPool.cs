/*
 * Keeps a reusable set of world map objects, each tied to a tile, split into an active list and an
 * inactive list. Activate first returns any active object already on the tile, then reuses the
 * newest inactive object, then, if a bounded pool is full, moves an active object away from its
 * tile, and only otherwise instantiates the prefab. Deactivation moves objects from the active
 * list to the inactive list instead of destroying them, so NumObjects counts every object the pool
 * holds. Fill can pre-create inactive objects up to the pool size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapObjectPool
{
  /// <summary>
  /// Objects here have been deactivated and wait for reuse; Activate takes them from the end of the
  /// list.
  /// </summary>
  private List<IWorldMapPoolable> inactiveObjects;
  private List<IWorldMapPoolable> activeObjects;

  private readonly int maxPool;
  private readonly GameObject parent;
  private readonly IWorldMapPoolable prefab;
  /// <summary>
  /// Set when the constructor receives a maxPool of 0, which lifts the cap in Activate.
  /// </summary>
  private readonly bool infinite;

  public WorldMapObjectPool(GameObject parent, IWorldMapPoolable prefab, int maxPool = 0)
  {
    this.parent = parent;
    this.prefab = prefab;
    this.maxPool = Math.Max(maxPool, 0);
    this.infinite = maxPool == 0;
    this.activeObjects = new List<IWorldMapPoolable>(maxPool);
    this.inactiveObjects = new List<IWorldMapPoolable>(maxPool);
  }

  /// <summary>
  /// Bounds are inclusive: with a camera from (10,10) to (20,20), an object at (20,15) stays active
  /// and one at (21,15) is deactivated.
  /// </summary>
  public void DeactivateOutOfBounds(RealmVectorStruct cameraStart, RealmVectorStruct cameraEnd)
  {
    // Walks backwards so RemoveAt does not shift an unvisited object into the current index.
    for (int i = activeObjects.Count - 1; i >= 0; i--)
    {
      IWorldMapPoolable poolable = activeObjects[i];
      int tileX = poolable.GetX();
      int tileY = poolable.GetY();

      if (tileX < cameraStart.x || tileY < cameraStart.y || tileX > cameraEnd.x || tileY > cameraEnd.y)
      {
        poolable.Deactivate();
        inactiveObjects.Add(poolable);
        activeObjects.RemoveAt(i);
      }
    }
  }

  public void DeactivateActiveObjects()
  {
    for (int i = 0; i < activeObjects.Count; i++)
    {
      IWorldMapPoolable poolable = activeObjects[i];
      if (poolable != null)
      {
        poolable.Deactivate();
        inactiveObjects.Add(poolable);
      }
    }
    activeObjects.Clear();
  }

  public void DeactivateAll()
  {
    // Unlike DeactivateActiveObjects, this switches the GameObjects off directly without calling
    // each poolable's Deactivate.
    for (int i = 0; i < inactiveObjects.Count; i++)
    {
      //move in order to get GameObject from the MonoBehaviour
      MonoBehaviour behaviour = inactiveObjects[i] as MonoBehaviour;
      if (behaviour != null)
      {
        GameObject go = behaviour.gameObject;
        if (go != null)
        {
          go.SetActive(false);
        }
      }
    }

    for (int i = 0; i < activeObjects.Count; i++)
    {
      MonoBehaviour behaviour = activeObjects[i] as MonoBehaviour;
      if (behaviour != null)
      {
        GameObject go = behaviour.gameObject;
        if (go != null)
        {
          go.SetActive(false);
        } 
      }
      inactiveObjects.Add(behaviour as IWorldMapPoolable);
    }
    activeObjects.Clear();
  }

  public void Deactivate(IWorldMapPoolable poolable)
  {
    poolable.Deactivate();

    if (!activeObjects.Remove(poolable))
    {
      LogUtils.LogWarning("Game object was not in the pool.");
    }

    inactiveObjects.Add(poolable);
  }

  public void Deactivate(int x, int y)
  {
    IWorldMapPoolable poolable = GetObjectAt(x, y);
    if (poolable == null)
    {
      return;
    }

    Deactivate(poolable);
  }

  public IWorldMapPoolable Activate()
  {
    // Passing -1,-1 makes GetObjectAt return null, so the call goes on to reuse, recycle or spawn
    // an object placed at -1,-1.
    return Activate(-1, -1, RealmVectorStruct.Invalid);
  }

  public IWorldMapPoolable Activate(int x, int y, RealmVectorStruct cameraTile)
  {
    IWorldMapPoolable poolable = GetObjectAt(x, y);
    if (poolable != null)
    {
      return poolable;
    }

    if (inactiveObjects.Count > 0)
    {
      IWorldMapPoolable reusedObject = inactiveObjects[inactiveObjects.Count - 1];
      inactiveObjects.RemoveAt(inactiveObjects.Count - 1);

      reusedObject.Activate();
      reusedObject.SetPosition(x, y);

      activeObjects.Add(reusedObject);
      
      return reusedObject;
    }
    
    // Only a bounded pool with no inactive object left reaches here. The object furthest from the
    // camera tile is moved to the new tile and stays in the active list; when no furthest object
    // is found, the oldest active object is moved to the end of the list, so the next recycle
    // picks the one after it.
    if (activeObjects.Count >= maxPool && !infinite)
    {
      IWorldMapPoolable furthestPoolable = GetFurthestObject(cameraTile.x, cameraTile.y);
      if (furthestPoolable == null)
      {
        IWorldMapPoolable earliestPoolable = activeObjects[0];
        activeObjects.RemoveAt(0);
        activeObjects.Add(earliestPoolable);

        earliestPoolable.SetPosition(x, y);
            return earliestPoolable;
      }

      furthestPoolable.SetPosition(x, y);
      return furthestPoolable;
    }

    // The clone joins the active list only if it carries an IWorldMapPoolable component; otherwise
    // null is returned.
    GameObject spawnedObject;
    if (parent != null)
    {
        spawnedObject = MonoBehaviour.Instantiate(prefab.GetGameObject(), parent.transform);
    }
    else
    {
        spawnedObject = MonoBehaviour.Instantiate(prefab.GetGameObject());
    }

    IWorldMapPoolable poolableObject = spawnedObject.GetComponent<IWorldMapPoolable>();
    if (poolableObject == null)
    {
      LogUtils.LogError("Pool object must implement IWorldMapPoolable");
      return null;
    }

    poolableObject.Activate();
    activeObjects.Add(poolableObject);
    poolableObject.SetPosition(x, y);

    return poolableObject;
  }

  private IWorldMapPoolable GetFurthestObject(int x, int y)
  {
    // A negative coordinate yields null, which makes Activate fall back to recycling the oldest
    // active object.
    if (x < 0 || y < 0)
    {
      return null;
    }

    // Uses Euclidean distance in tile units: with the camera at (10,10), an object at (10,20),
    // distance 10, beats one at (12,10), distance 2. Ties keep the earlier object.
    IWorldMapPoolable furthestPoolable = null;
    float maxDistance = 0;
    Vector2 target = new Vector2(x, y);

    for (int i = 0; i < activeObjects.Count; i++)
    {
      IWorldMapPoolable poolable = activeObjects[i];
      if (poolable != null)
      {
        float distance = Vector2.Distance(target, new Vector2(poolable.GetX(), poolable.GetY()));
        if (furthestPoolable == null || distance > maxDistance)
        {
          maxDistance = distance;
          furthestPoolable = poolable;
        }
      }
    }

    return furthestPoolable;
  }

  public IWorldMapPoolable GetObjectAt(int x, int y)
  {
    if (x < 0 || y < 0)
    {
      return null;
    }

    for (int i = 0; i < activeObjects.Count; i++)
    {
      IWorldMapPoolable poolable = activeObjects[i];
      if (poolable != null && poolable.GetX() == x && poolable.GetY() == y)
      {
        return poolable;
      }
    }

    return null;
  }

  public void SpawnInactiveObject()
  {
    GameObject spawnedObject;
    if (parent != null)
    {
      spawnedObject = MonoBehaviour.Instantiate(prefab.GetGameObject(), parent.transform);
    }
    else
    {
        spawnedObject = MonoBehaviour.Instantiate(prefab.GetGameObject());
    }

    IWorldMapPoolable poolableObject = spawnedObject.GetComponent<IWorldMapPoolable>();
    if (poolableObject == null)
    {
      LogUtils.LogError("Pool object must implement IWorldMapPoolable");
      return;
    }

    poolableObject.Deactivate();
    inactiveObjects.Add(poolableObject);
  }

  public void Fill()
  {
    Fill(maxPool);
  }

  public void Fill(int size)
  {
    // Creates only the shortfall: with 3 objects already held and a size of 5, two are spawned; a
    // size at or below the current count spawns none.
    int spawn = size - NumObjects();
    for (int i = 0; i < spawn; i++)
    {
      SpawnInactiveObject();
    }
  }

  public bool IsFilled()
  {
    // With maxPool 0 this is true for any count.
    return NumObjects() >= maxPool;
  }

  public int NumObjects()
  {
    return inactiveObjects.Count + activeObjects.Count;
  }

  public int NumActiveObjects()
  {
    return activeObjects.Count;
  }

  public int NumInactiveObjects()
  {
    return inactiveObjects.Count;
  }
}
