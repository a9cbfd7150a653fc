/*
 * Supplies the MoldCreator base with territory handling: the base constructor gets the key
 * "territory", Create returns an empty TerritoryMold, and Convert casts a mold through
 * TerritoryMold to Territory.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class TerritoryMoldCreator : MoldCreator<TerritoryMold>
    {
        public TerritoryMoldCreator() : base("territory") { }
        public override TerritoryMold Create() { return new TerritoryMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Territory)(TerritoryMold)mold; }
        public override Type GetMoldClassType() { return typeof(TerritoryMold); }
    }
}
