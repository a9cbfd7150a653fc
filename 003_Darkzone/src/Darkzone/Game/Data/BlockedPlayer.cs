/*
 * Holds one blocked-player record as game data, built either from a type and subtype alone or from
 * a BlockedPlayerMold whose type, subtype, target, blocked timestamp, target name and icon are
 * copied across.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data {
    public class BlockedPlayer : GameData {
        public BlockedPlayer(string type, string subtype) : base(type, subtype) { }

        public BlockedPlayer(BlockedPlayerMold mold) : this(mold.type, mold.subtype) {
            this.Target = mold.target;
            this.BlockedTime = mold.blocked_ts;
            this._TargetName = mold._target_name;
            this._TargetIcon = mold._target_icon;
        }

        public long Target { get; set; }
        public long BlockedTime { get; set; }
        public string _TargetName { get; set; }
        public int _TargetIcon { get; set; }
    }
}
