/*
 * Holds one alliance's data as read from JSON and turns it into an Alliance game object.
 * OnParseKey fills the public fields one key at a time and ignores keys it does not match. Nested
 * arrays are parsed through ParseBaseObjectArray, which receives this instance's isMold flag.
 * Convert then passes the filled instance to the explicit Alliance cast, which wraps it in a new
 * Alliance. CloneNew returns a blank AllianceMold, while DoClone copies every field into a new
 * one.
 */
namespace Darkzone.Game.Data.Json
{
    using System.Collections.Generic;
    using BelsaNex.ClientUnity.Data;
    using LitJson;
    using BelsaNex.ClientUnity.Data.Interfaces;

    public class AllianceMold : JsonGameMold, INameable
    {
        #region Variables

        public long uid;
        /// <summary>
        /// hasUid becomes true only when a "uid" key is parsed. This separates a uid key whose
        /// value reads as 0 (uid 0, hasUid true) from a payload with no "uid" key at all (uid 0,
        /// hasUid false).
        /// </summary>
        public bool hasUid;
        public string tag;
        public string name;
        public string description;
        public string motd;
        public long motd_changed_ts;
        public string language;
        public int icon;
        public int status;
        public long realm;
        public long cache_xp;
        public long channel;
        public long created_ts;
        public long territory;
        public ChallengePositionMold[] challenge_positions;
        public ChallengeContribMold[] challenge_contrib;
        public List<Notification> notifications;
        public BuffMold[] buffs;
        public AllianceInviteMold[] invites;
        public StatMold[] stats;
        public AllianceCacheLevelMold[] cache_levels;
        public AllianceHelpRequestMold[] help_requests;
        public ToplistPositionMold[] weekly_positions;
        public NapAllianceMold[] nap_alliances;

        #region Virtual properties

        /// <summary>
        /// These underscore fields can be filled from more than one key spelling in OnParseKey. For
        /// example, _power accepts both "power" and "_power".
        /// </summary>
        public int _members_count;
        public int max_members;
        public long _power;
        public bool _invited;
        public long _points;

        #endregion Virtual properties

        #endregion Variables

        public AllianceMold()
            : base("alliance")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new AllianceMold();
        }

        protected override object DoClone()
        {
            // Only the object references are copied, so arrays, the notifications list and nested
            // molds stay shared between the original and the clone.
            return new AllianceMold
            {
                tag = tag,
                name = name,
                description = description,
                motd = motd,
                motd_changed_ts = motd_changed_ts,
                language = language,
                uid = uid,
                cache_xp = cache_xp,
                icon = icon,
                status = status,
                realm = realm,
                channel = channel,
                created_ts = created_ts,
                notifications = notifications,
                buffs = buffs,
                invites = invites,
                stats = stats,
                cache_levels = cache_levels,
                hasUid = hasUid,
                _members_count = _members_count,
                max_members = max_members,
                _power = _power,
                _invited = _invited,
                _points = _points,
                help_requests = help_requests,
                weekly_positions = weekly_positions,
                challenge_contrib = challenge_contrib,
                territory = territory,
                challenge_positions = challenge_positions,
                nap_alliances = nap_alliances,
            };
        }

        /// <summary>
        /// Goes through the explicit cast below. Since this is never null here, the cast's null
        /// branch cannot apply and a new Alliance is always built.
        /// </summary>
        public override GameData Convert()
        {
            return (Alliance)this;
        }

        /// <summary>
        /// Casting a null AllianceMold gives a null Alliance instead of an exception, so callers
        /// can cast a possibly missing mold without checking it first.
        /// </summary>
        public static explicit operator Alliance(AllianceMold allianceData)
        {
            if (allianceData == null)
            {
                return null;
            }
            return new Alliance(allianceData);
        }

        /// <summary>
        /// A key with no matching case is ignored. A repeated key, or two aliases of one field,
        /// overwrites the field with whichever value is parsed last.
        /// </summary>
        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "tag":
                    tag = (string)value;
                    break;
                case "name":
                    name = (string)value;
                    break;
                case "description":
                    // description and motd check the JsonData for null first. A null value stores
                    // null without reaching GetString.
                    description = value != null ? value.GetString() : null;
                    break;
                case "motd":
                    motd = value != null ? value.GetString() : null;
                    break;
                case "motd_changed_ts":
                    motd_changed_ts = value.GetLong();
                    break;
                case "language":
                    language = (string)value;
                    break;
                case "uid":
                    uid = value.GetLong();
                    hasUid = true;
                    break;
                case "cache_xp":
                    cache_xp = value.GetLong();
                    break;
                case "icon":
                    icon = (int)value;
                    break;
                case "status":
                    status = (int)value;
                    break;
                case "channel":
                    channel = value.GetLong();
                    break;
                case "created_ts":
                    created_ts = value.GetLong(false);
                    break;
                case "notifications":
                    notifications = Notification.ParseNotifications(value);
                    break;
                case "buffs":
                    // The isMold flag is passed into each nested parse, so child molds are parsed
                    // with the same flag as this alliance.
                    buffs = value.ParseBaseObjectArray<BuffMold>(isMold);
                    break;
                case "invites":
                    invites = value.ParseBaseObjectArray<AllianceInviteMold>(isMold);
                    break;
                case "stats":
                    // stats and cache_levels hand their current field value to
                    // ParseBaseObjectArray. buffs and invites name the element type as a type
                    // argument instead.
                    stats = value.ParseBaseObjectArray(stats, isMold);
                    break;
                case "cache_levels":
                    cache_levels = value.ParseBaseObjectArray(cache_levels, isMold);
                    break;
                
                // Counting fields
                case "members":
                case "_members":
                case "_members_count":
                    // Three spellings feed _members_count, so the field is filled whichever of
                    // them the payload uses. If more than one is present, the last one parsed
                    // wins.
                    _members_count = (int)value;
                    break;
                // max_members has no leading underscore itself, yet both "max_members" and
                // "_max_members" fill it.
                case "max_members":
                case "_max_members":
                    max_members = (int)value;
                    break;
                case "power":
                case "_power":
                    // "power" and "_power" both land here, while _points accepts only its
                    // underscored key.
                    _power = value.GetLong();
                    break;
                case "_points":
                    _points = value.GetLong();
                    break;
                case "_invited":
                    _invited = value.GetBoolean();
                    break;
                case "realm":
                    realm = value.GetLong();
                    break;
                case "help_requests":
                    help_requests = value.ParseBaseObjectArray<AllianceHelpRequestMold>(isMold);
                    break;
                case "challenge_contrib":
                    challenge_contrib = value.ParseBaseObjectArray<ChallengeContribMold>(isMold);
                    break;
                case "territory":
                    territory = value.GetLong();
                    break;
                case "challenge_positions":
                    challenge_positions = value.ParseBaseObjectArray<ChallengePositionMold>(isMold);
                    break;
                case "weekly_positions":
                    weekly_positions = value.ParseBaseObjectArray<ToplistPositionMold>(isMold);
                    break;
                case "nap_alliances":
                    // nap_alliances passes an explicit null first argument along with the type
                    // argument. This is a third call shape beside the type-only form and the
                    // field-passing form used above.
                    nap_alliances = value.ParseBaseObjectArray<NapAllianceMold>(null, isMold);
                    break;
            }
        }

        /// <summary>
        /// Satisfies INameable by returning the raw name field. It stays null until a "name" key is
        /// parsed.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
