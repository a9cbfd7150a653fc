using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using MeltaTro.Platform;
using MeltaTro.UI;
using System.Collections.Generic;

// World Map Silo
// A Silo on the World Map - Simple world map object that has a location and realm
public class WorldMapSilo
{
  private Location location;
  private long realmUid;

  public WorldMapSilo(Location location, long realmUid)
  {
    this.location = location;
    this.realmUid = realmUid;
  }

  public int X {
    get
    {
      return location.X;
    }
  }

  public int Y {
    get
    {
      return location.Y;
    }
  }

  public long RealmUid
  {
    get
    {
      return realmUid;
    }
  }

  public Location GetLocation()
  {
    return location;
  }

  public long GetLeadingAllianceUid()
  {
    AllianceControl control = location.GetLeadingAlliance();
    // -1 means no alliance is leading.
    return control != null ? control.Alliance : -1;
  }

  public string GetLeadingAllianceName()
  {
    AllianceControl control = location.GetLeadingAlliance();
    return control != null ? control.networkAllianceName : null;
  }

  public string GetLeadingAllianceTag()
  {
    AllianceControl control = location.GetLeadingAlliance();
    return control != null ? control.networkAllianceTag : null;
  }

  public bool CanLaunchNuke()
  {
    // Requires the silo to be active, off cooldown and holding at least one activation.
    return IsActive() && !IsNukeCooldownActive() && location.Activates > 0;
  }

  public bool IsNukeCooldownActive()
  {
    return location.LastActivateTime + location.ActivateCooldown > TimerManager.GetServerTimeSeconds();
  }

  public bool IsActive()
  {
    // An ExpireTime of zero or less counts as contested, not active; see IsContested.
    return location.ExpireTime > 0 && location.ExpireTime > TimerManager.GetServerTimeSeconds();
  }

  public long GetRemainingTime()
  {
    // Negative once the expire time has passed; callers should clamp.
    return location.ExpireTime - TimerManager.GetServerTimeSeconds();
  }

  public bool IsContested()
  {
    return location.ExpireTime <= 0;
  }

  public int GetNukes()
  {
    return location.Activates;
  }

  public void UpdateSiloLocation(Location location)
  {
    this.location = location;
  }

  public int GetAlliancePoints(long allianceUid)
  {
    // Uids of zero or less never match an alliance.
    if (allianceUid <= 0)
    {
      return 0;
    }
    // This is convoluted, because we may have multiple tagged alliances, that don't count, so we want the "network alliance"
    // otherwise, we would want to only pull by allianceUID, but this was an effort to preserve the "entity $ as network entities
    List<AllianceControl> allianceControls = location.allianceControl;
    if (allianceControls == null)
    {
      return 0;
    }
    for (int i = 0; i < allianceControls.Count; i++)
    {
      if (allianceUid == allianceControls[i].Alliance)
      {
        return allianceControls[i].Points;
      }
    }
    return 0;
  }
}
