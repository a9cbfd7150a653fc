using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Data;
using MeltaTro.Utils;
using System;
using System.Collections.Generic;

using UnityEngine;

public class AllianceNotificationProcessor : INotificationProcessor {

	public event EventHandler OnNotificationProcessed;

	public void HandleNotification(object sender, BelsaNex.ClientUnity.Net.Event.AbstractNotificationEvent abstractEvent) {

		NetworkNotificationEvent networkEvent = (NetworkNotificationEvent) abstractEvent;
		HandleAlliance((AllianceNotification) networkEvent.BaseNotification);
		// Listeners are notified through MessageQueue only after the local state has been updated.
		MessageQueue.Invoke(OnNotificationProcessed, sender, abstractEvent);
	}

	private void HandleAlliance(AllianceNotification notification) {
		Player currentPlayer = Player.GetCurrentPlayer();
		if(currentPlayer == null) {
			return;
		}

		// The container is looked up before the switch. Join, Leave, Kick, NameChange and Leader
		// use it.
		AllianceContainer allianceContainer = AllianceUtils.GetAllianceContainer(currentPlayer.allianceUID.GetUniqueId());

		switch(notification.source) {

		case NotificationSource.Leader:
			HandleLeaderChange(currentPlayer, allianceContainer, (AllianceTargetNotification) notification);
			break;

		case NotificationSource.Promote:
		case NotificationSource.Demote:
			HandleRankChange(currentPlayer, (AllianceRankNotification) notification);
			break;

		case NotificationSource.Join:
			// A join forces a full member refresh instead of adding the member locally. Any
			// pending invite for the player is cleared, and their cached player entry is dropped
			// so it is loaded again.
			allianceContainer.ForceMemberRefresh();
			RemoveInvites(currentPlayer, notification.playerUid);
			TryRemovePlayerFromCache(notification.playerUid);
			break;

		case NotificationSource.Leave:
			RemoveAllianceMember(notification.playerUid, allianceContainer);
			break;

		case NotificationSource.NameChange:
			HandlePlayerNameChange(currentPlayer, allianceContainer, notification);
			break;

		case NotificationSource.UseItem:
			HandleUseItem(currentPlayer, (UseItemAllianceNotification) notification);
			break;

		case NotificationSource.Edit:
			HandleEditNotification(currentPlayer, (EditAllianceNotification) notification);
			break;

		case NotificationSource.Kick:
			AllianceTargetNotification kickNotification = (AllianceTargetNotification) notification;
			RemoveAllianceMember(kickNotification.targetUid, allianceContainer);
			break;

		case NotificationSource.DeclineInvite:
			HandleDeclineInvite(currentPlayer, notification);
			break;

		case NotificationSource.Teleport:
			HandleTeleport(currentPlayer, (TeleportAllianceNotification) notification);
			break;

		case NotificationSource.ActivateLocation:
			HandleNuke(currentPlayer, (ActivateLocationNotification) notification);
			break;

		case NotificationSource.AddedNapAlliance:
			HandleAddedNapAlliance(currentPlayer, (AddedNapAllianceNotification) notification);
			break;

		case NotificationSource.RemovedNapAlliance:
			HandleRemovedNapAlliance(currentPlayer, (RemovedNapAllianceNotification) notification);
			break;

		case NotificationSource.Rally: {
			HandleRally(currentPlayer, (RallyAllianceNotification) notification);
			break;
		}

		case NotificationSource.RallyStart: {
			HandleRallyStart(currentPlayer, (RallyStartAllianceNotification) notification);
			break;
		}

		case NotificationSource.RallyCancel: {
			HandleRallyCancel(currentPlayer, (RallyCancelAllianceNotification) notification);
			break;
		}

		case NotificationSource.RallyFailed: {
			HandleRallyFailed(currentPlayer, (RallyFailedAllianceNotification) notification);
			break;
		}

		case NotificationSource.RallyComplete: {
			HandleRallyComplete(currentPlayer, (RallyCompleteAllianceNotification) notification);
			break;
		}

		case NotificationSource.InteractRally: {
			HandleInteractRally(currentPlayer, (InteractRallyAllianceNotification) notification);
			break;
		}

		case NotificationSource.InteractRallyNPC: {
			HandleInteractRally(currentPlayer, (InteractRallyNPCAllianceNotification) notification);
			break;
		}

		case NotificationSource.InteractRallyMarch: {
			HandleInteractRally(currentPlayer, (InteractRallyMarchAllianceNotification) notification);
			break;
		}

		}
	}

