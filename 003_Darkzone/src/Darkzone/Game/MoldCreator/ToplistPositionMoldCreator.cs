using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator turns into
    /// ToplistPositionMold.
    /// </summary>
    public class ToplistPositionMoldCreator : MoldCreator<ToplistPositionMold>
    {
        public ToplistPositionMoldCreator() : base("toplist_position") { }
        public override ToplistPositionMold Create() { return new ToplistPositionMold(); }
        public override Type GetMoldClassType() { return typeof(ToplistPositionMold); }
    }
}
