/*
 * Holds the missile silos and mothership known for one realm, loaded by a single
 * RealmRetrieveSecurableTask. RequestSecurables starts the task; OnLocationsReceived drops the
 * task, rebuilds the silo list and mothership from the returned locations, marks the controller
 * loaded and fires a SecurablesReceived event. Expire detaches any pending task and clears the
 * data so a later request loads it again. Lookups read the held data, and the static Get methods
 * reach the instance through the current session's realm cache.
 */
using System;
using System.Collections.Generic;

using BelsaNex.ClientUnity.Data;

using MeltaTro.Data;

using Scripts.UI.Wonder;

// World Map Securable Controller
//
// Handles all logic for visualizing securables on the map, actually updating the logic of the march lives
// elsewhere.
//
// Currently is concerned with:
//
// Missile silos
// Mothership
public class WorldMapSecurableController
{
  private List<WorldMapSilo> silos;
  private Location motherShip;

  private bool loaded;
  private RealmRetrieveSecurableTask currentTask;

  private readonly long realmUid;

  public WorldMapSecurableController(long realmUid)
  {
    this.realmUid = realmUid;
    silos = new List<WorldMapSilo>(3);
    motherShip = null;
  }

  public long GetRealmUid()
  {
    return realmUid;
  }

  public void Expire()
  {
    if (currentTask != null)
    {
      // Unsubscribing means a response that arrives after expiry is ignored.
      currentTask.OnLocationsReceived -= OnLocationsReceived;
      currentTask = null;
    }
    loaded = false;
    silos.Clear();
    motherShip = null;
  }

  public bool IsLoaded()
  {
    return loaded;
  }

  public void RequestSecurables()
  {
    Player player = Player.GetCurrentPlayer();
    if (player == null)
    {
      return;
    }

    if (!player.realmUID.HasUniqueId())
    {
      LogUtils.LogWarning("Player does not have a realm");
      return;
    }

    // Only one request is in flight at a time; if Execute fails, the task is dropped so a later
    // call can retry.
    if (currentTask == null)
    {
      currentTask = new RealmRetrieveSecurableTask(realmUid);
      if (currentTask.Execute())
      {
        currentTask.OnLocationsReceived += OnLocationsReceived;
      }
      else
      {
        currentTask = null;
      }
    }
  }

  private void OnLocationsReceived(object sender, EventArgs e)
  {
    // Guards against a callback arriving after Expire has cleared the task.
    if (currentTask == null)
    {
      return;
    }

    currentTask.OnLocationsReceived -= OnLocationsReceived;
    currentTask = null;

    loaded = true;

    // Each response replaces the previous state; if several mothership locations arrive, the last
    // one wins.
    silos.Clear();
    motherShip = null;

    // The task passes the received location list as the sender.
    List<Location> locations = (List<Location>)sender;
    for (int i = 0; i < locations.Count; ++i)
    {
      Location location = locations[i];

      if (location.IsMissileSilo())
      {
        // Create World Silo
        WorldMapSilo silo = new WorldMapSilo(location, realmUid);
        silos.Add(silo);
      } else if (location.IsMotherShip())
        {
        motherShip = location;
      }
    }

    PlayerEvents.FireSecurableEvent(new SecurableEventArgs(SecurableEventType.SecurablesReceived));
  }

  public Location GetSecurable(long locationUid)
  {
    if (motherShip != null &&motherShip.UniqueId == locationUid)
    {
      return motherShip;
    }

    foreach (WorldMapSilo silo in silos)
    {
      Location location = silo.GetLocation();
      if (location != null && location.UniqueId == locationUid)
      {
        return location;
      }
    }
    return null;
  }

  public Location GetMothership()
  {
    // When a cached mothership exists, it is passed with the held location to WonderUtils before
    // returning; the result is null until a mothership has been received.
    Location cacheMS = WonderUtils.GetMotherShipFromCache(realmUid);
    if (cacheMS != null)
    {
      WonderUtils.CopyLocationState(cacheMS, motherShip);
      WonderUtils.MergeAllianceControl(realmUid, cacheMS, motherShip);
    }
    return motherShip;
  }

  public WorldMapSilo GetSiloAt(int x, int y)
  {
    for (int i = 0; i < silos.Count; ++i)
    {
      // A silo matches when the target lies within one tile of its center on both axes: a silo at
      // (50,50) covers x and y from 49 to 51, so (51,49) matches and (52,50) does not. The first
      // match in list order is returned.
      WorldMapSilo silo = silos[i];

      // Silos occupy a 3x3 square on the map
      if (IsAdjacentAxisToSilo(silo.X, x) && IsAdjacentAxisToSilo(silo.Y, y))
      {
        return silo;
      }
    }

    return null;
  }

  private bool IsAdjacentAxisToSilo(int silo, int target)
  {
    int start   = silo - 1;
    int destination = silo + 1;

    // Adjacent grid width is 3x3.
    return target >= start && target <= destination;
  }

  public WorldMapSilo GetSilo(Location location)
  {
    if (location == null)
    {
      return null;
    }

    for (int i = 0; i < silos.Count; ++i)
    {
      WorldMapSilo silo = silos[i];
      // Unlike GetSiloAt, only an exact match on the silo's center tile counts.
      if (silo.X == location.X && silo.Y == location.Y)
      {
        return silo;
      }
    }

    return null;
  }

  public List<WorldMapSilo> GetSilos()
  {
    return silos;
  }

  public int GetMaxSilos()
  {
    MoldManager moldManager = MoldManager.Get();
    LocationMold mold = moldManager.GetMold<LocationMold>(Location.MissileSiloSubtype);

    // Both mold lookups return 0 when no missile silo mold is found.
    return mold != null ? mold.spawn_amount : 0;
  }

  public int GetSiloCooldownDuration()
  {
    MoldManager moldManager = MoldManager.Get();
    LocationMold mold = moldManager.GetMold<LocationMold>(Location.MissileSiloSubtype);

    return mold != null ? mold.activate_cooldown : 0;
  }

  public static WorldMapSecurableController Get(long realmUid)
  {
    GameSession session = GameSession.GetCurrentSession();
    if (session == null)
    {
      return null;
    }
    return session.realmController.GetRealmCache(realmUid).GetSecurableController();
  }

  public static WorldMapSecurableController Get()
  {
    Player player = Player.GetCurrentPlayer();
    if (player == null || player.realmUID.HasUniqueId() == false)
    {
      return null;
    }

    return Get(player.realmUID.GetUniqueId());
  }

  // Get Silo with an active Alliance
  // There should only be one in the battle state
  public WorldMapSilo GetCurrentActiveSilo()
  {
    // Returns null unless the current player is in an alliance and their rank may activate
    // locations; then picks the first silo that can launch a nuke and whose leading alliance is
    // the player's.
    Player player = Player.GetCurrentPlayer();
    if(player == null || player.allianceUID.HasUniqueId() == false)
    {
      return null;
    }
    if(player.AllianceRank.HasPermission(Alliance.AllianceLocationActivatePermission) == false)
    {
      return null;
    }
    for(int i=0;i<silos.Count;i++)
    {
      WorldMapSilo silo = silos[i];
      if(silo.CanLaunchNuke() == true
        && silo.GetLeadingAllianceUid() == player.allianceUID.GetUniqueId())
      {
        return silo;
      }
    }
    return null;
  }
}