	private void HandleAddedNapAlliance(Player player, AddedNapAllianceNotification notification) {
		// Each player should only be in one nap alliance so when this alliance locally accepts,
		// we don't need to send anything to the server
		WorldMapController.Get().TriggerTerritoryUpdate();
		WorldMapController.Get().TriggerWorldUpdate();	
	}

	private void HandleRemovedNapAlliance(Player player, RemovedNapAllianceNotification notification) {
		if(player.NetworkAlliance != null) {
			// The pact is removed only if it exists locally. The map is redrawn in every case.
			NapAlliance localNap = player.NetworkAlliance.napAlliances.Find(a => a.Alliance == notification.napAllianceUid);
			if(localNap != null) {
				player.NetworkAlliance.RemoveNapAlliance(notification.napAllianceUid);
			}
		}
		WorldMapController.Get().TriggerTerritoryUpdate();
		WorldMapController.Get().TriggerWorldUpdate();	
	}

	private void HandleRally(Player player, RallyAllianceNotification notification) {
		// First determine whether or not the alliance member is cached
		// because we need to display their information in the rally
		if(player.NetworkAlliance != null) {
			AllianceRallyCache allianceRallyCache = player.Controller.GetRallyCache();
			if(allianceRallyCache != null) {
				AllianceSystemCache allianceSystemCache = GameSession.GetCurrentSession().GetAllianceSystemCache();
				AllianceContainer container = allianceSystemCache.GetContainer(player.NetworkAlliance.GetUniqueIdObject().GetUniqueId());
				EventHandler handler = null;
				// The handler removes itself after one call. This way a single MembersRetrieved
				// event creates this rally once, and later member refreshes do not create
				// duplicates.
				handler = (object sender, EventArgs e) => {
					OnAllianceMembersRetrievedCreateRally(sender, e, notification);
					container.MembersRetrieved -= handler;
				};
				container.MembersRetrieved += handler;
				// The refresh is forced after subscribing so the handler is attached before the
				// members arrive. The rally is built only once the member is cached, because its
				// details come from the member list.
				container.ForceMemberRefresh();
			}
		}
	}

	private void OnAllianceMembersRetrievedCreateRally(object sender, EventArgs e, RallyAllianceNotification notification) {
		// Create rally instance

		Player player = Player.GetCurrentPlayer();
		if(player == null || player.NetworkAlliance == null) {
			return;
		}

		AllianceRallyCache allianceRallyCache = player.Controller.GetRallyCache();
		Structure rallyStructure = null;
		
		if(player.UniqueId == notification.playerUid) {
			// If this notification is ours, then we don't need to get the SituationRoom from the other player
			// because we already have it in our City
			rallyStructure = player.GetHome().GetHighestLevelStructureByBuildingType(StructureType.SituationRoom);
		} else {
			AllianceSystemCache allianceSystemCache = GameSession.GetCurrentSession().GetAllianceSystemCache();
			AllianceContainer container = allianceSystemCache.GetContainer(player.NetworkAlliance.GetUniqueIdObject().GetUniqueId());
			// The member is taken from the container just refreshed by HandleRally. The code reads
			// it without a null check, so it depends on the refresh having loaded this player.
			Player allianceMember = container.GetCachedPlayer(notification.playerUid);

			// Create a temporary SituationRoom
			BelsaNex.ClientUnity.Data.StructureMold mold = BelsaNex.ClientUnity.Data.MoldManager.Get().GetMold<BelsaNex.ClientUnity.Data.StructureMold>(EnumUtils.GetStructureSubtype(StructureType.SituationRoom));
			rallyStructure = new Structure(mold);

			City city = allianceMember.GetHome();
			if(city == null) {
				// Create our own fake City with its server unique ID
				city = City.Create(City.HomeSubtype);
				city.Owner = allianceMember;
				city.UniqueIdObject.SetUniqueId(notification.cityUid);
				city.X = notification.cityX;
				city.Y = notification.cityY;
				city.GetStructures().Add(rallyStructure);
			}
			rallyStructure.City = city;
		}

		rallyStructure.RallyTargetType = notification.targetType;
		rallyStructure.RallyTargetX = notification.targetX;
		rallyStructure.RallyTargetY = notification.targetY;
		rallyStructure.RallyTargetName = notification.targetName;
		rallyStructure.RallyCapacity = notification.capacity;
		rallyStructure.RallyDuration = notification.seconds;

		// We know that the notification delay is basically the rally wait time so
		// we need to make sure we update our Structure to only count down from the rally's
		// wait time
		rallyStructure.RallyStartTime = notification.notification.SentTime + notification.seconds;

		Rally rally = new Rally(notification.playerName, notification.realmUid, rallyStructure, null);
		allianceRallyCache.AddCreatedRally(rally);
	}
	
