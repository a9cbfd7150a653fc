/*
 * Registers "alliance" with the base MoldCreator; Create returns a new empty AllianceMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class AllianceMoldCreator : MoldCreator<AllianceMold>
    {
        public AllianceMoldCreator() : base("alliance") { }
        public override AllianceMold Create()
        {
            return new AllianceMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(AllianceMold);
        }
    }
}
