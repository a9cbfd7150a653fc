/*
 * Applies march notifications from the server to the current player's local game state: marches,
 * cities, heroes, rallies, rewards, counters and map territory. HandleNotification casts the
 * incoming event down to a MarchNotification and passes it to HandleMarch. It then queues
 * OnNotificationProcessed through MessageQueue. HandleMarch always runs the shared combat
 * bookkeeping in HandleCombat first, which acts only on combat notifications, and then dispatches
 * on the notification source to one handler per kind. Most handlers look up the local March by id
 * and end it with Interact then Return, with Complete, or with Destroy, and fire PlayerEvents so
 * listeners can refresh. The event is the only field; player state is fetched on each call.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Data;

/// <inheritdoc />
public class MarchNotificationProcessor : INotificationProcessor
{
  #region INotificationProcessor implementation
  /// <summary>
  /// Raised through MessageQueue once a notification has been applied. It is not raised when there
  /// is no current player, because HandleNotification returns before the invoke in that case.
  /// </summary>
  public event EventHandler OnNotificationProcessed;
  /// <summary>
  /// Both casts assume the event is a NetworkNotificationEvent whose BaseNotification is a
  /// MarchNotification. Any other type throws InvalidCastException before the processed event is
  /// queued.
  /// </summary>
  public void HandleNotification ( object sender, AbstractNotificationEvent abstractEvent )
  {
    // Without a current player nothing is applied and listeners are not told, so the notification
    // is dropped.
    Player player = Player.GetCurrentPlayer();
    if ( player == null )
    {
      return;
    }

    NetworkNotificationEvent notificationEvent = ( NetworkNotificationEvent ) abstractEvent;
    HandleMarch( ( MarchNotification ) notificationEvent.BaseNotification );
    // Queued only after HandleMarch has returned, so listeners observe the updated local state.
    // The original sender and event object are passed on unchanged.
    MessageQueue.Invoke( OnNotificationProcessed, sender, abstractEvent );
  }
  #endregion

  /// <summary>
  /// HandleCombat runs before the per-source handler, so power, unit losses and hero deaths are
  /// already applied when a handler destroys or returns the march. A source with no case in the
  /// switch gets only that combat step.
  /// </summary>
  private void HandleMarch( MarchNotification notification )
  {
    HandleCombat( notification );
    // Each cast assumes the server sends the subclass that matches the source; a mismatch throws
    // InvalidCastException and stops processing for this notification.
    switch ( notification.source )
    {
      case NotificationSource.InteractFailed:
        HandleInteractFailed( notification );
        break;
      case NotificationSource.Recall:
        HandleRecall( notification );
        break;
      case NotificationSource.InteractAttackMarch:
        HandleAttackMarch( notification );
        break;
      case NotificationSource.InteractAttackNpc:
        HandleAttackNPC( ( InteractAttackNpcMarchNotification ) notification );
        break;
      // InteractAttackCity, InteractRally and InteractRallyMarch all go through HandleAttackCity,
      // which branches on intent and outcome rather than on source.
      case NotificationSource.InteractAttackCity:
        HandleAttackCity( ( CombatMarchNotification ) notification );
        break;
      case NotificationSource.InteractGather:
        HandleInteractGatherResult( notification );
        break;
      case NotificationSource.InteractSecure:
        HandleInteractSecure( ( InteractSecureMarchNotification ) notification );
        break;
      case NotificationSource.InteractHunt:
        HandleInteractHunt( ( InteractHuntMarchNotification ) notification );
        break;
      case NotificationSource.InteractContest:
        HandleInteractContest( ( InteractContestMarchNotification )notification );
        break;
      case NotificationSource.InteractTransfer:
        HandleInteractTransfer( ( InteractTransferMarchNotification ) notification );
        break;
      case NotificationSource.InteractBuild:
        HandleInteractBuild( ( InteractBuildMarchNotification ) notification );
        break;
      case NotificationSource.Interacting:
        HandleInteracting( ( MarchInteractingNotification ) notification );
        break;
      case NotificationSource.InteractScout:
        HandleInteractScoutResult( ( InteractScoutMarchNotification ) notification );
        break;
      case NotificationSource.IncomingMarch:
        HandleIncomingMarch( ( IncomingMarchMarchNotification ) notification );
        break;
      case NotificationSource.InteractAssist:
        HandleInteractAssist( ( InteractAssistMarchNotification ) notification );
        break;
      case NotificationSource.InteractDelivery:
        HandleInteractDelivery( ( InteractDeliveryMarchNotification ) notification );
        break;
      case NotificationSource.StationReturning:
        HandleStationReturning( ( StationReturningMarchNotification ) notification );
        break;
      case NotificationSource.AssistDeparted:
        HandleAssistDeparted( notification );
        break;
      case NotificationSource.ReceivedDelivery:
        HandleReceivedDelivery( notification );
        break;
      case NotificationSource.ReceivedAssist:
        HandleReceivedAssist( notification );
        break;
      case NotificationSource.Attacked:
        HandleAttacked( ( AttackedNotification ) notification );
        break;
      case NotificationSource.HeroReleased:
        HandleHeroReleased( ( CapturedHeroMarchNotification ) notification );
        break;
      case NotificationSource.HeroReturned:
        HandleHeroReturned( ( CapturedHeroMarchNotification ) notification );
        break;
      case NotificationSource.Return:
        HandleReturn( notification );
        break;
      case NotificationSource.ReceivedJoinRally:
        HandleReceivedJoinRally( ( ReceivedJoinRallyNotification ) notification );
        break;
      case NotificationSource.JoinRallyReturning:
        HandleJoinRallyReturning( notification );
        break;
      case NotificationSource.InteractJoinRally:
        HandleInteractJoinRally( ( InteractJoinRallyNotification ) notification );
        break;
      case NotificationSource.RallyStart:
        HandleRallyStart( notification );
        break;
      case NotificationSource.InteractRally:
        HandleAttackCity( ( CombatMarchNotification ) notification );
        break;
      // NPC rallies reuse HandleAttackNPC. The InteractRallyNPCNotification cast is passed where
      // an InteractAttackNpcMarchNotification is expected, so that type must derive from it for
      // this to compile.
      case NotificationSource.InteractRallyNPC:
        HandleAttackNPC( ( InteractRallyNPCNotification ) notification );
        break;
      case NotificationSource.InteractRallyMarch:
        HandleAttackCity( ( CombatMarchNotification ) notification );
        break;
    }
  }

  /// <summary>
  /// Applies a monster hunt to the hunting march. It charges hero energy, grants XP and per-hit
  /// rewards, and on a kill adds challenge points, destroy rewards, counters and removes the
  /// monster from the map. The march then turns home.
  /// </summary>
  private void HandleInteractHunt(InteractHuntMarchNotification notification)
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch(notification.marchId);
    if (march == null)
    {
      LogUtils.LogError("Unable to find march for monster hunt");
      return;
    }

    // A hunt needs a hero for the energy and XP steps, so a march without one is logged and left
    // untouched.
    if (!march.HasHero())
    {
      LogUtils.LogError("Unable to find hero in march for monster hunt");
      return;
    }

    // The location mold supplies the energy cost, level and destroy reward used below. It is
    // looked up by the notification's location subtype.
    LocationMold locationMold = MoldManager.Get().GetMold<LocationMold>( notification.locationSubtype );
    Hero hero = march.Hero;

    //Update hero
    int energyCost = (int) Math.Ceiling( locationMold.monster_energy_cost * notification.chain * player.CalculateStat( "hunt_energy_modifier" ).CalculateValue() );
    // The cost is the mold's per-monster cost times the chain count times the player's hunt
    // modifier, rounded up. For example, cost 10, chain 3 and modifier 0.95 give 28.5, charged as
    // 29. The value is passed negated so the energy drops.
    player.Controller.AdjustHeroEnergy( hero, -energyCost );
    player.Controller.GrantHeroXp( hero, notification.xpEarned, false );

    //Reward
    if (notification.reward != null)
    {
      // Per-hit rewards scale with the chain. For example, rewardQuantity 2 with chain 3 grants 6.
      player.Controller.GrantReward( notification.reward, RewardSource.Location, notification.rewardQuantity * notification.chain );
    }

    //Check monster health
    if (notification.healthRemaining <= 0)
    {
      // Points grow with the cube of the monster level, and the Pow result is cast to long before
      // the multiply. For example, level 3 gives 15 + 27 * 5 = 150 and level 1 gives 20.
      long challengePoints = 15 + ((long) Math.Pow( locationMold.level, 3 ) * 5);
      player.AddChallengePoints( ChallengePoint.HuntLocation, challengePoints );

      //Hero reward
      if (notification.heroReward != null)
      {
        player.Controller.GrantReward( notification.heroReward, RewardSource.Location, notification.heroRewardQuantity );
      }

      //Monster reward
      if (locationMold.reward != null)
      {
        // The mold's destroy reward is granted once per kill under LocationDestroy, separate from
        // the per-hit reward above.
        player.Controller.GrantReward( ( Reward ) locationMold.reward, RewardSource.LocationDestroy, 1);
      }

      if ( player != null )
      {
        // The per-level key is built with no separator, so a level 4 kill adjusts
        // "hunt_locations_level4" as well as the overall total.
        player.AdjustCounter( "hunt_locations_level" + locationMold.level, 1 );
        player.AdjustCounter( "hunt_locations", 1 );
      }

      //Destroy monster
      DespawnLocation( notification.destinationX, notification.destinationY );
    }

    //Destroy march
    march.Interact();
    // Once past the march and hero checks, the march interacts and turns back whether or not the
    // monster died. Only a kill adds the points, destroy rewards, counters and map removal.
    march.Return();
  }

  /// <summary>
  /// Adds another player's contributed units to the rally waiting in the current player's home
  /// situation room. It then fires UnitsContributed with the briefing rally. No march is created or
  /// changed here.
  /// </summary>
  private void HandleReceivedJoinRally( ReceivedJoinRallyNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    if ( !player.HasAlliance() )
    {
      LogUtils.LogError( "Rally started but the player is not in an alliance" );
      return;
    }

    //Rallies HQ within own city only
    City city = player.GetHome();
    // Rallies are only tracked in the home city, so a player without a home ignores the
    // notification silently.
    if ( city == null )
    {
      return;
    }

    Structure situationRoom = city.GetStructureByBuildingType( StructureType.SituationRoom );
    // The units are only recorded while RallyUtils reports a rally in progress in that situation
    // room. Otherwise the notification is logged and dropped.
    if ( situationRoom == null || ! RallyUtils.IsRallyInProgress( situationRoom ) )
    {
      LogUtils.LogError( "Rally started but the situation room does not have a rally" );
      return;
    }

    //Update situation room
    long ownerUid = notification.ownerUid;

    //Ignore own unit groups
    if ( ownerUid == player.UniqueId )
    {
      // A notification whose owner is the current player is dropped without logging or firing an
      // event.
      return;
    }

    //Avoid duplicate unit groups
    if ( situationRoom.HasUnitGroupFor( ownerUid ) )
    {
      // One unit group per owner uid is kept, so a repeated notification for the same contributor
      // is logged and ignored instead of doubling their units.
      LogUtils.LogError( "Rally already has unit group for player with uid: " + ownerUid );
      return;
    }

    List<Unit> groupUnits = notification.units;
    // The new group carries the owner uid, origin city uid, name and icon, but no units. Those
    // arrive through AddUnitGroups under the same owner and origin uids.
    UnitGroup unitGroup = new UnitGroup();
    unitGroup.Owner = ownerUid;
    unitGroup.CityOriginUid = notification.originUid;
    unitGroup.SetOwnerName( notification.ownerName );
    unitGroup.SetOwnerIcon( notification.ownerIcon );

    situationRoom.UnitGroups.Add( unitGroup );
    //Add units directly to the unit group
    situationRoom.AddUnitGroups( ownerUid, notification.originUid, groupUnits );

    //Update rally cache
    AllianceRallyCache rallyCache = player.Controller.GetRallyCache();
    // The briefing rally is found by the current player's own uid, because the situation room
    // updated here belongs to the current player.
    Rally briefingRally = rallyCache.GetBriefingRally( player.UniqueId );

    //Inform listeners
    RallyEventArgs args = new RallyEventArgs( RallyEventType.UnitsContributed, briefingRally );
    PlayerEvents.FireRallyEvent( args );

    //No new marches
  }

  /// <summary>
  /// Rebuilds a returning march for troops coming back from a rally. The original march was emptied
  /// and completed in HandleInteractJoinRally, so the returning march is created fresh from the
  /// notification.
  /// </summary>
  private void HandleJoinRallyReturning( MarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    // The start coordinates must match one of the player's cities. Otherwise no returning march is
    // created and the units are not shown.
    City city = player.GetCity( notification.startX, notification.startY );
    if ( city == null )
    {
      LogUtils.LogError( "Unable to get city for returning join rally march." );
      return;
    }

    //Create march
    March returningMarch = March.Create( city, player, notification.destinationX, notification.destinationY, MarchIntent.JoinRally );
    // Units come straight from the notification. The march is marked Returning before AddMarch, so
    // it is registered already heading home.
    returningMarch.AddUnits( notification.units );
    returningMarch.SetStage( MarchStage.Returning );
    returningMarch.DestinationName = player.Name;

    //Add march
    player.AddMarch( returningMarch );
  }

  /// <summary>
  /// Hands a joining march's units over to the target owner's briefing rally, mirroring the
  /// server's bookkeeping. It records them as pending rallied units and fires UnitsContributed. The
  /// march is then emptied and completed.
  /// </summary>
  private void HandleInteractJoinRally( InteractJoinRallyNotification notification  )
  {
    Player player = Player.GetCurrentPlayer();
    if ( player != null )
    {
      March march = player.GetMarch( notification.marchId );
      if ( march != null )
      {
        //Add to situation room just like the playerNotification would have
        if ( player.NetworkAlliance != null )
        {
          AllianceRallyCache rallyCache = player.Controller.GetRallyCache();
          Rally briefingRally = rallyCache.GetBriefingRally( notification.targetOwnerUid );
          if ( briefingRally != null )
          {
            //Find all required units
            //NOTE: This assumes one unit group per player, so all units can be
            //      sent without selection
            Structure situationRoom = briefingRally.GetSituationRoom();
            City playerCity = player.GetCity( notification.startX, notification.startY );
            // When the start city cannot be found, the units are filed under city uid -1.
            long cityUid = playerCity != null ? playerCity.UniqueIdObject.GetUniqueId() : -1L;

            //Add the units the same way that the server did, which will avoid differences
            List<Unit> units = march.units;
            // Units are added one at a time under the player's uid, so they merge into a single
            // group per player. GetUnitGroup relies on that grouping below.
            for ( int i = 0; i < units.Count; i ++ )
            {
              situationRoom.AddUnitGroup( player.UniqueId, cityUid, units[ i ] );
            }

            // The pending entry is keyed by target owner and rally coordinates. It holds the
            // player's whole group as it stands after the additions above.
            UnitGroup playerGroup = situationRoom.GetUnitGroup( player.UniqueId );
            //Add rallied troops to the pending units in the player data, they will be cleared when we get the
            //rally data from the server
            player.AddRalliedUnits( notification.targetOwnerUid, notification.destinationX, notification.destinationY, playerGroup );
            
            //Inform listeners
            RallyEventArgs args = new RallyEventArgs( RallyEventType.UnitsContributed, briefingRally );
            PlayerEvents.FireRallyEvent( args );
          }
        }

        //Remove units that were in the march
        march.units.Clear();
        // Units and hero are cleared even when no alliance or briefing rally was found, so the
        // completed march carries nothing. The transfer, build and assist handlers use the same
        // clear-then-Complete order.
        march.Hero = null;
        
        //Complete the march
        march.Complete( true );
      }
    }
  }

  /// <summary>
  /// Launches the current player's rally. It turns every unit group waiting in the home situation
  /// room into one Rally march aimed at the notification's destination, then resets the room's
  /// rally settings.
  /// </summary>
  private void HandleRallyStart( MarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    if ( player == null )
    {
      return;
    }

    if ( !player.HasAlliance() )
    {
      LogUtils.LogError( "Rally started but the player is not in an alliance" );
      return;
    }

    //Rallies HQ within own city only
    City city = player.GetHome();
    // Only the home city's situation room is consulted. A player without a home returns without
    // logging.
    if ( city == null )
    {
      return;
    }

    Structure situationRoom = city.GetStructureByBuildingType( StructureType.SituationRoom );
    if ( situationRoom == null )
    {
      LogUtils.LogError( "Rally started but the player does not have a situation room" );
      return;
    }

    // A rally with no contributing groups produces no march; the room's settings are left as they
    // were.
    if ( situationRoom.UnitGroups.Count == 0 )
    {
      LogUtils.LogError( "Rally started but the situation room does not have any unit groups" );
      return;
    }

    // The march starts from the home city, is tagged with the player's alliance uid, and takes the
    // room's groups as its troops.
    March rallyMarch = March.Create( city, player, notification.destinationX, notification.destinationY, MarchIntent.Rally );
    rallyMarch.AllianceUid = player.allianceUID.GetUniqueId();
    //Add unit groups directly to the march
    rallyMarch.AddUnitGroups( situationRoom.UnitGroups );
    // A target type of exactly "location" stores the target name as the destination subtype. Any
    // other type stores it as the display name.
    if ( situationRoom.RallyTargetType.Equals( "location" ) )
    {
      rallyMarch.DestinationSubtype = situationRoom.RallyTargetName;
    }
    else
    {
      rallyMarch.DestinationName = situationRoom.RallyTargetName;
    }

    player.AddMarch( rallyMarch );

    //Reset situation room
    situationRoom.RallyStartTime = 0L;
    // The reset follows AddMarch, so the groups are read into the march before ClearUnitGroups
    // empties the room. Zeroed start time, target, capacity and duration leave the room with no
    // active rally.
    situationRoom.RallyTargetX = 0;
    situationRoom.RallyTargetY = 0;
    situationRoom.RallyCapacity = 0;
    situationRoom.RallyDuration = 0;
    situationRoom.ClearUnitGroups();
  }

  /// <summary>
  /// Finishes a resource delivery for the sending player. The delivered currencies are removed from
  /// the march before it interacts and turns back, so the returning march carries none.
  /// </summary>
  private void HandleInteractDelivery( InteractDeliveryMarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch( notification.marchId );
    if ( march !=  null )
    {
      march.currencies.Clear();
      march.Interact();
      march.Return();
    }
  }

  /// <summary>
  /// Compares the unit and currency quantities the server reports with the local march and logs
  /// every mismatch. Nothing in the march is changed.
  /// </summary>
  private void ValidateMarchContentsFromNotification( March march, MarchNotification notification )
  {
    // Rally marches keep units per player group, so only the current player's own group is
    // checked. A missing group makes every reported unit log with a local count of 0.
    if ( march.Intent == MarchIntent.Rally )
    {
      Player player = Player.GetCurrentPlayer();
      UnitGroup localGroup = march.GetUnitGroup( player.UniqueId );

      if ( notification.units != null )
      {
        for ( int i = 0; i < notification.units.Count; i ++ )
        {
          Unit unit = notification.units[ i ];

          // Only subtypes present in the notification are checked, so a unit that exists locally
          // but is absent from the notification is not reported. For example, 50 reported against
          // 40 local logs "march: 40 notification: 50".
          Unit localUnit = localGroup != null ? localGroup.units.Get( unit.Subtype ) : null;
          if ( localUnit == null )
          {
            LogUtils.LogError( "Unit Group quantity " + unit.Subtype + " is not the same, march: 0 notification: " + unit.Quantity );
          }
          else if ( unit.Quantity != localUnit.Quantity )
          {
            LogUtils.LogError( "Unit Group quantity " + unit.Subtype + " is not the same, march: " + localUnit.Quantity + " notification: " + unit.Quantity );
          }
        }
      }
    }
    else if ( notification.units != null )
    {
      for ( int i = 0; i < notification.units.Count; i ++ )
      {
        Unit unit = notification.units[ i ];
        // Non-rally marches compare against the flat unit list using the same 0-when-missing rule.
        Unit localUnit = march.units.Get( unit.Subtype );
        if ( localUnit == null )
        {
          LogUtils.LogError( "Unit quantity " + unit.Subtype + " is not the same, march: 0 notification: " + unit.Quantity );
        }
        else if ( unit.Quantity != localUnit.Quantity )
        {
          LogUtils.LogError( "Unit quantity " + unit.Subtype + " is not the same, march: " + localUnit.Quantity + " notification: " + unit.Quantity );
        }
      }
    }

    // Currencies are checked for every intent, rally included, against the march's own currency
    // set.
    if ( notification.currencies != null )
    {
      for ( int i = 0; i < notification.currencies.Count; i++ )
      {
        Currency currency = notification.currencies[ i ];
        Currency localCurrency = march.currencies.Get( currency.Subtype );
        if ( localCurrency == null )
        {
          LogUtils.LogError( "Currency quantity " + currency.Subtype + " is not the same, march: 0 notification: " + currency.Quantity );
        }
        else if ( currency.Quantity != localCurrency.Quantity )
        {
          LogUtils.LogError( "Currency quantity " + currency.Subtype + " is not the same, march: " + localCurrency.Quantity + " notification: " + currency.Quantity );
        }
      }
    }
  }

  /// <summary>
  /// Ends a march that reached home. The march is completed even when its local stage is not
  /// Returning; that case only logs a warning first.
  /// </summary>
  private void HandleReturn( MarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch( notification.marchId );
    if ( march != null )
    {
      if ( march.Stage != MarchStage.Returning )
      {
        LogUtils.LogWarning( "March returned, but not in stage Returning. Intent: " + march.Intent + " Stage: " + march.Stage );
      }

      march.Complete( true );
    }
    else
    {
      LogUtils.LogWarning( "Unable to return march with id: " + notification.marchId + " Intent: " + notification.intent );
    }
  }

  /// <summary>
  /// Applies a server-side recall. A march already heading home is not recalled again, and that
  /// case logs the same warning as a missing march.
  /// </summary>
  private void HandleRecall( MarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch( notification.marchId );
    if ( march != null && march.Stage != MarchStage.Returning )
    {
      march.RecallByPlayer( true );
    }
    else
    {
      LogUtils.LogWarning( "Recall notification but no recall " );
    }
  }

  /// <summary>
  /// Released and returned heroes are handled identically by creating a return march for the hero.
  /// </summary>
  private void HandleHeroReleased( CapturedHeroMarchNotification notification )
  {
    CreateHeroReturnMarch( notification );
  }

  private void HandleHeroReturned( CapturedHeroMarchNotification notification )
  {
    CreateHeroReturnMarch( notification );
  }

  /// <summary>
  /// Takes the hero from the first captured-heroes entry and removes that entry. It then sends the
  /// hero home on a Prisoner march that is already Returning, and fires Released.
  /// </summary>
  private void CreateHeroReturnMarch( MarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    List<CapturedHeroes> capturedHeroesList = player.NetworkCapturedHeroes;
    if ( capturedHeroesList == null || capturedHeroesList.Count == 0 )
    {
      LogUtils.LogError( "Hero released, but unable to find hero in captured heroes list." );
      return;
    }

    //Find our hero
    CapturedHeroes capturedHeroes = capturedHeroesList[ 0 ];
    // An empty list, a null first entry and an entry without a hero all log the same error and
    // leave the list unchanged.
    if ( capturedHeroes == null )
    {
      LogUtils.LogError( "Hero released, but unable to find hero in captured heroes list." );
      return;
    }

    Hero hero = capturedHeroes.GetHero();
    if ( hero == null )
    {
      LogUtils.LogError( "Hero released, but unable to find hero in captured heroes list." );
      return;
    }

    //Remove and create march
    capturedHeroesList.RemoveAt( 0 );
    // An emptied list is replaced by null on the player. The first check accepts either null or
    // empty, so both mean "no captured heroes".
    if ( capturedHeroesList.Count == 0 )
    {
      player.SetCapturedHeroes( null );
    }

    // This March.Create overload takes raw start and destination coordinates rather than a city.
    March march = March.Create( player, notification.startX, notification.startY, notification.destinationX, notification.destinationY, MarchIntent.Prisoner );
    march.Hero = hero;
    march.SetStage( MarchStage.Returning );
    player.AddMarch( march );

    //Fire event
    HeroEventArgs heroEventArgs = new HeroEventArgs( hero, HeroEventArgs.HeroEventType.Released );
    PlayerEvents.FireHeroEvent( heroEventArgs );
  }

  /// <summary>
  /// Records the player's units as stationed at the assisted target, then empties the assisting
  /// march and completes it.
  /// </summary>
  private void HandleInteractAssist( InteractAssistMarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    // The stationed record is added before the march lookup, so it exists even when the local
    // march is missing.
    player.AddStationedUnits( StationedUnits.Create( notification.destinationX, notification.destinationY, notification.targetOwnerUid, notification.targetOwnerName, notification.targetOwnerIcon, notification.units ) );

    March march = player.GetMarch( notification.marchId );
    if ( march != null )
    {
      // The units now live in the stationed record, so clearing them leaves the completed march
      // empty and avoids counting them twice.
      march.units.Clear();
      march.Interact();
      march.Complete( true );
    }
  }

  /// <summary>
  /// Brings stationed assist troops home. It removes the stationed record for that owner and tile,
  /// then creates a new returning Assist march from the notification's units.
  /// </summary>
  private void HandleStationReturning( StationReturningMarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    player.RemoveStationedUnits( notification.targetOwnerUid, notification.destinationX, notification.destinationY );
    March march = March.Create( player, notification.startX, notification.startY, notification.destinationX, notification.destinationY, MarchIntent.Assist );
    // The march takes the notification's list object itself, because List assignment copies the
    // reference rather than the units.
    march.units = notification.units;
    march.SetStage( MarchStage.Returning );
    player.AddMarch( march );
  }

  /// <summary>
  /// Applies an attack on one of the current player's cities. This covers home destruction with
  /// teleport, city health or outpost demolition, loss of the defending march, raided resources and
  /// a captured hero. Nothing happens unless the player is the notification's target.
  /// </summary>
  private void HandleAttacked( AttackedNotification notification )
  {
    //Find player
    Player player = Player.GetCurrentPlayer();

    // Notifications naming another target are ignored, so only the defender's own state is changed
    // here.
    if ( notification.targetOwnerUid == player.UniqueId )
    {
      // each modulo will be null if nothing changed
      if ( notification.cityTeleportX != null && notification.cityTeleportY != null && notification.citySubtype.Equals( City.HomeSubtype ) )
      {
        // Both teleport coordinates plus the home subtype mark the home city as destroyed. The
        // health branch below is then skipped for this notification.
        City playerHome = player.GetHome();
        if ( playerHome != null )
        {
          int currentX = playerHome.GetX();
          int currentY = playerHome.GetY();
          int newX = notification.cityTeleportX.Value;
          int newY = notification.cityTeleportY.Value;

          // The home is shielded for a random duration and healed to full before it moves, so it
          // reappears protected and intact.
          playerHome.ApplyShield( City.GetRandomTeleportShieldDuration() );
          playerHome.Health = playerHome.MaxHealth;
          // The city only teleports if it still sits on the attacked tile. A home that has already
          // moved keeps its new position.
          if ( currentX == notification.destinationX && currentY == notification.destinationY )
          {
            player.Controller.TeleportCity( playerHome, newX, newY );
          }

          //Recall outgoing marches
          Player currentPlayer = Player.GetCurrentPlayer();
          if ( currentPlayer != null && currentPlayer.Controller != null )
          {
            // Marches heading to or from the attacked tile are recalled, because the city is no
            // longer there.
            currentPlayer.Controller.RecallIncomingOutgoingMarches( notification.destinationX, notification.destinationY );
          }

          //Inform listeners
          CityEventArgs args = new CityEventArgs( playerHome, currentX, currentY, CityEventType.DestroyedHome );
          // The DestroyedHome event carries the coordinates the home had before teleporting, so
          // listeners can clear the old tile.
          PlayerEvents.FireCityEvent( args );
        }
        else
        {
          LogUtils.LogWarning( "Unable to find home city to destroy" );
        }
      }
      else if ( notification.cityLifeRemaining != null )
      {
        // Zero remaining life demolishes the city only when it is an outpost; other cities are
        // left untouched.
        if ( notification.cityLifeRemaining.Value == 0 )
        {
          //Destroy the city
          City city = player.GetCity( notification.destinationX, notification.destinationY );
          if ( city != null && city.IsOutpost() )
          {
            player.Controller.DemolishCity( city, true );
          }
        }
        else
        {
          // The home subtype resolves through GetHome, and anything else, including a null
          // subtype, resolves by coordinates. A city that cannot be found is skipped.
          City city = notification.citySubtype != null && notification.citySubtype.Equals( City.HomeSubtype ) ? player.GetHome() : player.GetCity( notification.destinationX, notification.destinationY );
          if ( city != null ) {
            //Update battle health
            city.Health = ( int ) notification.cityLifeRemaining.Value;
          }
        }
      }

      //Check if the notification was for the target march
      if ( notification.targetMarchId != null && ( notification.outcome == CombatOutcome.VictoryAnnihilation || notification.outcome == CombatOutcome.None ) )
      {
        // Outcomes are stated from the attacker's side; HandleCombatResultEvent flips them for
        // Attacked. So VictoryAnnihilation or None here means the defending march was wiped out.
        March march = player.GetMarch( notification.targetMarchId.Value );
        //If the attacked player destroyed their enemy, then there might not be a march for them to destroy
        if ( march != null )
        {
          march.Destroy();
        }
      }

      //Process city stealing whether it was victory or defeat
      if ( notification.intent == MarchIntent.AttackPlayerRaid )
      {
        // A raid removes resources from both the city's structures and the player's currency set.
        // Because this runs before any outcome check, it happens on both a victory and a defeat.
        City city = player.GetCity( notification.destinationX, notification.destinationY );
        if ( city != null )
        {
          //Update structure currencies
          if ( notification.structureCurrencies != null )
          {
            for ( int i = 0; i < notification.structureCurrencies.Count; i ++ )
            {
              Currency currency = notification.structureCurrencies[ i ];
              city.StealResources( currency );
            }
          }

          //Update player currencies
          if ( notification.playerCurrencies != null )
          {
            for ( int i = 0; i < notification.playerCurrencies.Count; i ++ )
            {
              Currency currency = notification.playerCurrencies[ i ];
              // Player currencies are subtracted one entry at a time, in the order the
              // notification lists them.
              player.CurrencySet.Subtract( currency );
            }
          }
        }
        else
        {
          LogUtils.LogError( "Unable to find raid city at: " + notification.destinationX + ", " + notification.destinationY );
        }
      }

      //Process hero temporary ownership
      if ( notification.intent == MarchIntent.AttackPlayerCapture && notification.capturedHero != null )
      {
        // The player's own hero object is reused when present. Otherwise a hero is rebuilt from
        // the captured data and given the player's name, uid and the reported icon.
        Hero hero = player.GetHero();
        if ( hero == null )
        {
          hero = notification.capturedHero.CreateHero( true );
          hero.NetworkOwnerName = player.Name;
          hero.NetworkOwnerIcon = notification.capturedHero.icon;
          hero.OwnerUniqueId = player.UniqueId;
        }
        // The hero returns a fixed capture time after the current server time in seconds. For
        // example, server time 1000 with a capture time of 3600 gives 4600.
        hero.ReturnTime = TimerManager.GetServerTimeSeconds() + Hero.HeroCaptureTime;

        City city = player.GetCity( notification.destinationX, notification.destinationY );
        if ( city != null )
        {
          Structure heroStructure = city.GetPrimaryHeroStructure();
          // The hero is removed from the primary hero structure by uid before the Captured event
          // fires. Listeners then see the structure without it.
          heroStructure.RemoveHeroByUid( notification.capturedHero.uid );
          HeroEventArgs heroArgs = new HeroEventArgs( hero, heroStructure, HeroEventArgs.HeroEventType.Captured );
          PlayerEvents.FireHeroEvent( heroArgs );
        }
        else
        {
          LogUtils.LogError( "Unable to find player city at: " + notification.destinationX + ", " + notification.destinationY );
        }

        //Save temporary hero data
        CapturedHeroes capturedHeroes = CapturedHeroes.Create( notification.capturedHeroCityX.Value, notification.capturedHeroCityY.Value, notification.ownerUid, notification.ownerName );
        // capturedHeroCityX and capturedHeroCityY must be set whenever capturedHero is, because
        // calling Value on an empty nullable throws InvalidOperationException.
        capturedHeroes.heroes.Add( hero );
        List<CapturedHeroes> capturedHeroesList = player.NetworkCapturedHeroes;
        if ( capturedHeroesList == null )
        {
          // The list is created lazily and stored on the player before the append. Later readers
          // of NetworkCapturedHeroes then see the same list object.
          capturedHeroesList = new List<CapturedHeroes>( 1 );
          player.SetCapturedHeroes( capturedHeroesList );
        }
        capturedHeroesList.Add( capturedHeroes );
      }
    }
  }

  /// <summary>
  /// This notification is sent alongside a Combat Result notification to any player whose march encounters
  /// another player's march in the specified tile
  /// </summary>
  private void HandleIncomingMarch( IncomingMarchMarchNotification notification )
  {
    // Nothing is recalled here. Matching marches only get FreeRecall set, and other code decides
    // what to do with that flag.
    Player player = Player.GetCurrentPlayer();
    List<March> marches = player.GetMarches();
    for ( int i = 0; i < marches.Count; i ++ )
    {
      March playerMarch = marches[ i ];
      // A march matches when it is still Marching toward exactly the notification's destination
      // tile. Marches already interacting or returning are left alone.
      if ( playerMarch.DestinationX == notification.destinationX && playerMarch.DestinationY == notification.destinationY && playerMarch.Stage == MarchStage.Marching )
      {
        // Only AttackMarch, Gather and Contest intents flag the march; incoming marches with any
        // other intent change nothing.
        if ( notification.intent == MarchIntent.AttackMarch || notification.intent == MarchIntent.Gather || notification.intent == MarchIntent.Contest )
        {
          // if the march is going somewhere and something has already arrived there, recall the march
          playerMarch.FreeRecall = true;
        }
      }
    }
  }

  /// <summary>
  /// Removes departing assist units from the city at the destination.
  /// </summary>
  private void HandleAssistDeparted( MarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    City city = player.GetCity( notification.destinationX, notification.destinationY );
    if ( city != null )
    {
      List<Structure> structures = city.GetStructures();
      for ( int i = 0; i < structures.Count; i ++ )
      {
        Structure structure = structures[ i ];
        if ( structure.IsUnitStation() )
        {
          //Remove units
          structure.RemoveUnits( notification.units );
          // Units are removed from the first unit-station structure found, and the loop stops
          // there even if the city has several.
          break;
        }
      }
    }
    else
    {
      LogUtils.LogWarning( "Received an assist depart at a location that does not have a city: " + notification.destinationX + ", " + notification.destinationY );
    }
  }

  /// <summary>
  /// Credits delivered currencies to the recipient as soon as the notification arrives. A delivery
  /// without currencies is logged and adds nothing.
  /// </summary>
  private void HandleReceivedDelivery( MarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    if ( notification.currencies == null )
    {
      LogUtils.LogError( "Received a delivery but no currencies were present" );
    } 
    else 
    {
      //Instantly update inventory, don't wait for arrival
      for ( int i = 0; i < notification.currencies.Count; i ++ )
      {
        Currency currency = notification.currencies[i];
        // Each entry is added separately, so a subtype listed twice is credited twice.
        player.CurrencySet.Add( currency );
      }
    }
  }

  /// <summary>
  /// Stations incoming assist units in the recipient's city under the sender's name and icon. If no
  /// city is found at the tile, it only logs a warning.
  /// </summary>
  private void HandleReceivedAssist( MarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    City city = player.GetCity( notification.destinationX, notification.destinationY );
    if ( city != null )
    {
      city.StationAssistUnits( notification.units, notification.ownerName, notification.ownerIcon );
    }
    else
    {
      LogUtils.LogWarning( "Received an assist at a location that does not have a city: " + notification.destinationX + ", " + notification.destinationY );
    }
  }

  /// <summary>
  /// Finishes a scouting march by interacting and turning it back. A missing march is ignored
  /// without logging.
  /// </summary>
  private void HandleInteractScoutResult( InteractScoutMarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch( notification.marchId );
    if ( march != null )
    {
      //Destroy march
      march.Interact();
      march.Return();
    }
  }

  /// <summary>
  /// Passes the server's start and completion times to the march so its interaction stage can be
  /// timed.
  /// </summary>
  private void HandleInteracting( MarchInteractingNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch( notification.marchId );
    if ( march != null )
    {
      march.SetInteracting( notification.stageStartTime, notification.stageCompleteTime );
    }
  }

  /// <summary>
  /// Turns a march that reached its build site into a new outpost city. It consumes one mobile
  /// outpost vehicle item, creates the city and its core structure with server uids, and moves the
  /// units and hero in. It then colours territory, completes the march and clears any location on
  /// the tile.
  /// </summary>
  private void HandleInteractBuild( InteractBuildMarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch( notification.marchId );
    if ( march == null )
    {
      LogUtils.LogError( "March not found!" );
      return;
    }

    //Build city
    player.Inventory.TakeItem( March.MobileOutpostVehicleItem, 1, 0 );
    City city = City.Create( City.OutpostSubtype );
    // The city and structure use the uids from the notification, so later server messages refer to
    // the same objects.
    city.UniqueIdObject.SetUniqueId( notification.cityUid );
    city.X = notification.destinationX;
    city.Y = notification.destinationY;
    // The tag comes from the player's next free city tag and must be set before AddCity.
    city.Tag = player.GetNextCityTag();
    player.AddCity( city );

    //Build structure
    StructureMold structureMold = MoldManager.Get().GetMold<StructureMold>( notification.structureSubtype );
    // The mold object itself is cast to Structure and added to the city; no separate instance is
    // created from it.
    Structure structure = ( Structure ) structureMold;
    structure.GetUidObject().SetUniqueId( notification.structureUid );
    city.AddStructure( structure );
    // The counter key is "built_" followed by the structure subtype.
    player.AdjustCounter( "built_" + notification.structureSubtype, 1 );
    // EndUpgrade is called on the new structure so it does not start out in an upgrade state.
    UpgradeUtils.EndUpgrade( structure );

    //Add units in march to city
    city.AddUnits( march.units );

    //Add hero in march to the city
    if ( march.HasHero() )
    {
      // The march's hero is stationed in the new core structure before the march drops its hero
      // reference below.
      structure.AddHero( march.Hero );

      //Inform listeners
      HeroEventArgs heroEventArgs = new HeroEventArgs( march.Hero, HeroEventArgs.HeroEventType.Stationed );
      PlayerEvents.FireHeroEvent( heroEventArgs );
    }

    //Update territory
    RealmController realmController = RealmController.Get();
    RealmCache realmCache = realmController.GetRealmCache( player.realmUID.GetUniqueId() );

    //Color the territory the appropriate color for the type of outpost built
    if ( structure.StructureType == StructureType.HarvestOutpost )
    {
      // A harvest outpost claims only its own tile, while other outposts claim the surrounding
      // tiles as well. Territory goes to the alliance only when the player has one and may
      // capture; otherwise -1 is passed.
      realmCache.UpdateTerritory( city.X, city.Y, player.HasAlliance() && player.CanCaptureTerritory() ? player.allianceUID.GetUniqueId() : -1 );
    }
    else
    {
      realmCache.UpdateSurroundingTerritory( city.X, city.Y, player.HasAlliance() && player.CanCaptureTerritory() ? player.allianceUID.GetUniqueId() : -1, true );
    }

    //Inform listeners
    CityEventArgs args = new CityEventArgs( city, CityEventType.OutpostCreated );
    PlayerEvents.FireCityEvent( args );

    //Destroy march
    march.units.Clear();
    march.Hero = null;
    // Units and hero now belong to the city, so the march is emptied before Complete.
    march.Complete( true );

    //Despawn location if it exists
    //NOTE: despawning location is also handle when location cache is updated after arrival, this could be removed
    //      if we move then update to happen instantly
    RealmGridData gridData = realmCache.GetGridDataFromTile( city.X, city.Y );
    // The location is looked up on the new city's tile. Nothing happens when that tile has no grid
    // data or no location.
    if ( gridData != null )
    {
      Location location = gridData.GetLocationAt( city.X, city.Y );
      if ( location != null )
      {
        DespawnLocation( location );
      }
    }
  }

  /// <summary>
  /// Hands a transfer march's units and hero to the destination city, then empties and completes
  /// the march.
  /// </summary>
  private void HandleInteractTransfer( InteractTransferMarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch( notification.marchId );
    if ( march == null )
    {
      LogUtils.LogError( "March not found!" );
      return;
    }

    //Add units/hero in march to the city
    City city = player.GetCity( notification.destinationX, notification.destinationY );
    // If the destination city is gone, the troops go to the home city instead.
    if ( city == null )
    {
      LogUtils.LogWarning( "Destination city move, returning transfer to home city." );
      city = player.GetHome();
    }
    // With no city at the destination and no home either, city is null here and this call throws
    // NullReferenceException.
    city.AddUnits( march.units );

    //Add hero in march to the city
    if ( march.HasHero() )
    {
      Structure heroStructure = city.GetPrimaryHeroStructure();
      // A city without a primary hero structure does not receive the hero. The Stationed event
      // still fires and the march's hero reference is dropped below.
      if ( heroStructure != null )
      {
        heroStructure.AddHero( march.Hero );
      }

      //Inform listeners
      HeroEventArgs heroEventArgs = new HeroEventArgs( march.Hero, HeroEventArgs.HeroEventType.Stationed );
      PlayerEvents.FireHeroEvent( heroEventArgs );
    }

    //Destroy march
    march.units.Clear();
    march.Hero = null;
    march.Complete( true );
  }

  /// <summary>
  /// Finishes a secure march by interacting and turning it back. A missing march is ignored without
  /// logging.
  /// </summary>
  private void HandleInteractSecure( InteractSecureMarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch( notification.marchId );
    if ( march != null )
    {
      //Destroy march
      march.Interact();
      march.Return();
    }
  }

  /// <summary>
  /// Turns the contesting march back, then, once the contest is finished, updates the contested
  /// tile locally.
  /// </summary>
  private void HandleInteractContest( InteractContestMarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch( notification.marchId );
    //Destroy march
    if( march != null )
    {
      // The march returns before the completion check, so it goes home even while the contest is
      // still running.
      march.Return();
    }

    //Don't process contest results unless the contest is complete
    if ( notification.remaining > 500L )
    {
      // Anything above 500 remaining counts as unfinished. For example, 501 stops here and 500
      // carries on to update the tile.
      return;
    }

    RealmController realmController = RealmController.Get();
    if ( realmController == null )
    {
      return;
    }


    //Immediately update the local version of the tile
    RealmCache realmCache = realmController.GetRealmCache( player.realmUID.GetUniqueId() );
    TerritoryTile territoryTile = realmCache.GetTerritoryFromTile( notification.destinationX, notification.destinationY );
    if ( territoryTile == null )
    {
      return;
    }

    //Only make mutable copies of immutable tiles
    TerritoryTileInstance tilePointer = territoryTile.IsImmutable() ? territoryTile.ToInstance() : ( TerritoryTileInstance ) territoryTile;
    if ( player.HasAlliance() )
    {
      tilePointer.SetAllianceUid( player.allianceUID.GetUniqueId() );
      tilePointer.SetSupply( true );
      // With an alliance, the tile goes to it with supply on, and the contested counter rises by
      // 1000 per tile.
      player.AdjustCounter( "alliance_territory_contested", 1000 );
    }
    else
    {
      // Without an alliance, the tile's alliance uid is set to 0, and supply is still switched on.
      tilePointer.SetAllianceUid( 0 );
      tilePointer.SetSupply( true );
    }

    // Writing the tile back is what makes an immutable-tile copy take effect; for an in-place
    // edit, it refreshes the cache entry.
    realmCache.UpdateTerritoryTile( notification.destinationX, notification.destinationY, tilePointer );
  }

  /// <summary>
  /// Applies a gather result. It grants random and hero rewards one at a time, turns gathered
  /// currencies into challenge points and counters, and loads the currencies onto the march before
  /// it turns back.
  /// </summary>
  private void HandleInteractGatherResult( MarchNotification notification )
  {
    InteractGatherMarchNotification gatherNotification = ( InteractGatherMarchNotification ) notification;
    Player player = Player.GetCurrentPlayer();

    /********** Adjust Data Based on Notification **********/
    //Update reward
    if ( gatherNotification.randomRewardSubtype != null )
    {
      // Each iteration grants one reward and fires one GatherReward event. For example,
      // randomRewardQuantity 3 gives three grants and three events, and 0 gives none.
      for ( int i = 0; i < gatherNotification.randomRewardQuantity; i++ )
      {
        RandomRewardMold rewardMold = MoldManager.Get().GetMold<RandomRewardMold>( gatherNotification.randomRewardSubtype );
        Reward reward = ( Reward ) rewardMold.reward;
        player.Controller.GrantReward( reward, RewardSource.Location, 1 );
        //Inform listeners
        MarchRewardEventArgs args = new MarchRewardEventArgs( MarchRewardEventType.GatherReward, reward, false );
        PlayerEvents.FireMarchRewardEvent( args );
      }
    }

    if ( gatherNotification.heroRewardSubtype != null )
    {
      for ( int i = 0; i < gatherNotification.heroRewardQuantity; i++ )
      {
        RandomRewardMold rewardMold = MoldManager.Get().GetMold<RandomRewardMold>( gatherNotification.heroRewardSubtype );
        Reward reward = ( Reward ) rewardMold.reward;
        player.Controller.GrantReward( reward, RewardSource.Location, 1 );
        //Inform listeners
        MarchRewardEventArgs args = new MarchRewardEventArgs( MarchRewardEventType.GatherReward, reward, true );
        // Hero rewards follow the same one-at-a-time loop; only the event's flag differs, true
        // here and false for random rewards.
        PlayerEvents.FireMarchRewardEvent( args );
      }
    }

    //Update resources
    List<Currency> currencies = gatherNotification.currencies;
    // The currency list must be non-null, because Count is read without a check.
    for ( int i = 0; i < currencies.Count; i++ )
    {
      Currency currency = currencies[ i ];
      // A negative value means the currency has no challenge-point category. Such a currency earns
      // no points but still raises the gathered counters.
      int type = EnumUtils.GetChallengePointFromCurrency( currency.Subtype );
      if ( type >= 0 )
      {
        player.AddChallengePoints( ( ChallengePoint ) type, currency.Quantity );
        player.AddChallengePoints( ChallengePoint.GainCurrencies, currency.Quantity );
      }

      // For example, 500 of one subtype adds 500 to "currency_gathered" and 500 to that subtype's
      // "_gathered" counter.
      player.AdjustCounter( "currency_gathered", currency.Quantity );
      player.AdjustCounter( currency.Subtype + "_gathered", currency.Quantity );
    }

    /********** Destroy March **********/
    March march = player.GetMarch( notification.marchId );
    if ( march != null )
    {
      // The march takes the notification's currency list before Interact and Return, so the
      // gathered load travels home with it.
      march.currencies = notification.currencies;
      march.Interact();
      march.Return();
    }
  }

  /// <summary>
  /// Handles the outcome of an attack on a city, including rallies. Own annihilated marches are
  /// destroyed. Victories apply raid points, destruction counters and rewards, or a captured hero.
  /// Otherwise the owner's march interacts and turns back.
  /// </summary>
  private void HandleAttackCity( CombatMarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();

    // An outcome of None or DefeatAnnihilation means the attacking side was lost, so the owner's
    // march is removed entirely.
    if ( notification.outcome == CombatOutcome.None || notification.outcome == CombatOutcome.DefeatAnnihilation )
    {
      if ( notification.ownerUid == player.UniqueId )
      {
        //Remove march
        March march = player.GetMarch( notification.marchId );
        if ( march != null )
        {
          march.Destroy();
          // Destroy ends the handler, so the Interact and Return at the end never run for a
          // destroyed march. If the march is missing, execution falls through to that final step,
          // which also finds nothing.
          return;
        }
      }
    } 
    else if (notification.outcome == CombatOutcome.VictoryAnnihilation || notification.outcome == CombatOutcome.VictoryPower)
    {
      if ( notification.intent == MarchIntent.AttackPlayerRaid )
      {
        // Raid points equal the total resources reported stolen. They are added before the march
        // lookup, so they count even without a local march.
        player.AddChallengePoints( ChallengePoint.StealCurrencies, notification.GetTotalResourcesStolen() );

        //Fill march currencies
        March march = player.GetMarch( notification.marchId );
        if ( march != null )
        {
          // The stolen currencies ride home on the march through the final Interact and Return.
          march.currencies = notification.currencies;
        }
      }
      else if ( notification.intent == MarchIntent.AttackPlayerDestroy || notification.intent == MarchIntent.Rally )
      {
        // Destruction effects are applied only for the rally's or attack's owner; other
        // participants skip to the final march step.
        if (notification.ownerUid == player.UniqueId)
        {
          //Update structure health
          if ( notification.cityLifeRemaining == 0 )
          {
            // Only outposts update the destruction counters, grant the core's destruction reward
            // and add a DestroyCities point. Any other city reaching zero only gets the recall and
            // the map event.
            if ( notification.citySubtype.Equals( EnumUtils.GetCitySubtype( CityType.outpost ) ) )
            {
              //Update counters
              string coreSubtype = notification.cityCoreSubtype;
              if ( coreSubtype.Equals( EnumUtils.GetStructureSubtype( StructureType.HarvestOutpost ) ) )
              {
                player.AdjustCounter( "destroyed_harvest_outposts", 1 );
              } else if ( coreSubtype.Equals( EnumUtils.GetStructureSubtype( StructureType.StrategicOutpost ) ) )
              {
                player.AdjustCounter( "destroyed_strategic_outposts", 1 );
              }

              //Update rewards
              Structure structure = GameManager.Instance.InstanceManager.StructureCache.GetCachedInstance( coreSubtype );
              if ( structure == null ) {
                LogUtils.LogError( "Structure is null!" );
              } else {
                if ( notification.cityCoreLevel != null ) {
                  // The reward is read from the core structure's level at the reported core level.
                  // Without a level or a matching level entry, no reward or event is produced.
                  StructureLevel structureLevel = ( StructureLevel)structure.GetLevelAt( notification.cityCoreLevel.Value );
                  if (structureLevel != null) {
                    Reward reward = structureLevel.DestructionReward;
                    player.Controller.GrantReward( reward, RewardSource.CityDestroy, 1 );

                    //Inform listeners
                    MarchRewardEventArgs args = new MarchRewardEventArgs( MarchRewardEventType.DestructionReward, reward, true );
                    PlayerEvents.FireMarchRewardEvent( args );
                  }
                }
              }
              // The point is added for every destroyed outpost, even when the structure or its
              // reward could not be found.
              player.AddChallengePoints( ChallengePoint.DestroyCities, 1 );
            }

            //Recall outgoing marches
            Player currentPlayer = Player.GetCurrentPlayer();
            if ( currentPlayer != null && currentPlayer.Controller != null )
            {
              // Marches to or from the destroyed city's tile are recalled, because the city no
              // longer exists there.
              currentPlayer.Controller.RecallIncomingOutgoingMarches( notification.destinationX, notification.destinationY );
            }

            //Spawn destroyed city
            PlayerEvents.FireWorldMapEvent( new WorldMapEventArgs( WorldMapEventType.SpawnDestroyedCity, notification.destinationX, notification.destinationY ) );
          }

          if ( notification.cityDamage != null )
          {
            player.AddChallengePoints( ChallengePoint.DamageCities, notification.cityDamage.Value );
          }
        }
      }
      else if ( notification.intent == MarchIntent.AttackPlayerCapture && notification.capturedHero != null && notification.ownerUid == player.UniqueId )
      {
        //Add hero to home city
        Hero hero = notification.capturedHero.CreateHero( false );
        // The hero is built with false, unlike the true used for the player's own captured and
        // dead heroes, and keeps the victim's name and uid as its owner.
        hero.NetworkOwnerName = notification.targetOwnerName;
        hero.NetworkOwnerIcon = hero.Icon;
        hero.OwnerUniqueId = notification.targetOwnerUid;
        // The captured hero is stored in the capturer's home city, so GetHome must not be null
        // here.
        player.GetHome().AddCapturedHero( hero );
      }
    }

    // Owned marches that were not destroyed interact and turn back, whatever the outcome and
    // intent.
    if ( notification.ownerUid == player.UniqueId )
    {
      March march = player.GetMarch( notification.marchId );
      if ( march != null )
      {
        //Destroy march
        march.Interact();
        march.Return();
      }
    }
  }

  /// <summary>
  /// Handles a fight between marches. The owner's march is destroyed when its side was annihilated;
  /// otherwise it interacts and turns back.
  /// </summary>
  private void HandleAttackMarch( MarchNotification notification )
  {
    // Non-combat notifications with this source are ignored; HandleCombat has also skipped them.
    if ( !( notification is CombatMarchNotification ) )
    {
      return;
    }

    CombatMarchNotification combatNotification = ( CombatMarchNotification ) notification;
    Player player = Player.GetCurrentPlayer();

    CombatOutcome outcome = combatNotification.outcome;
    // Outcome None is treated like an annihilating defeat, so the march is destroyed instead of
    // returned.
    if ( outcome == CombatOutcome.DefeatAnnihilation || outcome == CombatOutcome.None )
    {
      if ( notification.ownerUid == player.UniqueId )
      {
        //Remove march
        March march = player.GetMarch( notification.marchId );
        if ( march != null )
        {
          march.Destroy();
          return;
        }
      }
    }

    // This is also reached after a defeat when the march could not be found; the lookup then finds
    // nothing again.
    if ( notification.ownerUid == player.UniqueId )
    {
      March march = player.GetMarch( notification.marchId );
      if ( march != null )
      {
        //Destroy march
        march.Interact();
        march.Return();
      }
    }
  }

  /// <summary>
  /// Converts the attacker-side outcome into this player's result, because notifications state
  /// outcomes from the attacker's point of view. For example, DefeatPower on an Attacked
  /// notification becomes a Victory for the defender.
  /// </summary>
  private void HandleCombatResultEvent( CombatMarchNotification combatNotification )
  {
    switch ( combatNotification.outcome )
    {
      case CombatOutcome.VictoryAnnihilation:
      case CombatOutcome.VictoryPower:
      {
        // The Attacked source marks this player as the defender, so the attacker's victory counts
        // as a defeat here.
        if(combatNotification.source == NotificationSource.Attacked)
        {
          HandleCombatResult( CombatResultEventArgs.CombatResultType.Defeat, combatNotification.intent );
        }
        else
        {
          HandleCombatResult(CombatResultEventArgs.CombatResultType.Victory, combatNotification.intent);
        }
        break;
      }

      case CombatOutcome.DefeatAnnihilation:
      case CombatOutcome.DefeatPower:
      {
        if( combatNotification.source == NotificationSource.Attacked)
        {
          HandleCombatResult( CombatResultEventArgs.CombatResultType.Victory, combatNotification.intent );
        }
        else
        {
          HandleCombatResult(CombatResultEventArgs.CombatResultType.Defeat, combatNotification.intent);
        }
        break;
      }

      // None and any other outcome not listed count as a draw for both sides.
      default:
      {
        HandleCombatResult( CombatResultEventArgs.CombatResultType.Draw, combatNotification.intent );
        break;
      }
    }
  }

  /// <summary>
  /// Tracks the result of a combat.
  /// </summary>
  /// <param name="resultType">Result</param>
  /// <param name="combatType">Combattype</param>
  private void HandleCombatResult( CombatResultEventArgs.CombatResultType resultType, MarchIntent combatType )
  {
    // Counters are split between NPC and player fights by intent alone; only AttackNpc counts as
    // an NPC fight.
    Player player = Player.GetCurrentPlayer();

    //Update counter
    bool npcAttack = combatType == MarchIntent.AttackNpc;

    // Rally combats update no win, loss or draw counters, but they still fire the result event
    // below.
    if (combatType != MarchIntent.Rally)
    {
      if (resultType == CombatResultEventArgs.CombatResultType.Victory)
      {
        string npcVictories = npcAttack ? "npc_combat_victories" : "player_combat_victories";
        player.AdjustCounter(npcVictories, 1);
      }
      else if (resultType == CombatResultEventArgs.CombatResultType.Defeat)
      {
        string npcLosses = npcAttack ? "npc_combat_losses" : "player_combat_losses";
        player.AdjustCounter(npcLosses, 1);
      }
      else
      {
        string npcDraws = npcAttack ? "npc_combat_draws" : "player_combat_draws";
        player.AdjustCounter(npcDraws, 1);
      }
    }

    // The event fires for every result, including rallies, with the NPC flag taken from the
    // intent.
    CombatResultEventArgs args = new CombatResultEventArgs( resultType, npcAttack );
    PlayerEvents.FireCombatResultEvent( args );
  }

  /// <summary>
  /// Handles updating power, units, and heroes based on the combat result
  /// </summary>
  /// <param name="notification">Notification </param>
  private void HandleCombat( MarchNotification notification )
  {
    // Non-combat notifications reach HandleMarch too, so this check lets them skip the combat
    // bookkeeping.
    if ( !( notification is CombatMarchNotification ) )
    {
      return;
    }

    // The result event and counters are handled first, before the owner army check below can end
    // the method.
    CombatMarchNotification combatNotification = ( CombatMarchNotification ) notification;

    // Ensure the combat notification is reported properly
    HandleCombatResultEvent( combatNotification );

    // A player not found in the attacker army is treated as the defender, so the defender army
    // becomes ownerArmy.
    Player player = Player.GetCurrentPlayer();
    //Determine if the owner of this combat result is the attacker
    bool attacker = combatNotification.combatResult.attacker.ContainsPlayer( player.UniqueId );

    //Determine the owner's army
    MarchArmy ownerArmy = attacker ? combatNotification.combatResult.attacker : combatNotification.combatResult.defender;
    //Determine the enemy army, may be empty
    MarchArmy enemyArmy = attacker ? combatNotification.combatResult.defender : combatNotification.combatResult.attacker;

    // The army is chosen before this null check. When the player is not in the attacker army and
    // the defender army is null, the method stops after the result event.
    if (ownerArmy == null)
    {
      LogUtils.LogError("Army to update is null, ignoring march combat update.");
      return;
    }

    //Update raw power
    long powerLoss = ownerArmy.GetPowerLoss(player.UniqueId);
    // Only this player's share of the army's losses is subtracted from raw power.
    player.SubtractPower( powerLoss );

    //Update stats
    MarchTroopCombatData ownerData = ownerArmy.GetByOwner( player.UniqueId );

    //Don't count death stats for NPCs or Rallies
    if ( enemyArmy != null && notification.source != NotificationSource.InteractAttackNpc && notification.source != NotificationSource.InteractRallyNPC )
    {
      // Kill counters use every enemy troop entry's dead units, but are skipped for NPC attacks
      // and NPC rallies.
      for ( int i = 0; i < enemyArmy.troopData.Count; i++ )
      {
        MarchTroopCombatData deathsCombatData = enemyArmy.troopData[ i ];
        for ( int t = 0; t < deathsCombatData.deadUnits.Count; t ++ )
        {
          Unit unit = deathsCombatData.deadUnits[ t ];
          // Keys combine unit type subtype and tier, for example "<subtype>_t2_killed". For
          // example, 20 dead units of power 3 add 20 to "units_killed" and 60 to
          // "units_power_killed".
          player.AdjustCounter(unit.UnitType.Subtype + "_t"+ unit.Tier + "_killed", unit.Quantity);
          player.AdjustCounter( "units_killed", unit.Quantity );
          player.AdjustCounter( "units_power_killed", unit.Quantity * unit.Power );
        }
      }

      // Rallies still count kills but earn no KillPlayerUnits challenge points.
      if (combatNotification.intent != MarchIntent.Rally)
      {
        player.AddChallengePoints( ChallengePoint.KillPlayerUnits, enemyArmy.GetTotalPowerLoss( true ) );
      }
    }

    //Find the marches for this combat result
    March ownerMarch = null;
    // Attackers own the notification's march. Defenders own the target march, which may be absent,
    // leaving ownerMarch null.
    if ( attacker )
    {
      ownerMarch = player.GetMarch( notification.marchId );
    }
    else
    {
      if ( combatNotification.targetMarchId != null )
      {
        ownerMarch = player.GetMarch( combatNotification.targetMarchId.Value );
      }
    }

    //Save units for later, they were already removed by the server
    if (ownerMarch != null )
    {
      // The server has already removed the losses, so the local march's units are cut to match.
      UpdateUnitsFromCombat( ownerMarch, ownerArmy );
    }

    //For defending players, the units in cities also need updated
    if (combatNotification.source == NotificationSource.Attacked )
    {
      // Defenders of raid, destroy, capture or rally attacks also lose their dead units from the
      // attacked city.
      if ( combatNotification.intent == MarchIntent.AttackPlayerRaid || combatNotification.intent == MarchIntent.AttackPlayerDestroy || combatNotification.intent == MarchIntent.AttackPlayerCapture ||
          combatNotification.intent == MarchIntent.Rally)
      {
        City city = player.GetCity(combatNotification.destinationX, combatNotification.destinationY );
        if ( city != null && ownerData != null )
        {
          for ( int d = 0; d < ownerData.deadUnits.Count; d ++ )
          {
            Unit deadUnit = ownerData.deadUnits[ d ];
            // Each dead entry is removed from the city on its own; a missing city or missing owner
            // data skips all of them.
            city.RemoveUnits( deadUnit );
          }
        }
      }
    }

    //Determine if the player's hero has been killed
    if ( ownerArmy.IsHeroDead() && ! IsHeroCaptured( combatNotification ) )
    {
      // A hero killed while being captured is not recorded as dead, because capture is handled in
      // HandleAttacked and HandleAttackCity instead.
      City home = player.GetHome();
      if ( ownerMarch != null && ownerMarch.HasHero() )
      {
        //Delete hero
        home.AddDeadHero( ownerMarch.Hero );
        ownerMarch.Hero = null;
      }
      else
      {
        Hero heroToKill = null;
        //Local hero that was still inside a city
        List<City> cities = player.GetCities();
        // Every city's primary hero structure that holds a hero has that hero removed. heroToKill
        // ends up as the hero from the last such city in GetCities order.
        for ( int c = 0; c < cities.Count; c ++ )
        {
          City aCity = cities[ c ];
          Structure primaryHeroStructure = aCity.GetPrimaryHeroStructure();
          if ( primaryHeroStructure != null && primaryHeroStructure.HasHero() )
          {
            heroToKill = primaryHeroStructure.GetHero();
            primaryHeroStructure.RemoveHero( heroToKill );
          }
        }

        //Temporary/Enemy hero who died in the march
        if ( heroToKill == null )
        {
          // When no stationed hero was found, the dead hero is rebuilt from the army's hero data
          // so it can still be recorded in the home city.
          heroToKill = ownerArmy.GetHero().CreateHero( true );
        }
        home.AddDeadHero( heroToKill );
      }
    }

    if ( combatNotification.targetOwnerUid == player.UniqueId )
    {
      //Add units to home city, this assumes home is the only city that might have garrisoned units when it is under attack
      List<Unit> defendingUnitsSent = combatNotification.savedDefenderUnits;
      // The defender's saved units are added to the home city as dead units, whatever city was
      // actually attacked.
      if ( defendingUnitsSent != null && defendingUnitsSent.Count > 0 )
      {
        City home = player.GetHome();
        home.AddDeadUnits( defendingUnitsSent );
      }
    }

    //Update heroes that were captured and stored in player data
    if ( combatNotification.rescuedHeroes != null && combatNotification.rescuedHeroes.Count > 0 )
    {
      // The rescuer's side restores its own heroes. The target's side, in the else branch, drops
      // the captured heroes it was holding.
      if ( combatNotification.ownerUid == player.UniqueId )
      {
        //Hero was rescued
        for ( int i = 0; i < combatNotification.rescuedHeroes.Count; i ++ )
        {
          MarchHero rescuedHero = combatNotification.rescuedHeroes[ i ];
          if ( rescuedHero.ownerUid == player.UniqueId )
          {
            //Add hero to home city
            City home = player.GetHome();
            // The hero object held by the enemy is reused if the player still has it; otherwise
            // one is rebuilt from the rescue data.
            Hero hero = player.GetHeroCapturedByEnemy();
            if ( hero == null )
            {
              hero = rescuedHero.CreateHero( true );
            }
            Structure structure = home.GetPrimaryHeroStructure();
            structure.AddHero( hero );

            //Update capture state
            List<CapturedHeroes> capturedHeroesList = player.NetworkCapturedHeroes;
            if ( capturedHeroesList != null && capturedHeroesList.Count > 0 )
            {
              // Like CreateHeroReturnMarch, this pops the first captured entry and stores null
              // once the list is empty.
              capturedHeroesList.RemoveAt( 0 );
              if ( capturedHeroesList.Count == 0 )
              {
                player.SetCapturedHeroes( null );
              }
            }

            //Inform listeners
            PlayerEvents.FireHeroEvent( new HeroEventArgs( hero, HeroEventArgs.HeroEventType.Rescued ) );
            // Rescued fires before Stationed, so listeners see the rescue before the hero appears
            // in the structure.
            PlayerEvents.FireHeroEvent( new HeroEventArgs( hero, HeroEventArgs.HeroEventType.Stationed ) );
          }
        }
      }
      else if ( combatNotification.targetOwnerUid == player.UniqueId )
      {
        //Hero was rescued, remove saved data
        City city = player.GetCity( combatNotification.destinationX, combatNotification.destinationY );
        if ( city == null )
        {
          LogUtils.LogError( "Unable to find city for rescued heroes at: " + combatNotification.destinationX + ", " + combatNotification.destinationY );
        }
        else
        {
          for (int i = 0; i < combatNotification.rescuedHeroes.Count; i ++ )
          {
            MarchHero rescuedHero = combatNotification.rescuedHeroes[ i ];
            // Captured heroes are removed by uid from the city at the fight's destination tile.
            city.RemoveCapturedHero( rescuedHero.uid );
          }
        }
      }
    }
  }

  /// <summary>
  /// Note: This is needed because our battle system takes collection of conceptually level objects for entire armies.
  /// On the plus side it means we could report combat for arbitrary groups of units, but there's no need for that.
  /// </summary>
  public void UpdateUnitsFromCombat( March march, MarchArmy army )
  {
    // A march without an owner is logged and left unchanged.
    if (march.GetOwner() == null)
    {
      LogUtils.LogError("Owner was not set, unable to update march with unit losses");
      return;
    }

    //Update groups that participated according to their losses
    for ( int i = 0; i < army.troopData.Count; i ++ )
    {
      MarchTroopCombatData data = army.troopData[ i ];

      List<Unit> units = null;
      // Rally marches keep one group per player, so each troop entry updates only that player's
      // group. Groups missing from the march are skipped.
      if ( march.Intent == MarchIntent.Rally )
      {
        UnitGroup unitGroup = march.GetUnitGroup( data.playerUid );
        if ( unitGroup == null )
        {
          continue;
        }
        units = unitGroup.units;
      }
      else
      {
        units = march.units;
      }

      // The loop runs backwards so RemoveAt does not shift entries that are still to be visited.
      for ( int u = units.Count - 1; u >= 0; u -- )
      {
        Unit unit = units[ u ];
        Unit unitsLeft = data.units.Get( unit.Subtype );

        // A subtype the server no longer lists for this troop entry is taken to have no survivors
        // and is removed.
        if ( unitsLeft == null )
        {
          //none left
          units.RemoveAt( u );
        }
        else
        {
          // Survivors are the local quantity minus reported deaths. For example, 100 units with 30
          // deaths leaves 70, and 100 with 120 deaths removes the unit.
          long remainingQuantity = unit.Quantity - data.GetDeaths( unit.Subtype );
          if ( remainingQuantity <= 0 )
          {
            units.RemoveAt( u );
          } else 
          {
            unit.Quantity = remainingQuantity;
          }
        }
      }
    }
  }

  /// <summary>
  /// A capture needs both the capture intent and a captured hero. With both set, HandleCombat skips
  /// recording the hero as dead.
  /// </summary>
  private bool IsHeroCaptured( CombatMarchNotification notification )
  {
    return ( notification.intent == MarchIntent.AttackPlayerCapture && notification.capturedHero != null );
  }

  /// <summary>
  /// Applies an attack on an NPC location, or an NPC rally. It handles kill points, victory
  /// counters and rewards, map removal on annihilation, and returning or destroying the march.
  /// </summary>
  private void HandleAttackNPC( InteractAttackNpcMarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    // Points come from the defender's total power loss and are added before the outcome check, so
    // a defeat earns them too.
    player.AddChallengePoints( ChallengePoint.KillLocationUnits, notification.combatResult.defender.GetTotalPowerLoss(true) );

    LocationMold locationMold = MoldManager.Get().GetMold<LocationMold>( notification.subtype );

    //Update data
    CombatOutcome outcome = notification.outcome;
    // Outcome None counts like an annihilating defeat, so the march is destroyed instead of
    // returned.
    if ( outcome == CombatOutcome.DefeatAnnihilation || outcome == CombatOutcome.None )
    {
      //Destroy march
      March march = player.GetMarch( notification.marchId );
      if ( march != null )
      {
        march.Destroy();
        // Destroy ends the handler, so the final Interact and Return never run for a destroyed
        // march.
        return;
      }
    }
    else if ( outcome == CombatOutcome.VictoryAnnihilation || outcome == CombatOutcome.VictoryPower)
    {
      // Victory counters include a per-level key built with no separator. For example, a level 5
      // location adds to "defeated_locations_level5".
      player.AdjustCounter( "defeated_locations_level" + locationMold.level, 1 );
      player.AdjustCounter( "defeated_locations", 1 );

      //Award reward
      if ( notification.reward != null )
      {
        player.Controller.GrantReward( notification.reward, RewardSource.Location, notification.rewardQuantity );
      }

      if ( notification.heroReward != null )
      {
        player.Controller.GrantReward( notification.heroReward, RewardSource.Location, notification.heroRewardQuantity );
      }

      //Check for location death
      if ( notification.outcome == CombatOutcome.VictoryAnnihilation )
      {
        //Award destroy reward
        if ( locationMold.reward != null )
        {
          // Only an annihilating victory grants the location's destroy reward and removes it from
          // the map. VictoryPower grants the normal rewards and leaves the location in place.
          player.Controller.GrantReward( ( Reward ) locationMold.reward, RewardSource.LocationDestroy, 1 );
        }

        //Destroy npc
        DespawnLocation( notification.destinationX, notification.destinationY );
      }
    }

    //Destroy march
    March playerMarch = player.GetMarch( notification.marchId );
    // This is also reached after a defeat when the march was not found, in which case the lookup
    // again finds nothing.
    if ( playerMarch != null )
    {
      playerMarch.Interact();
      playerMarch.Return();
    }
  }

  /// <summary>
  /// Asks the local march to handle a failed interaction. A missing march is only logged.
  /// </summary>
  private void HandleInteractFailed( MarchNotification notification )
  {
    Player player = Player.GetCurrentPlayer();
    March march = player.GetMarch( notification.marchId );
    if ( march != null )
    {
      march.InteractFailed();
    }
    else
    {
      LogUtils.LogError( "Interact failed for march id: " + notification.marchId + ", but player does not have this march." );
    }
  }

  private void DespawnLocation( Location location )
  {
    GameSession session = GameSession.GetCurrentSession();
    // Without a live session there is no realm cache to update, so the call does nothing.
    if ( session == null || session.IsDisposed )
    {
      return;
    }

    Player player = ( Player ) session.GetPlayer();
    if ( player == null )
    {
      return;
    }

    //Update area
    RealmController realmController = session.realmController;
    RealmCache cache = realmController.GetRealmCache( player.realmUID.GetUniqueId() );
    RealmGridData gridData = cache.GetGridDataFromTile( location.X, location.Y );
    if ( gridData != null )
    {
      // The location is removed by its unique id. The RemoveLocation event below fires even when
      // the tile has no grid data.
      gridData.RemoveLocationById( location.UniqueId );
    }

    //Inform listeners
    PlayerEvents.FireWorldMapEvent( new WorldMapEventArgs( WorldMapEventType.RemoveLocation, location ) );
  }

  /// <summary>
  /// Clears whatever location sits on a tile by position. It fires RemoveLocation only when a
  /// location was actually removed.
  /// </summary>
  private void DespawnLocation( int x, int y )
  {
    GameSession session = GameSession.GetCurrentSession();
    if ( session == null || session.IsDisposed )
    {
      return;
    }

    Player player = ( Player ) session.GetPlayer();
    if ( player == null )
    {
      return;
    }

    //Update area
    RealmController realmController = session.realmController;
    RealmCache cache = realmController.GetRealmCache( player.realmUID.GetUniqueId() );
    RealmGridData gridData = cache.GetGridDataFromTile( x, y );
    if ( gridData != null )
    {
      // Removal by position returns the removed location. Null means the tile was empty, and then
      // no event fires.
      Location location = gridData.RemoveLocationByPosition( x, y );

      //Inform listeners of location removal
      if ( location != null )
      {
        PlayerEvents.FireWorldMapEvent( new WorldMapEventArgs( WorldMapEventType.RemoveLocation, location ) );
      }
    }
  }

  /// <summary>
  /// Stores the notification on the current player. It does nothing when there is no player.
  /// </summary>
  public void AddNotification(INotification notification)
  {
    Player player = Player.GetCurrentPlayer();
    if ( player != null )
    {
      // The cast requires a Notification instance; any other INotification implementation throws
      // InvalidCastException.
      player.AddNotification( (Notification) notification );
    }
  }
}