	private void HandleRallyStart(Player player, RallyStartAllianceNotification notification) {
		if(player.NetworkAlliance != null) {
			AllianceRallyCache allianceRallyCache = player.Controller.GetRallyCache();
			if(allianceRallyCache != null) {
				// This event comes from the server as an alert notification so we need to check and ensure
				// we have rallies before we create it
				if(allianceRallyCache.HasRallies()) {
					// We know that the AllianceRallyCache is loaded so cross reference the starting
					// player to find their rally
					Rally rally = allianceRallyCache.GetBriefingRally(notification.playerUid);
					if(rally != null) {
						// The existing march is reused only when the rally owner is the current
						// player and a rally march exists. Otherwise a march is built from the
						// SituationRoom below.
						if(notification.playerUid == player.UniqueId && player.GetRallyMarch() != null) {
							// We already have the March if we are the player, re-use it and just update it
							// so that the state is correct, because the angle may change the route we
							// select on client and server
							March march = player.GetRallyMarch();
							rally.Start(march);
						} else {
							// If the player is not the current player, we need to create the March object and
							// populate it
							Structure situationRoom = rally.GetSituationRoom();
							City city = situationRoom.City;
							if(city != null) {
								Player player1 = situationRoom.City != null ? situationRoom.City.Owner : null;
								March rallyMarch = March.Create(city, player1, notification.targetX, notification.targetY, MarchIntent.Rally);
								rallyMarch.SetStage(MarchStage.Marching);
								rallyMarch.AddUnitGroups(situationRoom.UnitGroups);
								// A "location" target keeps its name as the destination subtype.
								// Any other target type stores it as a display name.
								if(situationRoom.RallyTargetType.Equals("location")) {
									rallyMarch.DestinationSubtype = situationRoom.RallyTargetName;
								} else {
									rallyMarch.DestinationName = situationRoom.RallyTargetName;
								}
								rally.Start(rallyMarch);
							} else {
								// A rally without a city cannot produce a march, so the cache asks
								// the server for the full list of rallies. Each branch below that
								// cannot resolve the rally does the same.
								allianceRallyCache.RequestRallies();
							}
						}
					} else {
						allianceRallyCache.RequestRallies();
					}		
				} else {
					allianceRallyCache.RequestRallies();
				}
			}		
		}
	}

	private void HandleRallyCancel(Player player, RallyCancelAllianceNotification notification) {
		Rally rally = CancelRally(notification.playerUid, notification.targetX, notification.targetY);
		if(rally != null) {
			PlayerEvents.FireRallyEvent(new RallyEventArgs(RallyEventType.Cancelled, rally));
		}
	}

	private void HandleRallyFailed(Player player, RallyFailedAllianceNotification notification) {
		Rally rally = CancelRally(notification.playerUid, notification.targetX, notification.targetY);
		if(rally != null) {
			PlayerEvents.FireRallyEvent(new RallyEventArgs(RallyEventType.Cancelled, rally));
		}
	}

