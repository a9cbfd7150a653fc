/*
 * Holds an alliance invitation between two players, built either from a mold or fresh through
 * Create. Create uses the parameterless constructor, sets DeclineTime to zero and stamps
 * CreatedTime from the server clock.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using LibJsonSchema;
using LitJson;

namespace Darkzone.Game.Data
{
    public class AllianceInvite : GameData
    {
        public AllianceInvite(string type, string subtype) : base(type, subtype) { }

        /// <summary>
        /// Fixes type and subtype to alliance_invite so that Create can build an invite with an
        /// object initializer.
        /// </summary>
        public AllianceInvite()
            : this("alliance_invite", "alliance_invite") { }
        
        public AllianceInvite(AllianceInviteMold invite) : this(invite.type, invite.subtype)
        {
            TargetUniqueId = invite.target;
            SenderUniqueId = invite.sender;
            DeclineTime = invite.decline_ts;
            CreatedTime = invite.created_ts;
        }

        public long TargetUniqueId { get; set; }
        public long SenderUniqueId { get; set; }
        public long DeclineTime { get; set; }
        public long CreatedTime { get; set; }

        public bool IsDeclined()
        {
            // Any positive DeclineTime counts as declined, so a fresh invite from Create, with 0,
            // stays open.
            return DeclineTime > 0;
        }

        /// <summary>
        /// UniqueId is read from both arguments, so neither may be null.
        /// </summary>
        public static AllianceInvite Create(Player target, Player player)
        {
            return new AllianceInvite
            {
                TargetUniqueId = target.UniqueId,
                SenderUniqueId = player.UniqueId,
                DeclineTime = 0L,
                CreatedTime = TimerManager.GetServerTimeSeconds()
            };
        }
    }
}
