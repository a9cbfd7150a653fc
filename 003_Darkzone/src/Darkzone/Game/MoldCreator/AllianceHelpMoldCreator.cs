/*
 * Registers "alliance_help" with the base MoldCreator; Create returns a new empty AllianceHelpMold
 * and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class AllianceHelpMoldCreator : MoldCreator<AllianceHelpMold>
    {
        public AllianceHelpMoldCreator() : base("alliance_help") { }
        public override AllianceHelpMold Create()
        {
            return new AllianceHelpMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(AllianceHelpMold);
        }
    }
}
