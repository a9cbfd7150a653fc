/*
 * Builds a client-side blocked-player record from its mold by copying the target id, the block
 * timestamp and the extra display name and icon, all of which stay settable afterwards.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class BlockedPlayer: GameData
    {
        public BlockedPlayer(string type, string subtype) : base(type, subtype)
        {
        }

        public BlockedPlayer(BlockedPlayerMold mold) : this(mold.type, mold.subtype)
        {
            Target = mold.target;
            BlockedTime = mold.blocked_ts;

            // additional fields
            _TargetName = mold._target_name;
            _TargetIcon = mold._target_icon;
        }

        public long Target { get; set; }
        public long BlockedTime { get; set; }
        public string _TargetName { get; set; }
        public int _TargetIcon { get; set; }

        public static explicit operator BlockedPlayer(BlockedPlayerMold mold)
        {
            // A null mold yields a null record, since the mold constructor reads its fields
            // directly.
            return mold == null ? null : new BlockedPlayer(mold);
        }
    }
}
