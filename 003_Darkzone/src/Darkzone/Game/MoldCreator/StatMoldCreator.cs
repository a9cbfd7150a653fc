/*
 * Supplies the MoldCreator base with stat handling: the base gets the key "stat", Create returns
 * an empty StatMold, and Convert casts through StatMold to Stat.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class StatMoldCreator : MoldCreator<StatMold>
    {
        public StatMoldCreator() : base("stat") { }
        public override StatMold Create() { return new StatMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Stat)(StatMold)mold; }
        public override Type GetMoldClassType() { return typeof(StatMold); }
    }
}
