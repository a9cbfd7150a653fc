using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// Factory registered under "nap_alliance"; creates empty NapAllianceMold instances for
    /// parsing.
    /// </summary>
    public class NapAllianceMoldCreator : MoldCreator<NapAllianceMold>
    {
        public NapAllianceMoldCreator() : base("nap_alliance") { }
        public override NapAllianceMold Create()
        {
            return new NapAllianceMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(NapAllianceMold);
        }
    }
}