	private void HandleRallyComplete(Player player, RallyCompleteAllianceNotification notification) {
		Rally rally = CompleteRally(notification.playerUid);
		if(rally != null) {
			PlayerEvents.FireRallyEvent(new RallyEventArgs(RallyEventType.Completed, rally));
		}
	}

	private void HandleRallyCombat(Player player, InteractRallyAllianceNotification notification) {
		// The rally owner is skipped, so power is subtracted only from participants who are not
		// the owner. If the player is on neither side of the combat, nothing changes.
		if(notification.ownerUid == player.UniqueId) {
			return;
		}

		MarchArmy army = null;
		if (notification.combatResult.attacker.ContainsPlayer(player.UniqueId)) {
			army = notification.combatResult.attacker;
		} else if (notification.combatResult.defender.ContainsPlayer(player.UniqueId)) {
			army = notification.combatResult.defender;
		}

		if(army == null) {
			return;
		}

		long powerLoss = army.GetPowerLoss(player.UniqueId);
		player.SubtractPower(powerLoss);
	}

	private void HandleRallyCombat(Player player, InteractRallyNPCAllianceNotification notification) {
		if(notification.ownerUid == player.UniqueId) {
			return;
		}

		MarchArmy army = null;
		if (notification.combatResult.attacker.ContainsPlayer(player.UniqueId)) {
			army = notification.combatResult.attacker;
		} else if (notification.combatResult.defender.ContainsPlayer(player.UniqueId)) {
			army = notification.combatResult.defender;
		}

		if(army == null) {
			return;
		}

		long powerLoss = army.GetPowerLoss(player.UniqueId);
		player.SubtractPower(powerLoss);
	}

	private void HandleInteractRally(Player player, InteractRallyAllianceNotification notification) {
		HandleRallyCombat(player, notification);
		
		// Victory and annihilation both end the rally and remove it. Any other outcome keeps it
		// and sends its march back.
		if(notification.outcome == CombatOutcome.VictoryAnnihilation || notification.outcome == CombatOutcome.VictoryPower || notification.outcome == CombatOutcome.DefeatAnnihilation) {
			// If we win or if we lose by getting annihilated, we should complete the rally
			Rally rally = CompleteRally(notification.ownerUid);
			if(rally != null) {
				PlayerEvents.FireRallyEvent(new RallyEventArgs(RallyEventType.Completed, rally));
			}
		} else {
			// Stop the rally and send it back
			if(player.NetworkAlliance != null) {
				AllianceRallyCache rallyCache = player.Controller.GetRallyCache();
				if(rallyCache != null) {
					if(rallyCache.HasRallies()) {
						// We know that the AllianceRallyCache is loaded so cross reference the combat
						// player to find their rally
						// ASSUMPTION: We assume the only rally that can stop and return are our own
						// because currently we don't have Attacker/Defender rally intervention
						Rally rally = rallyCache.GetDeployedRally(notification.ownerUid);
						if(rally != null) {
							March march = rally.GetMarch();
							if(march != null) {
								march.SetStage(MarchStage.Returning);
								march.SetStageStartTime(TimerManager.GetServerTimeSeconds());
								// The return trip starts at the current server time and lasts one
								// full march duration, for example now 5000 plus 120 seconds gives
								// 5120.
								march.SetStageCompleteTime(TimerManager.GetServerTimeSeconds() + march.CalculateMarchDuration());
								march.Return();
							}
							PlayerEvents.FireRallyEvent(new RallyEventArgs(RallyEventType.InteractCombat, rally));
						} else {
							rallyCache.RequestRallies();
						}
					} else {
						rallyCache.RequestRallies();
					}
				}		
			}
		}
	}

