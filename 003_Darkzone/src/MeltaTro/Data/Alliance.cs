/*
 * Holds one alliance's data on the client and the static rules and lookups around alliances. It is
 * built from an AllianceMold, either by the constructor or by the explicit cast, or through Create
 * when only summary values are known. It holds the mold's lists (invites, help requests, challenge
 * data, nap alliances, notifications) and the cache XP. That XP is read against the ordered cache
 * levels shared from the alliance data cache. Static helpers check name, tag, description and
 * message-of-the-day input against regexes and schema constraints, check a player's rank
 * permissions, and sum member power. Help request removal and notification adds fire PlayerEvents
 * so listeners stay in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Interfaces;
using LibJsonSchema.Constraints;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Data.Task;

namespace MeltaTro.Data
{
    public class Alliance : GameData, INameable, IStatContainer
    {
        /// <summary>
        /// The lookahead caps the whole string at 3 to 16 characters. The rest allows one to three
        /// alphanumeric words, each pair split by exactly one whitespace character: "Red Fox Crew"
        /// passes, while "Red  Fox" (two spaces) and "Red-Fox" fail.
        /// </summary>
        public const string NamePattern = @"^(?=.{3,16}$)[a-zA-Z0-9]+(\s[a-zA-Z0-9]+)?(\s[a-zA-Z0-9]+)?$";
        /// <summary>
        /// Three or four characters, uppercase letters or digits only: "AB1" and "AB12" pass, "ab1"
        /// and "ABCDE" fail.
        /// </summary>
        public const string TagPattern = @"^[A-Z0-9]{3,4}$";
        /// <summary>
        /// One to 128 characters; since '.' does not match a newline, a line break anywhere fails
        /// the match.
        /// </summary>
        public const string DescriptionPattern = @"^.{1,128}$";

        public const int PointsToCaptureTile = 1000;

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
        public List<Notification> notifications;

        public List<AllianceInvite> invites;
        /// <summary>
        /// Assumed ordered by rising XpRequired: the cache level lookups stop at the first level
        /// not reached.
        /// </summary>
        public ReadOnlyCollection<AllianceCacheLevel> cacheLevels;
        public List<AllianceHelpRequest> helpRequests;
        public List<ChallengeContrib> challengeContrib;
        public List<ChallengePosition> challengePositions;
        public List<ToplistPosition> weeklyPositions;
        public List<NapAlliance> napAlliances;

        public UniqueIdObject UID
        {
            get { return uniqueId; }
        }

        public BuffManager BuffManager
        {
            get { return buffManager; }
        }
        protected readonly BuffManager buffManager;

        private UniqueIdObject uniqueId;

        private int _memberCount;
        public int NetworkMemberCount
        {
            get { return _memberCount; }
            set { _memberCount = value; }
        }

        private int _maxMembers;
        public int NetworkMaxMemberCount
        {
            get { return _maxMembers; }
        }

        private long _power;
        public long NetworkPower
        {
            get { return _power; }
        }

        private bool _invited;
        public bool InvitedPlayer
        {
            get { return _invited; }
            set { _invited = value; }
        }

        private long _points;
        public long Points
        {
            get { return _points; }
        }

        public Alliance(string type, string subtype) :
            base(type, subtype)
        {
            notifications = new List<Notification>();
            invites = new List<AllianceInvite>();
            helpRequests = new List<AllianceHelpRequest>();
            challengeContrib = new List<ChallengeContrib>();
            challengePositions = new List<ChallengePosition>();
            weeklyPositions = new List<ToplistPosition>();
            napAlliances = new List<NapAlliance>();
            // Every alliance takes its cache levels from GameManager's shared data cache, so that
            // cache must be ready before any Alliance is built.
            cacheLevels = GameManager.Instance.InstanceManager.AllianceDataCache.GetAllianceCacheLevels();
            uniqueId = new UniqueIdObject();
        }

        public Alliance()
            : this("alliance", "alliance")
        {
        }

        static public readonly string AllianceLocationActivatePermission = "activate_location";
        static public readonly string AllianceLocationTitlePermission = "activate_location_target";

        /// <summary>
        /// False for a null player, a player with no alliance uid, a player with no rank, or a rank
        /// lacking the permission subtype.
        /// </summary>
        public static bool CheckPermission(Player player, string permissionSubtype)
        {

            if( null == player
                || !player.allianceUID.HasUniqueId()
                || null == player.AllianceRank
                || !player.AllianceRank.HasPermission(permissionSubtype))
            {
                return false;
            }
            return true;
        }

    
        /// <summary>
        /// Needs the title-activation permission and also a player title whose subtype equals the
        /// mother ship leader title from AllianceUtils.
        /// </summary>
        public static bool CheckGrantRevokeTitlePermission(Player player)
        {
            if( !CheckPermission(player, AllianceLocationTitlePermission) ){ return false; }
            string motherShipTitle = AllianceUtils.GetMotherShipLeaderTitle();
            if( null == player.Title || !player.Title.Subtype.Equals(motherShipTitle) )
            {
                return false;
            }
            return true;
        }

        public Alliance(AllianceMold mold): 
            this(mold.type, mold.subtype)
        {
            // The uid is copied only when the mold carries one; otherwise the fresh empty
            // UniqueIdObject from the base constructor stays.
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
            // Notifications are added as they are, with no conversion, while the other arrays go
            // through CopyArrayToList into their data types.
            if (null != mold.notifications)
            {
                notifications.AddRange( mold.notifications);
            }

            CopyArrayToList<AllianceInviteMold, AllianceInvite>(mold.invites, invites);
            CopyArrayToList<AllianceHelpRequestMold, AllianceHelpRequest>(mold.help_requests, helpRequests);
            CopyArrayToList<ChallengeContribMold, ChallengeContrib>(mold.challenge_contrib, challengeContrib);
            CopyArrayToList<ChallengePositionMold, ChallengePosition>(mold.challenge_positions, challengePositions);
            CopyArrayToList<ToplistPositionMold, ToplistPosition>(mold.weekly_positions, weeklyPositions);
            CopyArrayToList<NapAllianceMold, NapAlliance>(mold.nap_alliances, napAlliances);

            _memberCount = mold._members_count;
            _maxMembers = mold.max_members;
            _power = mold._power;
            _invited = mold._invited;
            _points = mold._points;
        }
        /// <summary>
        /// A null mold gives null instead of an object, so callers can cast optional molds
        /// directly.
        /// </summary>
        public static explicit operator Alliance(AllianceMold mold)
        {
            if(null == mold)
            {
                return null;
            }

            return new Alliance(mold);
        }

        /// <summary>
        /// Starts from the "alliance" mold template and then overwrites the given fields. The
        /// member count is set to 1 and the uid object is replaced, so any uid in the template is
        /// discarded.
        /// </summary>
        public static Alliance Create(long uid, string tag, string name, string language, long power, int maxMembers)
        {
            AllianceMold allianceMold = MoldManager.Get().GetMold<AllianceMold>("alliance");
            Alliance alliance = new Alliance(allianceMold);
            alliance.uniqueId = new UniqueIdObject(uid);
            alliance.Tag = tag;
            alliance.Name = name;
            alliance.Language = language;
            alliance._power = power;
            alliance._memberCount = 1;
            alliance._maxMembers = maxMembers;

            return alliance;
        }

        /**
         * Gets the power of all players. Plus the power from the current player
         * This is not meant for Territory power
         */
        public static long GetPower(List<Player> players)
        {
            // A null list gives 0.
            if(null == players)
            {
                return 0;
            }

            long power = 0;
            for (int i = 0; i < players.Count; i++)
            {
                Player member = players[i];
                if (null == member)
                {
                    continue;
                }
                else if (member != Player.GetCurrentPlayer())
                {
                    power += member.NetworkPower;
                } else
                {
                    power += member.Power;
                }
            }

            return power;
        }

        /// <summary>
        /// Rejects null, empty and control-character input before the regex; the length limit comes
        /// from NamePattern alone.
        /// </summary>
        public static bool IsValidName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            if (StringUtils.ContainsControlCharacters(value))
            {
                return false;
            }

            if (!Regex.IsMatch(value, NamePattern))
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

            if (!Regex.IsMatch(value, TagPattern))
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

            // The length range comes from the "alliance" schema. A missing constraint fails
            // validation, and GetConstraint logs an error.
            StringConstraint constraint = GetConstraint("description");
            if (null == constraint)
            {
                return false;
            }

            if (value.Length < constraint.minLength || value.Length > constraint.maxLength)
            {
                return false;
            }

            // Both the schema range and the 1 to 128 pattern must hold, so the tighter of the two
            // wins.
            if (!Regex.IsMatch(value, DescriptionPattern))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike the description check, no regex is applied: only the schema length range from the
        /// "motd" constraint limits the text.
        /// </summary>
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

            StringConstraint constraint = GetConstraint("motd");
            if (null == constraint)
            {
                return false;
            }

            if (value.Length < constraint.minLength || value.Length > constraint.maxLength)
            {
                return false;
            }
            return true;
        }

        public static StringConstraint GetConstraint(string name)
        {
            // Reads the "alliance" document of the mold schema each call. A constraint set whose
            // constraint is not a StringConstraint makes the cast throw.
            var document = MoldManager.Get().GetSchema().GetDocument("alliance");
            var constraintSet = document.GetConstraintSet(name);
            if (null != constraintSet)
            {
                return (StringConstraint) constraintSet.constraint;
            }
            LogUtils.LogError("Failed to find constraint [" + name + "]");
            return null;
        }

        /// <summary>
        /// Only the first invite for the player is checked, so a declined first invite hides any
        /// later one.
        /// </summary>
        public bool HasInvite(Player player)
        {
            AllianceInvite invite = GetInvite(player);
            return null != invite && !invite.IsDeclined();
        }

        /// <summary>
        /// Null entries are skipped; the first invite whose target uid matches the player's uid is
        /// returned.
        /// </summary>
        public AllianceInvite GetInvite(Player player)
        {
            if (invites == null)
            {
                return null;
            }

            for (int i = 0; i < invites.Count; i++)
            {
                AllianceInvite invite = invites[i];
                if (invite == null)
                {
                    continue;
                }

                if (invite.TargetUniqueId == player.UniqueId)
                {
                    return invite;
                }

            }
            return null;
        }

        public void AddInvite(AllianceInvite allianceInvite)
        {
            if (invites == null)
            {
                invites = new List<AllianceInvite>();
            }

            invites.Add(allianceInvite);
        }

        /// <summary>
        /// Removes only the first matching invite and stops.
        /// </summary>
        public void RemoveInvite(Player player)
        {
            if (invites == null)
            {
                return;
            }

            for (int i = 0; i < invites.Count; i++)
            {
                AllianceInvite invite = invites[i];
                if (null == invite)
                {
                    continue;
                }

                if (invite.TargetUniqueId == player.UniqueId)
                {
                    invites.RemoveAt(i);
                    return;
                }

            }
        }


        public bool HasNapAlliance(long allianceUid)
        {
            // The first loop variable holds the list size and the second is the index, so this is
            // a plain forward scan by alliance uid.
            for( int i = napAlliances.Count, count = 0; count < i; ++count)
            {
                if( allianceUid == napAlliances[count].Alliance )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stamps the entry with the current server time. No duplicate check is made, so two calls
        /// leave two entries, and RemoveNapAlliance takes out only the first.
        /// </summary>
        public void AddNapAlliance( long allianceUid, string name, string tag, long realmUid)
        {
            NapAlliance nap = new NapAlliance(allianceUid, TimerManager.GetServerTimeSeconds(), name, tag, realmUid);
            napAlliances.Add(nap);
        }

        public void RemoveNapAlliance(long allianceUid)
        {
            for( int i = 0; i < napAlliances.Count; i++)
            {
                NapAlliance nap = napAlliances[i];
                if( nap.Alliance == allianceUid)
                {
                    napAlliances.RemoveAt(i);
                    return;
                }
            }
        }

        public UniqueIdObject GetUniqueIdObject()
        {
            return uniqueId;
        }

        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// Returns the index of the highest level reached, stopping at the first unreached one.
        /// With XpRequired 0, 500 and 1500 and CacheXp 700, indices 0 and 1 pass and 2 breaks,
        /// giving 1. An empty list or an unreached first level gives 0.
        /// </summary>
        public int GetAllianceCacheLevel()
        {
            int level = 0;
            for (int i = 0; i < cacheLevels.Count; i++)
            {
                AllianceCacheLevel cacheLevel = cacheLevels[i];

                if(CacheXp >= cacheLevel.XpRequired)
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

        public AllianceCacheLevel GetCurrentAllianceCache()
        {
            AllianceCacheLevel cacheLevel = null;
            for (int i = 0; i < cacheLevels.Count; i++)
            {
                AllianceCacheLevel tempCacheLevel = cacheLevels[i];
                // The first level is always taken, even if not reached, so the result is null only
                // when cacheLevels is empty. With levels at 0, 500 and 1500 and 700 XP, the result
                // is the 500 level.
                if( null == cacheLevel || CacheXp >= tempCacheLevel.XpRequired)
                {
                    cacheLevel = tempCacheLevel;
                }
                else
                {
                    return cacheLevel;
                }
            }
            return cacheLevel;
        }

        /// <summary>
        /// The first level still above CacheXp, so 700 XP against 0, 500 and 1500 gives the 1500
        /// level. Null once every level is reached.
        /// </summary>
        public AllianceCacheLevel GetNextAllianceCache()
        {
            for( int i = 0; i < cacheLevels.Count; i++)
            {
                AllianceCacheLevel temp = cacheLevels[i];
                if( CacheXp < temp.XpRequired)
                {
                    return temp;
                }
            }
            return null;
        }

        public bool HasHelpRequests(Player player)
        {
            // The player must belong to this alliance, meaning both uids are set and equal;
            // otherwise the requests are not reported at all.
            if( (null == player) || !player.allianceUID.HasUniqueId() || !uniqueId.HasUniqueId() || player.allianceUID.GetUniqueId() != uniqueId.GetUniqueId())
            {
                return false;
            }

            if ((this.helpRequests != null && this.helpRequests.Count > 0) && this.HasUnansweredHelp(player))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// The player argument is not consulted; the result depends only on the list being
        /// non-empty.
        /// </summary>
        public bool HasAnyHelpRequests(Player player)
        {
            if( (this.helpRequests != null && this.helpRequests.Count > 0))
            {
                return true;
            }
            return false;
        }

        public bool HasUnansweredHelp(Player player)
        {
            // The predicate captures the player, so CanHelp can ask whether this player is already
            // among a request's helpers.
            Predicate<AllianceHelp> alreadyHelpedPredicate = delegate(AllianceHelp help) {
                return player.UniqueId == help.Player;
            };
            for(int i = 0; i < helpRequests.Count; i++)
            {
                AllianceHelpRequest request = helpRequests[i];
                // True for a request the player can still help with: not their own, below the
                // helper limit, and not yet helped by them.
                if(request.CanHelp(player, alreadyHelpedPredicate))
                {
                    return true;
                }
                // A request the player made counts too, so their own open requests also yield
                // true.
                if( request.Player == player.UniqueId)
                {
                    return true;
                }
            }
            return false;
        }

        /*
         * Must be a value zero or larger to have any effect
         */
        public void RemoveHelpRequest(long helpRequestId)
        {
            if (helpRequestId < 0)
            {
                return;
            }

            // Walks backwards so RemoveAt does not shift entries not yet visited. Every request
            // with the id is removed, and each removal fires its own HelpRemove event.
            for (int i = (helpRequests.Count-1); i >= 0; i--)
            {
                AllianceHelpRequest helpRequest = helpRequests[i];
                if(helpRequest.Id == helpRequestId)
                {
                    helpRequests.RemoveAt(i);
                    PlayerEvents.FireAllianceEvent(new AllianceNumberEventArgs(this, AllianceEventType.HelpRemove, helpRequest.Id));
                }
            }
        }

        /// <summary>
        /// Stats come from the current cache level only. With no cache levels the result is null,
        /// and a missing subtype is handled by AllianceCacheLevel.GetStat.
        /// </summary>
        public Stat GetStat(string subtype)
        {
            AllianceCacheLevel cacheLevel = this.GetCurrentAllianceCache();
            if(null != cacheLevel)
            {
                return cacheLevel.GetStat(subtype);
            }

            return null;
        }

        public List<Notification> GetNotifications()
        {
            return notifications;
        }

        /// <summary>
        /// The notification is stored before the event fires, so listeners that read
        /// GetNotifications see it.
        /// </summary>
        public void AddNotification (Notification notification)
        {
            notifications.Add(notification);
            PlayerEvents.FireNotificationEvent(NotificationEventArgs.CreateNotificationAdded(notification));
        }
    }
}
