/*
 * Models an alliance on the client and validates what players may type for it. An Alliance is
 * filled from an AllianceMold, or made through Create, which also sets the uid, tag, name, power
 * and a member count of one. Its stats are computed as the base stat plus the stat of the cache
 * level reached by CacheXp, with relative buffs applied on top. AllianceCacheLevel,
 * AllianceHelpRequest and AllianceRank are its supporting records. Ranks are resolved from the
 * mold list by subtype or by position, and rank permissions gate the static CheckPermission
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Prerequisite;
using LibJsonSchema.Constraints;
using Darkzone.Game.Utils;

namespace Darkzone.Game.Data
{
	public class Alliance : GameData, INameable, IStatContainer
	{
		private UniqueIdObject uniqueId;

		public List<Notification> notifications;
		public List<Buff> buffs;
		public List<AllianceInvite> invites;
		public List<Stat> stats;
		public ReadOnlyCollection<AllianceCacheLevel> cacheLevels;
		public List<AllianceHelpRequest> helpRequests;
		public List<ChallengeContrib> challengeContrib;
		public List<ChallengePosition> challengePositions;
		public List<ToplistPosition> weeklyPositions;
		public List<NapAlliance> napAlliances;

		/// <summary>
		/// Alliance names must be 3 to 16 characters in total, enforced by the lookahead. They hold
		/// one to three alphanumeric words split by single whitespace: "Red Fox Clan" (12 chars)
		/// passes, while "ab" and "A  B" (double space) fail.
		/// </summary>
		public const string NamePattern = "^(?=.{3,16}$)[a-zA-Z0-9]+(\\s[a-zA-Z0-9]+)?(\\s[a-zA-Z0-9]+)?$";
		/// <summary>
		/// A tag is exactly 3 or 4 uppercase letters or digits, so "ABC1" passes and "abc" fails.
		/// </summary>
		public const string TagPattern = "^[A-Z0-9]{3,4}$";
		public const string DescriptionPattern = "^.{1,128}$";

		public const int PointsToCaptureTile = 1000;

		/// <summary>
		/// These backing fields are written only by the mold constructor and by Create, so their
		/// Network and Points getters expose server-supplied values.
		/// </summary>
		private int _memberCount;
		private int _maxMembers;
		private long _power;
		private bool _invited;
		private long _points;

		public string Tag { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public string MessageOfTheDay { get; set; }

		public string Language { get; set; }

		public long RealmUid { get; set; }

		public long CacheXp { get; set; }

		public long Channel { get; set; }

		public long CreatedTime { get; set; }

		public long Territory { get; set; }

		public long MessageOfTheDayChangedTime { get; set; }

		public int Icon { get; set; }

		public AllianceStatus Status { get; set; }

		public UniqueIdObject UID { get { return uniqueId; } }
		
		/// <summary>
		/// Created lazily by GetRallyCache and then reused for the life of this alliance.
		/// </summary>
		private AllianceRallyCache rallyCache;

		public static readonly string AllianceLocationActivatePermission = "activate_location";
		public static readonly string AllianceLocationTitlePermission = "activate_location_target";

		public int NetworkMemberCount
		{
			get
			{
				return _memberCount;
			}
			set
			{
				_memberCount = value;
			}
		}

		public int NetworkMaxMemberCount
		{
			get
			{
				return _maxMembers;
			}
		}

		public long NetworkPower
		{
			get
			{
				return _power;
			}
		}

		public bool InvitedPlayer
		{
			get
			{
				return _invited;
			}
			set
			{
				_invited = value;
			}
		}

		public long Points
		{
			get
			{
				return _points;
			}
		}

		/// <summary>
		/// Stays null when the mold has no buffs array, and GetStat then skips buff application.
		/// </summary>
		protected readonly BuffManager buffManager;

		public BuffManager BuffManager
		{
			get
			{
				return buffManager;
			}
		}

		public Alliance(string type, string subtype) : base(type, subtype)
		{
			notifications = new List<Notification>();
			buffs = new List<Buff>();
			invites = new List<AllianceInvite>();
			stats = new List<Stat>();
			helpRequests = new List<AllianceHelpRequest>();
			challengeContrib = new List<ChallengeContrib>();
			challengePositions = new List<ChallengePosition>();
			weeklyPositions = new List<ToplistPosition>();
			napAlliances = new List<NapAlliance>();

			// Read from the global GameManager at construction, so GameManager.Instance must be
			// set up before any Alliance is built. All cache-level methods walk this collection in
			// its stored order.
			cacheLevels = GameManager.Instance.InstanceManager.AllianceDataCache.GetAllianceCacheLevels();

			uniqueId = new UniqueIdObject();
		}

		public Alliance() : this("alliance", "alliance")
		{ }

		public Alliance(AllianceMold mold) : this(mold.type, mold.subtype)
		{
			// Without a uid in the mold, the UniqueIdObject stays empty, and GetRallyCache and
			// HasHelpRequests refuse to work until one is set.
			if (mold.hasUid)
			{
				uniqueId.SetUniqueId(mold.uid);
			}

			Tag = mold.tag;
			Name = mold.name;
			Description = mold.description;
			MessageOfTheDay = mold.motd;
			MessageOfTheDayChangedTime = mold.motd_changed_ts;
			Language = mold.language;

			CacheXp = mold.cache_xp;
			Icon = mold.icon;
			Status = (AllianceStatus)mold.status;
			Channel = mold.channel;
			CreatedTime = mold.created_ts;
			RealmUid = mold.realm;
			Territory = mold.territory;

			if (mold.notifications != null)
			{
				notifications.AddRange(mold.notifications);
			}

			CopyArrayToList<BuffMold, Buff>(mold.buffs, buffs);
			CopyArrayToList<AllianceInviteMold, AllianceInvite>(mold.invites, invites);
			CopyArrayToList<StatMold, Stat>(mold.stats, stats);
			CopyArrayToList<AllianceHelpRequestMold, AllianceHelpRequest>(mold.help_requests, helpRequests);
			CopyArrayToList<ChallengeContribMold, ChallengeContrib>(mold.challenge_contrib, challengeContrib);
			CopyArrayToList<ChallengePositionMold, ChallengePosition>(mold.challenge_positions, challengePositions);
			CopyArrayToList<ToplistPositionMold, ToplistPosition>(mold.weekly_positions, weeklyPositions);
			CopyArrayToList<NapAllianceMold, NapAlliance>(mold.nap_alliances, napAlliances);

			// Buffs reach both the plain buffs list and the BuffManager, which is the one GetStat
			// consults.
			if (mold.buffs != null)
			{
				buffManager = new BuffManager();
				buffManager.AddBuffs(mold.buffs);
			}

			_memberCount = mold._members_count;
			_maxMembers = mold.max_members;
			_power = mold._power;
			_invited = mold._invited;
			_points = mold._points;
		}


		/// <summary>
		/// Builds from the shared "alliance" mold and then overrides identity fields. The order
		/// matters: the mold constructor must run first so that stats exist when
		/// alliance_max_members is computed through GetStat. That computation includes cache-level
		/// and buff bonuses, and the result is truncated to int, or 0 when the stat is missing.
		/// </summary>
		public static Alliance Create(long uid, string tag, string name, string language, long power = 0)
		{
			AllianceMold mold = MoldManager.Get().GetMold<AllianceMold>("alliance");
			Alliance alliance = new Alliance(mold);
			alliance.uniqueId = new UniqueIdObject(uid);
			alliance.Tag = tag;
			alliance.Name = name;
			alliance.Language = language;
			alliance._power = power;
			alliance._memberCount = 1;
			Stat max_members = alliance.GetStat("alliance_max_members");
			alliance._maxMembers = max_members != null ? (int)max_members.CalculateValue() : 0;
			return alliance;
		}

		/// <summary>
		/// True only when the player exists, belongs to an alliance, has a rank, and that rank
		/// lists the permission subtype.
		/// </summary>
		public static bool CheckPermission(Player player, string permissionSubtype)
		{
			return player != null && player.allianceUID.HasUniqueId() && player.AllianceRank != null &&
				player.AllianceRank.HasPermission(permissionSubtype);
		}

		/// <summary>
		/// Requires both the location-title permission and a title whose subtype equals the
		/// mothership leader title. A player with the permission but no title, or a different one,
		/// is refused.
		/// </summary>
		public static bool CheckGrantRevokeTitlePermission(Player player)
		{
			if (!CheckPermission(player, Alliance.AllianceLocationTitlePermission))
			{
				return false;
			}
			string motherShipLeaderTitle = AllianceUtils.GetMotherShipLeaderTitle();
			if (player.Title == null || !player.Title.Subtype.Equals(motherShipLeaderTitle))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Declined invites count as absent, though GetInvite still returns them.
		/// </summary>
		public bool HasInvite(Player player)
		{
			AllianceInvite invite = GetInvite(player);
			return invite != null && !invite.IsDeclined();
		}

		/// <summary>
		/// Returns the first invite whose target matches the player's UniqueId. Null entries are
		/// skipped, and a null list gives null.
		/// </summary>
		public AllianceInvite GetInvite(Player player)
		{
			if (invites == null)
			{
				return null;
			}

			for (int i = 0; i < invites.Count; i++)
			{
				AllianceInvite allianceInvite = invites[i];
				if (allianceInvite != null && allianceInvite.TargetUniqueId == player.UniqueId)
				{
					return allianceInvite;
				}
			}

			return null;
		}

		/// <summary>
		/// The list is a public field that may have been set to null elsewhere, so it is recreated
		/// before adding. Duplicates are not checked.
		/// </summary>
		public void AddInvite(AllianceInvite allianceInvite)
		{
			if (invites == null)
			{
				invites = new List<AllianceInvite>();
			}

			invites.Add(allianceInvite);
		}

		/// <summary>
		/// Only the first invite matching the player is removed, so a duplicate entry would remain.
		/// </summary>
		public void RemoveInvite(Player player)
		{
			if (invites == null)
			{
				return;
			}

			for (int i = 0; i < invites.Count; i++)
			{
				AllianceInvite allianceInvite = invites[i];
				if (allianceInvite != null && allianceInvite.TargetUniqueId == player.UniqueId)
				{
					invites.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Linear scan over the non-aggression entries by alliance uid.
		/// </summary>
		public bool HasNapAlliance(long allianceUid)
		{
			for (int i = napAlliances.Count, ii = 0; ii < i; ii++)
			{
				if (allianceUid == napAlliances[ii].Alliance)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stamps the entry with the current server time in seconds. Adding an existing uid again
		/// creates a second entry, and RemoveNapAlliance deletes only the first match.
		/// </summary>
		public void AddNapAlliance(long allianceUid, string name, string tag, long realmUid)
		{
			NapAlliance alliance = new NapAlliance(allianceUid, TimerManager.GetServerTimeSeconds(), name, tag, realmUid);
			napAlliances.Add(alliance);
		}

		public void RemoveNapAlliance(long allianceUid)
		{
			for (int i = 0; i < napAlliances.Count; i++)
			{
				NapAlliance nap = napAlliances[i];
				if (nap.Alliance == allianceUid)
				{
					napAlliances.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Sums power over members and skips null entries; a null list gives 0. The current player,
		/// matched by reference, contributes the local Power value, while everyone else contributes
		/// the server-reported NetworkPower.
		/// </summary>
		public static long GetPower(List<Player> players)
		{
			if (players == null)
			{
				return 0;
			}

			long overallPower = 0;
			for (int i = 0, ii = players.Count; i < ii; i++)
			{
				Player player = players[i];
				if (player != null)
				{
					if (player != Player.GetCurrentPlayer())
					{
						overallPower += player.NetworkPower;
					}
					else
					{
						overallPower += player.Power;
					}
				}
			}

			return overallPower;
		}

		public UniqueIdObject GetUniqueIdObject()
		{
			return uniqueId;
		}

		/// <summary>
		/// The cache is built from the uid present at first call. Before a uid exists, it logs a
		/// warning and returns null on each call without caching anything.
		/// </summary>
		public AllianceRallyCache GetRallyCache()
		{
			if (!uniqueId.HasUniqueId())
			{
				LogUtils.LogWarning("Alliance does not yet have a unique id.");
				return null;
			}

			if (rallyCache == null)
			{
				rallyCache = new AllianceRallyCache(uniqueId.GetUniqueId());
			}

			return rallyCache;
		}

		public string GetName()
		{
			return Name;
		}

		/// <summary>
		/// Returns the index of the last level whose XpRequired is at or below CacheXp, stopping at
		/// the first unmet level. With levels [0, 100, 500] and CacheXp 250, indices 0 and 1 pass,
		/// index 2 breaks, and the result is 1. If even the first level is unmet, the result is
		/// still 0.
		/// </summary>
		public int GetAllianceCacheLevel()
		{
			int level = 0;
			for (int i = 0; i < cacheLevels.Count; i++)
			{
				AllianceCacheLevel allianceCacheLevel = cacheLevels[i];
				if (CacheXp >= allianceCacheLevel.XpRequired)
				{
					level = i;
				}
				else
				{
					break;
				}
			}

			return level;
		}

		/// <summary>
		/// Mirrors GetAllianceCacheLevel but returns the level object. The first level is always
		/// accepted even when CacheXp is below its requirement, so this is null only when
		/// cacheLevels is empty. With [0, 100, 500] and CacheXp 250, it returns the 100 level.
		/// </summary>
		public AllianceCacheLevel GetCurrentAllianceCache()
		{
			AllianceCacheLevel currentCache = null;

			for (int i = 0; i < cacheLevels.Count; i++)
			{
				AllianceCacheLevel cache = cacheLevels[i];
				if (currentCache == null || CacheXp >= cache.XpRequired)
				{
					currentCache = cache;
				}
				else
				{
					return currentCache;
				}
			}

			return currentCache;
		}

		/// <summary>
		/// Returns the first level whose XpRequired exceeds CacheXp. For example, CacheXp 250 with
		/// [0, 100, 500] gives the 500 level, and null means every level is reached.
		/// </summary>
		public AllianceCacheLevel GetNextAllianceCache()
		{
			for (int i = 0; i < cacheLevels.Count; i++)
			{
				AllianceCacheLevel cache = cacheLevels[i];
				if (CacheXp < cache.XpRequired)
				{
					return cache;
				}
			}

			return null;
		}

		public static bool IsValidName(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			// Control characters are rejected before the regex, so patterns do not have to exclude
			// them.
			if (StringUtils.ContainsControlCharacters(value))
			{
				return false;
			}

			if (!Regex.IsMatch(value, Alliance.NamePattern))
			{
				return false;
			}

			return true;
		}

		public static bool IsValidTag(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			if (StringUtils.ContainsControlCharacters(value))
			{
				return false;
			}

			if (!Regex.IsMatch(value, Alliance.TagPattern))
			{
				return false;
			}

			return true;
		}

		public static bool IsValidDescription(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			if (StringUtils.ContainsControlCharacters(value))
			{
				return false;
			}

			// Description length is bounded twice: by the schema constraint for "description" and
			// by the 1-128 regex. A value must satisfy both. A missing constraint makes every
			// description invalid.
			StringConstraint stringConstraint = GetConstraint("description");
			if (stringConstraint == null)
			{
				return false;
			}

			if (value.Length < stringConstraint.minLength || value.Length > stringConstraint.maxLength)
			{
				return false;
			}

			if (!Regex.IsMatch(value, Alliance.DescriptionPattern))
			{
				return false;
			}

			return true;
		}

		public static bool IsValidMotd(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			if (StringUtils.ContainsControlCharacters(value))
			{
				return false;
			}

			// The message of the day is limited only by the schema constraint's length range; no
			// pattern is applied.
			StringConstraint stringConstraint = GetConstraint("motd");
			if (stringConstraint == null)
			{
				return false;
			}

			if (value.Length < stringConstraint.minLength || value.Length > stringConstraint.maxLength)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the raw stored stat, unlike GetStat, which adds cache and buff bonuses.
		/// </summary>
		public Stat GetStatBySubtype(string subtype)
		{
			return stats.Get(subtype);
		}

		/// <summary>
		/// Reads the named constraint from the "alliance" schema document. The explicit cast throws
		/// InvalidCastException if that constraint is not a string constraint. A missing set is
		/// logged and yields null, which the validators treat as invalid.
		/// </summary>
		public static StringConstraint GetConstraint(string name)
		{
			LibJsonSchema.JsonConstraintSet constraint = MoldManager.Get().GetSchema().GetDocument("alliance").GetConstraintSet(name);
			if (constraint != null)
			{ 	
				return (StringConstraint)constraint.constraint;
			}

			LogUtils.LogError("Failed to find constraint [" + name + "]");
			return null;
		}

		public bool HasHelpRequests(Player player)
		{
			// If we aren't currently in an alliance, then there isn't an alliance data instance available to use functions
			// from. Additionally, prevent alliances that the current player isn't a member of from being used.
			if (player == null || !player.allianceUID.HasUniqueId() || !uniqueId.HasUniqueId() ||
				player.allianceUID.GetUniqueId() != uniqueId.GetUniqueId())
			{
				return false;
			}

			// If we have no help requests, there is nothing to check.
			if (helpRequests != null && helpRequests.Count > 0)
			{
				// Reached only for the player's own alliance with at least one request.
				return HasUnansweredHelp(player);
			}

			return false;
		}

		/// <summary>
		/// The predicate matches helper entries recorded for this player, so CanHelp reports true
		/// for requests this player neither made nor already helped with.
		/// </summary>
		private bool HasUnansweredHelp(Player player)
		{
			System.Predicate<AllianceHelp> predicate = delegate (AllianceHelp _help)
			{
				return player.UniqueId == _help.Player;
			};

			for (int i = 0; i < helpRequests.Count; i++)
			{
				AllianceHelpRequest request = helpRequests[i];
				if (request.CanHelp(player, predicate))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Builds a new Stat from the stored one, adds the same-subtype stat of the current cache
		/// level, then applies relative buffs. The result is null when the alliance has no base
		/// stat of that subtype, even if a cache level defines one.
		/// </summary>
		public Stat GetStat(string subtype)
		{
			Stat baseStat = stats.Get(subtype);
			if (baseStat == null)
			{
				return null;
			}

			Stat returnStat = new Stat(baseStat);

			AllianceCacheLevel cacheLevel = GetCurrentAllianceCache();
			if (cacheLevel != null)
			{
				returnStat.Add(cacheLevel.GetStat(subtype));
			}

			if (buffManager != null)
			{
				buffManager.ApplyRelativeBuffs(returnStat);
			}

			return returnStat;
		}

		public List<Notification> GetNotifications()
		{
			return notifications;
		}

		/// <summary>
		/// Besides storing locally, it mirrors the notification into the current player's
		/// controller cache when a controller exists.
		/// </summary>
		public void AddNotification(Notification notification)
		{
			notifications.Add(notification);
			Player player = Player.GetCurrentPlayer();
			if (player != null && player.Controller != null)
			{
				player.Controller.notificationCache.AddNotification(notification);
			}
		}
	}

	public class AllianceCacheLevel : GameData, IStatContainer
	{
		public List<Stat> stats;

		public AllianceCacheLevel(string type, string subtype) : base(type, subtype)
		{
			stats = new List<Stat>();
		}

		public AllianceCacheLevel(AllianceCacheLevelMold mold) : this(mold.type, mold.subtype)
		{
			// Level thresholds compared against Alliance.CacheXp by the cache-level methods.
			XpRequired = mold.xp_required;
			CopyArrayToList<StatMold, Stat>(mold.stats, stats);
		}

		public int XpRequired { get; set; }
		
		public Stat GetStat(string subtype)
		{
			return stats.Get(subtype);
		}
	}

	public class AllianceHelpRequest : GameData
	{
		public List<AllianceHelp> helpers;

		public AllianceHelpRequest(string type, string subtype) : base(type, subtype)
		{
			helpers = new List<AllianceHelp>();
		}

		public AllianceHelpRequest(AllianceHelpRequestMold mold) : this(mold.type, mold.subtype)
		{
			TargetSubtype = mold.target_subtype;
			Id = mold.id;
			Level = mold.level;
			Limit = mold.limit;
			Player = mold.player;
			CreatedTime = mold.created_ts;
			CopyArrayToList<AllianceHelpMold, AllianceHelp>(mold.helpers, helpers);
		}

		public string TargetSubtype { get; set; }
		public long Id { get; set; }
		public int Level { get; set; }
		public int Limit { get; set; }
		public long Player { get; set; }
		public long CreatedTime { get; set; }

		public override string ToString()
		{
			return "AllianceHelpRequest [TargetSubtype=" + TargetSubtype + ", Subtype=" + Subtype + ", Type=" + Type +
				", Id=" + Id + ", Level=" + Level + ", Limit=" + Limit + ", Player=" + Player + ", CreatedTime=" +
				CreatedTime + "]";
		}

		/// <summary>
		/// Only timers that allow alliance help are sent. The timer is wrapped as a boostable and
		/// handed to RequestHelpTask. A failed task is logged as a warning and reported as false.
		/// </summary>
		public static bool RequestHelp(ITimer timer)
		{
			// Ensure a timer is passed in that allows alliance help.
			if (timer != null && timer.IsAllianceHelpAllowed())
			{
				IBoost boostable = GameTimer.GetBoostable(timer);
				var task = new RequestHelpTask(boostable);
				if (task.Execute())
				{
					return true;
				}
				else
				{
					LogUtils.LogWarning("Alliance Help Failed");
				}
			}

			return false;
		}

		/// <summary>
		/// False for a null player or for the requester themself. Otherwise it is true when no
		/// helper entry satisfies the predicate, including when there are no helpers at all.
		/// </summary>
		public bool CanHelp(Player player, Predicate<AllianceHelp> helperPredicate)
		{
			if (player == null)
			{
				return false;
			}

			// This player's help request.
			if (Player == player.UniqueId)
			{
				return false;
			}

			// No helpers to predicate over.
			if (helpers == null || helpers.Count == 0)
			{
				return true;
			}

			// Predicate didn't find matching helper.
			if (!helpers.Exists(helperPredicate))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Matches help entries made by the current player; it reads GetCurrentPlayer directly
		/// instead of taking the player as an argument.
		/// </summary>
		public static bool AlreadyHelpedPredicate(AllianceHelp help)
		{
			Player player = Darkzone.Game.Data.Player.GetCurrentPlayer();
			return help.Player == player.UniqueId;
		}
	}

	public class AllianceRank : GameData, INameable
	{
		public List<AlliancePermission> permissions;

		public AllianceRank(string type, string subtype) : base(type, subtype)
		{
			permissions = new List<AlliancePermission>();
		}

		public AllianceRank(AllianceRankMold rank) : this(rank.type, rank.subtype)
		{
			Name = rank.name;
			Position = rank.position;
			CopyArrayToList<AlliancePermissionMold, AlliancePermission>(rank.permissions, permissions);
		}

		public string Name { get; set; }

		public int Position { get; set; }

		public static AllianceRank Create(string subtype)
		{
			AllianceRankMold mold = MoldManager.Get().GetMold<AllianceRankMold>(subtype);
			if (mold == null)
			{
				LogUtils.LogError("Unable to create rank of subtype: " + subtype);
				return null;
			}

			return new AllianceRank(mold);
		}

		/// <summary>
		/// A rank holds a permission when its permission list contains an entry with that subtype.
		/// </summary>
		public bool HasPermission(string permissionSubtype)
		{
			return permissions.Get(permissionSubtype) != null;
		}

		public static AllianceRank GetLeaderRank()
		{
			return GetRankBySubtype("leader");
		}

		public static AllianceRank GetColeaderRank()
		{
			return GetRankBySubtype("coleader");
		}

		/// <summary>
		/// Matches molds by subtype and converts the first match to a rank. It returns null when no
		/// mold list or match exists.
		/// </summary>
		public static AllianceRank GetRankBySubtype(string subtype)
		{
			MoldManager moldManager = MoldManager.Get();
			List<AllianceRankMold> molds = moldManager.GetMolds<AllianceRankMold>();

			if (molds == null)
			{
				return null;
			}

			for (int i = 0; i < molds.Count; i++)
			{
				AllianceRankMold mold = molds[i];

				if (mold.subtype.Equals(subtype))
				{
					return (AllianceRank)mold;
				}
			}

			return null;
		}

		/// <summary>
		/// Demote and Promote step one position down or up; at either end, GetRankAtPosition finds
		/// nothing and null is returned.
		/// </summary>
		public static AllianceRank Demote(AllianceRank allianceRank)
		{
			if (allianceRank == null)
			{
				return null;
			}

			return GetRankAtPosition(allianceRank.Position - 1);
		}

		public static AllianceRank Promote(AllianceRank allianceRank)
		{
			if (allianceRank == null)
			{
				return null;
			}

			return GetRankAtPosition(allianceRank.Position + 1);
		}

		public static AllianceRank GetRankAtPosition(int position)
		{
			MoldManager moldManager = MoldManager.Get();
			List<AllianceRankMold> molds = moldManager.GetMolds<AllianceRankMold>();

			if (molds == null)
			{
				return null;
			}

			for (int i = 0; i < molds.Count; i++)
			{
				AllianceRankMold mold = molds[i];

				// Molds whose type equals their subtype are skipped, so the base rank mold is
				// never returned for a position.
				if (mold.type.Equals(mold.subtype))
				{
					continue;
				}

				if (mold.position == position)
				{
					return (AllianceRank)mold;
				}
			}

			return null;
		}

		/// <summary>
		/// Equality uses Position alone, so two ranks at the same position are equal whatever their
		/// subtype or permissions. GetHashCode returns Position to stay consistent with this.
		/// </summary>
		public override bool Equals(Object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			AllianceRank allianceRank = obj as AllianceRank;
			if (allianceRank == null)
			{
				return false;
			}

			return Position == allianceRank.Position;
		}

		public override int GetHashCode()
		{
			return Position;
		}

		public string GetName()
		{
			return Name;
		}
	}
}
