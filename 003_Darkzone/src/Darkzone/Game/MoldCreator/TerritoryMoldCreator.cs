using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator builds as
    /// TerritoryMold.
    /// </summary>
    public class TerritoryMoldCreator : MoldCreator<TerritoryMold>
    {
        public TerritoryMoldCreator() : base("territory") { }
        public override TerritoryMold Create() { return new TerritoryMold(); }
        public override Type GetMoldClassType() { return typeof(TerritoryMold); }
    }
}