	private void HandleInteractRally(Player player, InteractRallyNPCAllianceNotification notification) {
		HandleRallyCombat(player, notification);
		
		if(notification.outcome == CombatOutcome.VictoryAnnihilation || notification.outcome == CombatOutcome.VictoryPower || notification.outcome == CombatOutcome.DefeatAnnihilation) {
			// If we win or if we lose by getting annihilated, we should complete the rally
			Rally rally = CompleteRally(notification.ownerUid);
			if(rally != null) {
				PlayerEvents.FireRallyEvent(new RallyEventArgs(RallyEventType.Completed, rally));
			}
		} else {
			// Stop the rally and send it back
			if(player.NetworkAlliance != null) {
				AllianceRallyCache rallyCache = player.Controller.GetRallyCache();
				if(rallyCache != null) {
					if(rallyCache.HasRallies()) {
						// We know that the AllianceRallyCache is loaded so cross reference the combat
						// player to find their rally
						// ASSUMPTION: We assume the only rally that can stop and return are our own
						// because currently we don't have Attacker/Defender rally intervention
						Rally rally = rallyCache.GetDeployedRally(notification.ownerUid);
						if(rally != null) {
							March march = rally.GetMarch();
							if(march != null) {
								march.SetStage(MarchStage.Returning);
								march.SetStageStartTime(TimerManager.GetServerTimeSeconds());
								march.SetStageCompleteTime(TimerManager.GetServerTimeSeconds() + march.CalculateMarchDuration());
								march.Return();
							}
							PlayerEvents.FireRallyEvent(new RallyEventArgs(RallyEventType.InteractCombat, rally));
						} else {
							rallyCache.RequestRallies();
						}
					} else {
						rallyCache.RequestRallies();
					}
				}		
			}
		}
	}

	private Rally CompleteRally(long ownerUid) {
		Player player = Player.GetCurrentPlayer();
		// Rallied units are removed before the cache lookup. This happens even when the rally is
		// not cached and null is returned.
		player.RemoveRalliedUnits(ownerUid);
		if(player.NetworkAlliance != null) {
			AllianceRallyCache rallyCache = player.Controller.GetRallyCache();
			if(rallyCache == null) {
				LogUtils.LogWarning("Unable to complete rally from player: " + ownerUid + ", rally cache not created!");
				return null;
			}
			Rally rally = rallyCache.GetDeployedRally(ownerUid);
			if(rally == null) {
				LogUtils.LogWarning("Unable to complete rally from player: " + ownerUid + " not cached!");
				return null;
			}
			// This method is used for completion, so remove from list here
			rallyCache.RemoveRally(rally);
			return rally;
		}	
		return null;	
	}

	private Rally CancelRally(long ownerUid, int targetX, int targetY) {
		Player player = Player.GetCurrentPlayer();
		if(player.NetworkAlliance != null) {
			AllianceRallyCache rallyCache = player.Controller.GetRallyCache();
			if(rallyCache == null) {
				LogUtils.LogWarning("Unable to cancel rally from player: " + ownerUid + ", rally cache not created!");
				return null;
			}
			// Only a rally in briefing can be cancelled. It is removed only when its target
			// matches the notification's coordinates, so a rally the same owner started on another
			// target is left alone.
			Rally rally = rallyCache.GetBriefingRally(ownerUid);
			if(rally == null) {
				LogUtils.LogError("Unable to cancel rally from player: " + ownerUid + " not cached!");
				return null;
			}
			if(rally.GetTargetDestinationX() == targetX && rally.GetTargetDestinationY() == targetY) {
				rallyCache.RemoveRally(rally);
				Structure situationRoom = rally.GetSituationRoom();
				if(situationRoom != null) {
					// The SituationRoom's rally fields are reset and its units cleared, so the
					// structure no longer shows an active rally.
					situationRoom.RallyStartTime = 0;
					situationRoom.RallyCapacity = 0;
					situationRoom.RallyDuration = 0;
					situationRoom.RallyTargetX = 0;
					situationRoom.RallyTargetY = 0;
					situationRoom.ClearUnitGroups();
				}
				
				return rally;
			} else {
				LogUtils.LogWarning("Found a Rally but the destination is not the same.");
			}
		}	
		return null;
	}
	
	private void HandleNuke(Player player, ActivateLocationNotification notification) {
		WorldMapSecurableController controller = WorldMapSecurableController.Get();
		controller.RequestSecurables();
	}

	private void HandleTeleport(Player player, TeleportAllianceNotification notification) {
	}

