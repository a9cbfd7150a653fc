/*
 * Registers "alliance_cache_level" with the base MoldCreator; Create returns a fresh empty
 * AllianceCacheLevelMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class AllianceCacheLevelMoldCreator : MoldCreator<AllianceCacheLevelMold>
    {
        public AllianceCacheLevelMoldCreator() : base("alliance_cache_level") { }
        public override AllianceCacheLevelMold Create()
        {
            return new AllianceCacheLevelMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(AllianceCacheLevelMold);
        }
    }
}
