/*
 * Registers "alliance_help_request" with the base MoldCreator; Create returns a new empty
 * AllianceHelpRequestMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class AllianceHelpRequestMoldCreator : MoldCreator<AllianceHelpRequestMold>
    {
        public AllianceHelpRequestMoldCreator() : base("alliance_help_request") { }
        public override AllianceHelpRequestMold Create()
        {
            return new AllianceHelpRequestMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(AllianceHelpRequestMold);
        }
    }
}