	private void HandleLeaderChange(Player player, AllianceContainer allianceContainer, AllianceTargetNotification leaderNotification) {

		long targetPlayerUid = leaderNotification.targetUid;

		// For the new leader
		AllianceUtils.SearchMember(player.allianceUID.GetUniqueId(), (member) => {
			return member.UniqueId == targetPlayerUid;
		}, (targetMember) => {
			AllianceRank leaderRank = AllianceRank.GetLeaderRank();
			List<Player> members = allianceContainer.LookupMembers();
			// The old leader is found before the new rank is assigned. Otherwise the lookup could
			// match the new leader.
			Player oldLeader = members.Find(member => member.AllianceRank.Subtype == leaderRank.Subtype);
			targetMember.AllianceRank = leaderRank;
			// Need to clear the title if he carries it since it's the leader alliance title
			bool clearOldLeaderTitle = false;
			string leaderTitleSubtype = AllianceUtils.GetMotherShipLeaderTitle();

			if(oldLeader != null) {
				// The flag is read before the title is cleared. It is only true when the old
				// leader held the alliance leader title, and only then is the title moved to the
				// new leader.
				clearOldLeaderTitle = oldLeader.Title != null && oldLeader.Title.Subtype.Equals(leaderTitleSubtype);
				// The old leader is demoted by exactly one rank from leader.
				AllianceRank oldLeaderRank = AllianceRank.Demote(oldLeader.AllianceRank);
				oldLeader.AllianceRank = oldLeaderRank;
				if(clearOldLeaderTitle) {
					oldLeader.Title = null;
				}
			} else {
				// In case we couldn't find the oldLeader for some reason
				LogUtils.LogError("Failed to find previous leader, state may be inconsistent");
			}

			// Not calling PlayerUtils.ClearTitle since the old leader may not be recognized by the local client
			if(clearOldLeaderTitle) {
				// Grant leader title to the new leader
				PlayerUtils.GrantTitle(targetMember, leaderTitleSubtype, player.allianceUID.GetUniqueId());
			}

			// Since the current player receives the notification, current player refers to the old one, target refers to the new one
			PlayerEvents.FireAllianceEvent(new AllianceMemberEventArgs(player.NetworkAlliance, AllianceEventType.MemberMakeLeader, targetMember));
		});
	}

	private void HandleRankChange(Player player, AllianceRankNotification rankNotification) {
		long targetPlayerUid = rankNotification.targetUid;
		// A change to the current player's own rank is applied directly. Other members are updated
		// only when the member list is already cached, and otherwise the notification is ignored.
		if(targetPlayerUid == player.UniqueId) {
			// Target is the current player, we can just assume it's in the same alliance
			ChangePlayersRank(player, player, rankNotification);
		} else {
			AllianceContainer allianceContainer = AllianceUtils.GetAllianceContainer(player.allianceUID.GetUniqueId());
			if(allianceContainer.HasMembersCached()) {
				List<Player> members = allianceContainer.LookupMembers();
				Player targetMember = members.Find(member => member.UniqueId == targetPlayerUid);
				if(targetMember != null) {
					ChangePlayersRank(player, targetMember, rankNotification);
				}
			}
		}
	}

	private void ChangePlayersRank(Player player, Player targetPlayer, AllianceRankNotification rankNotification) {
		AllianceRank newRank = AllianceRank.GetRankBySubtype(rankNotification.newRank);
		targetPlayer.AllianceRank = newRank;
		// Promote and Demote share this path, and the event type is chosen from the notification
		// source.
		AllianceEventType eventType = rankNotification.source == NotificationSource.Promote ? AllianceEventType.MemberPromote : AllianceEventType.MemberDemote;
		PlayerEvents.FireAllianceEvent(new AllianceMemberEventArgs(player.NetworkAlliance, eventType, targetPlayer));
	}
		
	private void HandlePlayerNameChange(Player player, AllianceContainer allianceContainer, AllianceNotification notification) {
		if(allianceContainer.HasMembersCached()) {
			List<Player> members = allianceContainer.LookupMembers();
			Player memberToUpdate = members.Find(member => member.UniqueId == notification.playerUid);
			if(memberToUpdate != null) {
				memberToUpdate.Name = notification.playerName;
				PlayerEvents.FireAllianceEvent(new AllianceMemberEventArgs(player.NetworkAlliance, AllianceEventType.NameChanged, memberToUpdate));
			} else {
				LogUtils.LogError("Failed to find player to update for name change.");
			}
		}
	}
		
