using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using Scripts.UI.Wonder;

// World Map March Controller
//
// Handles all logic for visualizing marches on the map, actually updating the logic of the march lives elsewhere.
//
// March system works like so: City -> March -> City -> March -> City
//
// During staging, a march mesh, and dropship has been spawned if one doesn't exist. The point moves from dropship to mesh. It is between a city and a City
// During marching, a mesh exists between a city and a city, the dropship is also spawned in between the two. It is between a City and a City
// On intersection it is created between square and city. And is similar to staging.

// Flow Ideally for march
// A march is started by a player, a network call is received adding a march to that player's marches.
// A march is resumed by a player, a network call is received to resume a march.
// We highlight all currently marching troops and create a battle with the march.

public class WorldMapMarchController
{
  private readonly WorldMapController worldMapController;
  private List<WorldMapMarch> marches;
  private IList<RealmVectorStruct> grids;

  public WorldMapMarchController(WorldMapController worldMapController)
  {
    this.worldMapController = worldMapController;
    this.marches = new List<WorldMapMarch>();
  }

  /// <summary>
  /// Linear scan; returns the first march whose destination tile and stage both match, or null if
  /// none does.
  /// </summary>
  public WorldMapMarch GetMarchByDestination(int x, int y, MarchStage stage)
  {
    for (int i = 0; i < marches.Count; ++i)
    {
      WorldMapMarch worldMarch = marches[i];

      if (worldMarch.March.DestinationX == x && worldMarch.March.DestinationY == y && worldMarch.March.Stage == stage)
      {
        return worldMarch;
      }
    }

    return null;
  }

  /// <summary>
  /// Matches on owner uid first, then on either the same March instance or an equal Id, so a fresh
  /// copy of a known march from the network still finds its existing entry.
  /// </summary>
  public WorldMapMarch GetMarch(Player player, March march)
  {
    for (int i = 0; i < marches.Count; i++)
    {
      WorldMapMarch worldMarch = marches[i];
      if (worldMarch.player.UniqueId == player.UniqueId)
      {
        if (ReferenceEquals(worldMarch.March, march)
          || worldMarch.March.Id == march.Id)
        {
          return worldMarch;
        }
      }
    }

    return null;
  }

  public WorldMapMarch GetMarch(long playerUid, long marchId)
  {
    for (int i = 0; i < marches.Count; i++)
    {
      WorldMapMarch worldMarch = marches[i];

      if (worldMarch.player.UniqueId == playerUid
        && worldMarch.March.Id == marchId)
      {
        return worldMarch;
      }
    }

    return null;
  }

  /// <summary>
  /// Destroys every march's visuals before emptying the list, so no mesh or dropship is left behind
  /// without an owner.
  /// </summary>
  public void ClearMarches()
  {
    for (int i = 0; i < marches.Count; i++)
    {
      WorldMapMarch worldMarch = marches[i];
      worldMarch.Destroy();
    }
    marches.Clear();
  }

  /// <summary>
  /// Spawns every march the given player holds; currentPlayer is not read here.
  /// </summary>
  public void SpawnMarches(Player currentPlayer, Player player)
  {
    var playerMarches = player.GetMarches();
    for (int i = 0; i < playerMarches.Count; ++i)
    {
      var march = playerMarches[i];
      SpawnMarch(player, march);
    }
  }

  public void UpdateWorldMarch(WorldMapMarch worldMarch)
  {
    UpdateVisuals(worldMarch, forceUpdate: true);
  }

  /// <summary>
  /// Staging marches are never given visuals. A returning march whose stage is complete is removed
  /// instead of spawned. Otherwise an existing entry is reused, so calling this twice for one march
  /// does not duplicate it.
  /// </summary>
  public void SpawnMarch(Player player, March march)
  {
    if (march.Stage == MarchStage.Staging)
    {
      LogUtils.LogWarning("March still in staging mode, unable to spawn march");
      return;
    }

    if (march.Stage == MarchStage.Returning && march.IsStageComplete())
    {
      RemoveMarch(player.UniqueId, march.Id);
      return;
    }

    WorldMapMarch worldMarch = GetMarch(player, march);
    if (worldMarch == null)
    {
      worldMarch = new WorldMapMarch(player, march);
      marches.Add(worldMarch);
    }

    UpdateVisuals(worldMarch, forceUpdate: true);
  }

