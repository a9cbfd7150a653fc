using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator builds as SaleMold.
    /// </summary>
    public class SaleMoldCreator : MoldCreator<SaleMold>
    {
        public SaleMoldCreator() : base("sale") { }
        public override SaleMold Create() { return new SaleMold(); }
        public override Type GetMoldClassType() { return typeof(SaleMold); }
    }
}