	private void HandleUseItem(Player player, UseItemAllianceNotification notification) {
		Alliance alliance = player.NetworkAlliance;
		switch(notification.item.Subtype) {
		case "alliance_rename":
			alliance.Name = notification.newName;
			break;
		}
	}

	private void HandleEditNotification(Player player, EditAllianceNotification notification) {
		Alliance alliance = player.NetworkAlliance;
		switch(notification.allianceSetting) {
		case AllianceSetting.Status:
			// Status and icon arrive as numeric strings. int.Parse throws FormatException on text
			// that is not a number.
			AllianceStatus newStatus = (AllianceStatus) int.Parse(notification.value);
			alliance.Status = newStatus;
			break;
		case AllianceSetting.Icon:
			int newIcon = int.Parse(notification.value);
			alliance.Icon = newIcon;
			break;
		case AllianceSetting.Description:
			alliance.Description = notification.value;
			break;
		case AllianceSetting.Motd:
			alliance.MessageOfTheDay = notification.value;
			// The message of the day time comes from the server's send time, not the local clock.
			alliance.MessageOfTheDayChangedTime = notification.notification.SentTime;
			break;
		}
	}

	private void RemoveInvites(Player player, long targetUid) {
		Alliance alliance = player.NetworkAlliance;
		if(alliance == null) {
			return;
		}
		List<AllianceInvite> invites = alliance.invites;
		// Only the first invite to the joining player is removed. Any later duplicates stay.
		for(int i = 0; i < invites.Count; i++) {
			AllianceInvite invite = invites[i];
			if(invite.TargetUniqueId == targetUid) {
				invites.RemoveAt(i);
				break;
			}
		}
	}

	private void HandleDeclineInvite(Player player, AllianceNotification notification) {
		// Decline invite doesn't affect existing members at the moment, it's just a notification so no need to remove them from anything
	}

	public static void RemoveAllianceMember(long playerUid, long allianceUid) {
		RemoveAllianceMember(playerUid, AllianceUtils.GetAllianceContainer(allianceUid));
	}

	public static void RemoveAllianceMember(long playerUid, AllianceContainer allianceContainer) {
		if(allianceContainer.HasMembersCached()) {
			List<Player> members = allianceContainer.LookupMembers();
			// Reversed loop since we are removing elements
			for(int i = members.Count - 1; i >= 0; i--) {
				Player member = members[i];
				if(member.UniqueId == playerUid) {
					members.RemoveAt(i);
					break;
				}
			}
		}

		if(allianceContainer.HasAllianceCached()) {
			// Decrement the member count in the Alliance object
			Alliance alliance = allianceContainer.LookupAlliance();
			// When members are cached, the count is taken from the list just trimmed. Otherwise it
			// is decremented blindly, so a repeated Leave or Kick lowers it again.
			if(allianceContainer.HasMembersCached()) {
				alliance.NetworkMemberCount = allianceContainer.LookupMembers().Count;
			} else {
				alliance.NetworkMemberCount--;
			}
		}

		// If the kicked/leaving member is cached in PlayerSystemCache, we also need to update for the code to be notified properly
		TryRemovePlayerFromCache(playerUid);
	}

	private static void TryRemovePlayerFromCache(long playerUid) {
		GameSession session = GameSession.GetCurrentSession();
		if(session == null) {
			return;
		}
		PlayerSystemCache playerCache = session.GetPlayerCache();
		// Only an existing entry is removed. A missing player or a missing session is ignored.
		if(playerCache.HasContainer(playerUid)) {
			playerCache.RemoveFromCache(playerUid);
		}
	}

	public void AddNotification(BelsaNex.ClientUnity.Net.Notifications.INotification notification) {
		Player player = Player.GetCurrentPlayer();
		Alliance alliance = player != null ? player.NetworkAlliance : null;
		if(alliance != null) {
			alliance.AddNotification((BelsaNex.ClientUnity.Data.Notification) notification);
		}
	}
}
