/*
 * Registers "alliance_invite" with the base MoldCreator; Create returns a new empty
 * AllianceInviteMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class AllianceInviteMoldCreator : MoldCreator<AllianceInviteMold>
    {
        public AllianceInviteMoldCreator() : base("alliance_invite") { }
        public override AllianceInviteMold Create()
        {
            return new AllianceInviteMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(AllianceInviteMold);
        }
    }
}
