using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator builds as StatMold.
    /// </summary>
    public class StatMoldCreator : MoldCreator<StatMold>
    {
        public StatMoldCreator() : base("stat") { }
        public override StatMold Create() { return new StatMold(); }
        public override Type GetMoldClassType() { return typeof(StatMold); }
    }
}