  /// <summary>
  /// A march counts as visible when there is no camera grid yet, no intersect data, or it already
  /// has a mesh. Without a current player nothing is visible. The player's own marches always are.
  /// Any other march shows only if one of its intersect tiles is one of the camera grids.
  /// </summary>
  private bool IsVisible(WorldMapMarch worldMarch)
  {
    if (grids == null || worldMarch.March.intersects == null || worldMarch.HasMesh())
    {
      return true;
    }

    var currentPlayer = Player.GetCurrentPlayer();
    if (currentPlayer == null)
    {
      return false;
    }

    // Always update own marches
    if (worldMarch.player.GetUniqueId() == currentPlayer.GetUniqueId())
    {
      return true;
    }

    // Nested scan over grids times intersects; the cost grows with both list sizes.
    foreach (var grid in grids)
    {
      var intersects = worldMarch.March.intersects;
      foreach (var intersect in intersects)
      {
        if (intersect.X == grid.x && intersect.Y == grid.y)
        {
          return true;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Returning marches draw from the destination back to the start; every other stage draws from
  /// start to destination. skipVisibleCheck lets a caller that has already tested visibility skip
  /// the second test.
  /// </summary>
  private void UpdateVisuals(WorldMapMarch worldMarch, bool forceUpdate = false, bool skipVisibleCheck = false)
  {
    if (!skipVisibleCheck && !IsVisible(worldMarch))
    {
      return;
    }

    MarchMesh mesh = worldMarch.GetWorldObject();
    March march = worldMarch.March;
    Vector3 from = Vector3.zero;
    Vector3 to = Vector3.zero;

    // Both endpoints are set before UpdateMesh runs, so the mesh is rebuilt between the new
    // positions.
    if (march.Stage == MarchStage.Returning)
    {
      from = GetPosition(march.DestinationX, march.DestinationY);
      to = GetPosition(march.StartX, march.StartY);
    }
    else
    {
      from = GetPosition(march.StartX, march.StartY);
      to = GetPosition(march.DestinationX, march.DestinationY);
    }

    mesh.transform.position = from;
    mesh.destination.transform.position = to;

    worldMarch.UpdateMesh(forceUpdate);

    MarchDropship dropship = worldMarch.GetDropShip();
    if (dropship != null)
    {
      dropship.UpdateTexture();
    }
  }

  private Vector3 GetPosition(int tileX, int tileY)
  {
    // This is a simplified calculation for World maps that track
    // World space exactly.  Can't rely on map being defined, because
    // of forward async client/server work.
    Vector3 position = this.worldMapController.builder.GetTileCenter(tileX, tileY) + this.worldMapController.builder.transform.position;
    // Lifts the march one unit above WorldMapController.ObjectHeight, so it draws above map
    // objects.
    position.y = WorldMapController.ObjectHeight + 1;
    return position;
  }

  /// <summary>
  /// Must be paired with OnDisable; otherwise the handler stays subscribed and runs on a controller
  /// that is no longer shown.
  /// </summary>
  public void OnEnable()
  {
    PlayerEvents.Get().MarchDelegate += OnMarchDelegate;
  }

  public void OnDisable()
  {
    PlayerEvents events = PlayerEvents.Get();
    if (events != null)
    {
      events.MarchDelegate -= OnMarchDelegate;
    }
    // Clearing grids makes IsVisible treat every march as visible until UpdateCamera supplies
    // grids again.
    grids = null;
  }

  private void OnMarchDelegate(object sender, EventArgs e)
  {
    // Direct cast; an EventArgs of another type throws here instead of reaching the null check
    // below.
    HandleMarchDelegate((MarchEventArgs)e);
  }

  private void HandleMarchDelegate(MarchEventArgs eventArgs)
  {
    if (eventArgs == null)
    {
      return;
    }

    Player player = eventArgs.Player;
    March march = eventArgs.March;
    // Instant marches never get map visuals, whatever the event type.
    if (march.IsInstant())
    {
      return;
    }

    switch (eventArgs.EventType)
    {
      case MarchEventArgs.MarchEventType.MarchStart:
      // Recall goes through SpawnMarch, so a returning march that is already complete is removed
      // rather than redrawn.
      case MarchEventArgs.MarchEventType.MarchRecall:
        SpawnMarch(player, march);
        break;
      case MarchEventArgs.MarchEventType.MarchResume:
        ResumeMarch(player, march);
        break;
      case MarchEventArgs.MarchEventType.MarchInteract:
        InteractMarch(player, march);
        break;
      case MarchEventArgs.MarchEventType.MarchReturning:
        ReturnMarch(player, march);
        break;
      case MarchEventArgs.MarchEventType.MarchComplete:
        DespawnMarch(player, march);
        break;
    }
  }

  private void ResumeMarch(Player player, March march)
  {
    // Do not resume marches if it was from another player. The march was already
    // in the marches list and should not call Spawn March. This will double up.
    Player currentPlayer = Player.GetCurrentPlayer();
    // Marches of other players go through SpawnMarch, which reuses an existing entry, so they are
    // not doubled.
    if (player.UniqueId != currentPlayer.UniqueId)
    {
      SpawnMarch(player, march);
      return;
    }

    // Ensure player data exist with march.
    // If not, missed a network data request catching up on a new march.
    // (Currently happens if current player has 0 queued marches, information isn't passed
    // through until handling resume and interact events)
    var playerMarch = currentPlayer.GetMarch(march.Id);
    if (playerMarch == null)
    {
      LogUtils.LogWarning("Player doesn't have this march#" + march.Id + " intent: "
          + march.Intent + " Stage: " + march.Stage);
      // Only moves LastMarchId forward, never back, so an older id arriving late cannot lower it.
      if (currentPlayer.LastMarchId < march.Id)
      {
        currentPlayer.LastMarchId = march.Id;
      }
      return;
    }

    WorldMapMarch worldMarch = GetMarch(player, march);
    if (worldMarch != null)
    {
      UpdateVisuals(worldMarch, forceUpdate: true);
    }
  }

  private void InteractMarch(Player player, March march)
  {
    // Only combat intents create a battle; other interactions change nothing here.
    if (MarchUtils.IsCombatIntent(march.Intent))
    {
      WorldMapMarch worldMarch = GetMarch(player, march);
      if (worldMarch != null)
      {
        worldMarch.CreateBattle(GetPosition(march.DestinationX, march.DestinationY));
      }
    }
  }

  private void ReturnMarch(Player player, March march)
  {
    WorldMapMarch worldMarch = GetMarch(player, march);
    if (worldMarch != null)
    {
      MarchMesh mesh = worldMarch.GetWorldObject();
      if (mesh != null)
      {
        // Swaps the mesh endpoints right away; UpdateVisuals can return early when the march is
        // not visible, and the swap must still happen.
        mesh.transform.position = GetPosition(march.DestinationX, march.DestinationY);
        mesh.destination.transform.position = GetPosition(march.StartX, march.StartY);
      }

      UpdateVisuals(worldMarch, forceUpdate: true);
    }
  }

  public void RemoveMarch(long playerUid, long marchId)
  {
    for (int i = 0; i < marches.Count; ++i)
    {
      WorldMapMarch worldMarch = marches[i];

      if (worldMarch.player.UniqueId == playerUid
        && worldMarch.March.Id == marchId)
      {
        // Combat marches removed while still in Marching get their battle created first, so the
        // fight still shows.
        if (worldMarch.March.Stage == MarchStage.Marching
            && MarchUtils.IsCombatIntent(worldMarch.March.Intent))
        {
          // If the battle started on the last frame, there was no chance to start it.
          worldMarch.CreateBattle(GetPosition(worldMarch.March.DestinationX, worldMarch.March.DestinationY));
        }
        worldMarch.Destroy();
        // Removes at most one entry, then stops, so the loop index never runs past the shortened
        // list.
        marches.RemoveAt(i);
        break;
      }
    }
  }

  private void DespawnMarch(Player player, March march)
  {
    WorldMapMarch worldMarch = GetMarch(player, march);
    if (worldMarch != null)
    {
      worldMarch.Destroy();
      marches.Remove(worldMarch);
    }
  }

  // GetCurrentMarchLocation returns the approximate 'position' of the march based on how far along it is in the current stage.
  // This is currently only taking into consideration the march stage. 
  public static Vector2 GetCurrentMarchLocation(MeltaTro.Data.March march)
  {
    if (march == null)
    {
      MeltaTro.Data.City city = MeltaTro.Data.Player.GetCurrentHome();
      return new Vector2(city.X, city.Y);
    }
    else
    {
      switch (march.Stage)
      {
        case MarchStage.Interacting:
          Vector2 interactPosition = new Vector2(march.DestinationX, march.DestinationY);
          return interactPosition;
        case MarchStage.Marching:
          Vector2 startPosition = new Vector2(march.StartX, march.StartY);
          Vector2 destinationPosition = new Vector2(march.DestinationX, march.DestinationY);

          Vector2 marchPosition = ApproxMarchLocation(march, MarchStage.Marching, startPosition, destinationPosition);
          return marchPosition;
        case MarchStage.Returning:
          //The returning mesh is going from the destination to the start so the position should be from destination to start.
          Vector2 startPositionReturning = new Vector2(march.StartX, march.StartY);
          Vector2 destinationPositionReturning = new Vector2(march.DestinationX, march.DestinationY);

          // Uses the Marching stage time for a returning march, with endpoints reversed. Example:
          // halfway through, from (10,0) back to (0,0), the result is (5,0).
          Vector2 marchPositionReturning = ApproxMarchLocation(march, MarchStage.Marching, destinationPositionReturning, startPositionReturning);
          return marchPositionReturning;
        default:
          // Stage Staging and any other cases
          Vector2 defaultPosition = new Vector2(march.StartX, march.StartY);
          return defaultPosition;
      }
    }
  }

  /// <summary>
  /// alpha = elapsed / stage time. For example, a stage time of 100 with 25 remaining gives 75/100
  /// = 0.75 of the way from a to b. A stage time of zero gives a non-finite alpha.
  /// </summary>
  private static Vector2 ApproxMarchLocation(March march, MarchStage stage, Vector2 a, Vector2 b)
  {
    long stageTime = march.GetStageTime(stage);
    long timeElapsed = stageTime - march.GetStageTimeRemaining();
    float alpha = (float)timeElapsed / stageTime; // 0-1
    return Vector2.Lerp(a, b, alpha);
  }

  public void UpdateMarches()
  {
    // The count is read once at the start, so marches added during this loop wait until the next
    // call.
    int count = marches.Count;

    for (int i = 0; i < count; ++i)
    {
      WorldMapMarch march = marches[i];
      if (IsVisible(march))
      {
        // A march with no mesh yet gets a full build; one that has a mesh gets a light update
        // only.
        if (!march.HasMesh())
        {
          UpdateVisuals(march, forceUpdate: true, skipVisibleCheck: true);
        }
        else
        {
          march.UpdateMesh(false);
        }
      }
    }
  }

  /// <summary>
  /// Stores the visible tiles that IsVisible checks, then refreshes every march against them.
  /// </summary>
  public void UpdateCamera(IList<RealmVectorStruct> grids)
  {
    this.grids = grids;

    UpdateMarches();
  }
}
