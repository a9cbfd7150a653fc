/*
 * Holds an alliance as read from JSON. It carries identity and text (uid, tag, name, description,
 * message of the day, language), state numbers such as status, faction, realm, power and points,
 * and nested collections: invites, help requests, cache levels, challenge data, counters,
 * notifications and non-aggression pact partners. OnParseKey maps each recognised key to one field
 * and accepts several spellings for member count, maximum members and power. It hands nested
 * arrays to ParseBaseObjectArray, so each element becomes its own mold. CloneNew yields an empty
 * alliance, DoClone copies every field, and GetName exposes the parsed name through INameable.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data.Interfaces;
using JetBrains.Annotations;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   /// <summary>
   /// Guild denotes a group of players with combined power and a similar interest like competing for achievements.
   /// </summary>
   public class AllianceMold : JsonGameMold, INameable {
      public long uid;
      /// <summary>
      /// Set to true only when a "uid" key is parsed, so a parsed uid of 0 can be told apart from
      /// an alliance whose JSON had no uid.
      /// </summary>
      public bool hasUid;
      public String tag;
      public String name;
      public String description;
      public String motd;
      public long motd_changed_ts;
      public String language;
      public int icon;

      /// <summary>Alliance.STATUS_* Determines if display in list (visible) and if invites / join requests are accepted</summary>
      public int status;
      public int faction;
      public long realm;
      public long cache_xp;
      public long channel;
      public long created_ts;
      public long last_updated_ts;
      public long territory;
      public ChallengePositionMold[] challenge_positions;
      public ChallengeContribMold[] challenge_contrib;
      public CounterMold[] counters;
      /// <summary>
      /// Unlike the other collections this is a List, built by Notification.ParseNotifications
      /// rather than ParseBaseObjectArray.
      /// </summary>
      public List<Notification> notifications;
      public AllianceInviteMold[] invites;
      public AllianceCacheLevelMold[] cache_levels;
      public AllianceHelpRequestMold[] help_requests;
      public ToplistPositionMold[] weekly_positions;
      /// <summary>Other alliances that have an active Non-Aggression Pact with this alliance. Readonly.</summary>
      public NapAllianceMold[] nap_alliances;
      /// <summary>Readonly Number of members of this alliance</summary>
      [UsedImplicitly] public int _members_count;
      /// <summary>
      /// Copied by DoClone along with the other fields.
      /// </summary>
      public int max_members;
      /// <summary>Readonly Power of the alliance</summary>
      public long _power;
      /// <summary>Readonly. If the local player (vs the real player) has an invitation from this alliance</summary>
      public bool _invited;
      /// <summary>Points this alliance has in the leaderboard</summary>
      public long _points;
      /// <summary>
      /// Filled only from the underscored keys and kept apart from tag and name; parsing one pair
      /// never touches the other.
      /// </summary>
      public String _alliance_tag;
      public String _alliance_name;
      /// <summary>
      /// Each of these cached values is filled only from the key of exactly the same name; none of
      /// them has an alias.
      /// </summary>
      public long toplist13_cached_value;
      public long toplist15_cached_value;
      public long toplist16_cached_value;
      public long toplist17_cached_value;
      public long toplist18_cached_value;

      public AllianceMold() : base("alliance") { }

      /// <summary>
      /// Returns a blank alliance built by the parameterless constructor. No field values are
      /// carried over, unlike DoClone.
      /// </summary>
      public override JsonGameMold CloneNew() {
         return new AllianceMold();
      }

      /// <summary>
      /// Returns null until a "name" key has been parsed. _alliance_name is not consulted.
      /// </summary>
      public String GetName() {
         return name;
      }

      /// <summary>
      /// Shallow copy: arrays and the notifications list are shared with the source. max_members is
      /// among the copied fields.
      /// </summary>
      protected override object DoClone() {
         return new AllianceMold {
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
            faction = faction,
            realm = realm,
            channel = channel,
            created_ts = created_ts,
            last_updated_ts = last_updated_ts,
            notifications = notifications,
            invites = invites,
            cache_levels = cache_levels,
            hasUid = hasUid,
            _members_count = _members_count,
            max_members = max_members,
            _power = _power,
            _invited = _invited,
            _points = _points,
            _alliance_name = _alliance_name,
            _alliance_tag = _alliance_tag,
            toplist13_cached_value = toplist13_cached_value,
            toplist15_cached_value = toplist15_cached_value,
            toplist16_cached_value = toplist16_cached_value,
            toplist17_cached_value = toplist17_cached_value,
            toplist18_cached_value = toplist18_cached_value,
            help_requests = help_requests,
            weekly_positions = weekly_positions,
            territory = territory,
            challenge_contrib = challenge_contrib,
            challenge_positions = challenge_positions,
            counters = counters,
            nap_alliances = nap_alliances
         };
      }

      /// <summary>
      /// Handles one key per call and writes only that key's field. A key that arrives twice simply
      /// overwrites, and unknown keys leave their fields at the defaults (0, false or null).
      /// </summary>
      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         switch (key) {
            // Direct casts such as (String) and (int) rely on LitJson's explicit conversions, so
            // these keys expect a node of the matching type. Id and timestamp keys go through
            // GetLong instead.
            case "tag": tag = (String)value; break;
            case "name": name = (String)value; break;
            // A null node yields a null description or motd without any call on it. tag, name and
            // language use a bare cast with no such check.
            case "description": description = value != null ? value.GetString(true) : null; break;
            case "motd": motd = value != null ? value.GetString(true) : null; break;
            case "motd_changed_ts": motd_changed_ts = value.GetLong(); break;
            case "language": language = (String)value; break;
            case "uid":
               uid = value.GetLong();
               hasUid = true;
               break;
            case "cache_xp":
               cache_xp = value.GetLong();
               break;
            case "icon": icon = (int)value; break;
            case "status": status = (int)value; break;
            case "faction": faction = (int)value; break;
            case "channel":
               channel = value.GetLong();
               break;
            case "created_ts": created_ts = value.GetLong(); break;
            case "last_updated_ts": last_updated_ts = value.GetLong(); break;

            // The true flag is passed to Notification.ParseNotifications and is not examined here.
            case "notifications": notifications = Notification.ParseNotifications(value, true); break;
            // This and the other array keys below turn a JSON array into molds of the named type
            // through ParseBaseObjectArray, using this alliance's mold manager and isMold flag.
            case "invites": invites = value.ParseBaseObjectArray<AllianceInviteMold>(moldManager, isMold); break;
            case "cache_levels": cache_levels = value.ParseBaseObjectArray<AllianceCacheLevelMold>(moldManager, isMold); break;
            case "members":   //we accept "members" and the other variants of it to have JSON responses look more consistent
            case "_members":
            case "_members_count":
               _members_count = (int)value;
               break;
            // Aliases land in one field, so the later key in parse order wins. For example,
            // "members": 20 followed by "_members_count": 25 leaves _members_count at 25, and the
            // same holds for max_members and power.
            case "max_members":
            case "_max_members":
               max_members = (int)value;
               break;
            case "power":
            case "_power":
               _power = value.GetLong();
               break;
            case "_points":
               _points = value.GetLong();
               break;
            case "_invited":
               _invited = value.GetBoolean();
               break;
            case "_alliance_name":
               _alliance_name = value.GetString();
               break;
            case "_alliance_tag":
               _alliance_tag = value.GetString();
               break;
            case "realm":
               realm = value.GetLong();
               break;
            case "help_requests":
               help_requests = value.ParseBaseObjectArray<AllianceHelpRequestMold>(moldManager, isMold);
               break;
            case "challenge_contrib":
               challenge_contrib = value.ParseBaseObjectArray<ChallengeContribMold>(moldManager, isMold);
               break;
            case "territory":
               territory = value.GetLong();
               break;
            case "challenge_positions":
               challenge_positions = value.ParseBaseObjectArray<ChallengePositionMold>(moldManager, isMold);
               break;
            case "weekly_positions":
               weekly_positions = value.ParseBaseObjectArray<ToplistPositionMold>(moldManager, isMold);
               break;
            case "nap_alliances":
               nap_alliances = value.ParseBaseObjectArray<NapAllianceMold>(moldManager, isMold);
               break;
            case "counters":
               counters = value.ParseBaseObjectArray<CounterMold>(moldManager, isMold);
               break;
            case "toplist13_cached_value":
               toplist13_cached_value = value.GetLong();
               break;
            case "toplist15_cached_value":
               toplist15_cached_value = value.GetLong();
               break;
            case "toplist16_cached_value":
               toplist16_cached_value = value.GetLong();
               break;
            case "toplist17_cached_value":
               toplist17_cached_value = value.GetLong();
               break;
            case "toplist18_cached_value":
               toplist18_cached_value = value.GetLong();
               break;
         }
      }
   }
}
