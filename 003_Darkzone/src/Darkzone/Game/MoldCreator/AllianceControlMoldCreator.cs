/*
 * Registers "alliance_control" with the base MoldCreator; Create returns a new empty
 * AllianceControlMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class AllianceControlMoldCreator : MoldCreator<AllianceControlMold>
    {
        public AllianceControlMoldCreator() : base("alliance_control") { }
        public override AllianceControlMold Create()
        {
            return new AllianceControlMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(AllianceControlMold);
        }
    }
}
