/*
 * Handles toplist positions: the base constructor gets the key "toplist_position", Create returns
 * an empty ToplistPositionMold, and Convert casts a mold through ToplistPositionMold to
 * ToplistPosition as game data for callers.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class ToplistPositionMoldCreator : MoldCreator<ToplistPositionMold>
    {
        public ToplistPositionMoldCreator() : base("toplist_position") { }
        public override ToplistPositionMold Create() { return new ToplistPositionMold(); }
        public override GameData Convert(JsonGameMold mold) { return (ToplistPosition)(ToplistPositionMold)mold; }
        public override Type GetMoldClassType() { return typeof(ToplistPositionMold); }
    }
}
