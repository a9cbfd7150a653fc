using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator turns into
    /// RelocateRealmMold.
    /// </summary>
    public class RelocateRealmMoldCreator : MoldCreator<RelocateRealmMold>
    {
        public RelocateRealmMoldCreator() : base("relocate_realm") { }
        public override RelocateRealmMold Create() { return new RelocateRealmMold(); }
        public override Type GetMoldClassType() { return typeof(RelocateRealmMold); }
    }
}
