/*
 * Builds a client-side friend record from its mold, with settable public fields. Three extra
 * values (target name, level and last-active time) are filled only by the mold constructor and
 * exposed read-only.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class Friend : GameData
    {
        /// <summary>
        /// Leaves the three extra values at their defaults: a null name, level 0 and time 0.
        /// </summary>
        public Friend(string type, string subtype) : base(type, subtype)
        {
        }

        public Friend(FriendMold mold) : this(mold.type, mold.subtype)
        {
            RealName = mold.real_name;
            FacebookId = mold.facebook_id;
            SteamId = mold.steam_id;
            Target = mold.target;
            LastCollectedTime = mold.last_collected_ts;
            Removed = mold.removed;

            // additional fields
            _target_name = mold._target_name;
            _target_level = mold._target_level;
            _last_active_ts = mold._last_active_ts;
        }

        public string RealName { get; set; }
        public string FacebookId { get; set; }
        public string SteamId { get; set; }
        public long Target { get; set; }
        public long LastCollectedTime { get; set; }
        public bool Removed { get; set; }

        // additional fields
        private string _target_name;
        private int _target_level;
        private long _last_active_ts;

        public string TargetName { get { return _target_name; } }
        public int TargetLevel { get { return _target_level; } }
        public long LastActiveTs { get { return _last_active_ts; } }

        public static explicit operator Friend(FriendMold mold)
        {
            // A null mold yields a null Friend instead of reaching the constructor, which would
            // dereference it.
            return mold == null ? null : new Friend(mold);
        }
    }
}
