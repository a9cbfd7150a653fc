/*
 * Holds an invite between two players as GameData, built either from an AllianceInviteMold or
 * locally through Create. Every constructor ends in the two-argument one, so type and subtype come
 * from the caller, the mold, or the fixed alliance_invite pair.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    /// <summary>
    /// Represents information regarding a user <see cref="Player"/> request to join an alliance.
    /// </summary>
    public class AllianceInvite : GameData
    {
        public AllianceInvite (string type, string subtype) : base(type, subtype)
        {
        }

        public AllianceInvite () : this( "alliance_invite", "alliance_invite" )
        {
        }
        
        public AllianceInvite ( AllianceInviteMold invite ) : this( invite.type, invite.subtype )
        {
            TargetUniqueId = invite.target;
            SenderUniqueId = invite.sender;
            // The mold's decline_ts and created_ts become DeclineTime and CreatedTime unchanged.
            DeclineTime = invite.decline_ts;
            CreatedTime = invite.created_ts;
        }

        public long TargetUniqueId { get; set; }
        public long SenderUniqueId { get; set; }
        public long DeclineTime { get; set; }
        public long CreatedTime { get; set; }

        public static explicit operator AllianceInvite( AllianceInviteMold mold )
        {
            return mold == null ? null : new AllianceInvite( mold );
        }

        public bool IsDeclined()
        {
            // Zero, as Create sets it, and any negative value both count as not declined.
            return DeclineTime > 0;
        }

        public static AllianceInvite Create ( Player target, Player player )
        {
            // Goes through the parameterless constructor, so the invite gets the alliance_invite
            // type and subtype. Its creation time is the current server time in seconds. Both
            // target and player must be non-null.
            return new AllianceInvite {
                                          TargetUniqueId = target.UniqueId,
                                          SenderUniqueId = player.UniqueId,
                                          DeclineTime = 0,
                                          CreatedTime = TimerManager.GetServerTimeSeconds()
                                      };
        }
    }
}
