/*
 * Registers "nap_alliance" and creates empty NapAllianceMold instances. Convert first downcasts
 * the given mold to NapAllianceMold, so a mold of any other type throws InvalidCastException, then
 * casts it to NapAlliance.
 */
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

namespace BelsaNex.ClientUnity.Data
{
    public class NapAllianceMoldCreator : MoldCreator<NapAllianceMold>
    {
        public NapAllianceMoldCreator() : base("nap_alliance") { }
        public override NapAllianceMold Create()
        {
            return new NapAllianceMold();
        }

        public override GameData Convert(JsonGameMold mold) { return (NapAlliance)(NapAllianceMold)mold; }
        public override Type GetMoldClassType()
        {
            return typeof(NapAllianceMold);
        }
    }
}
