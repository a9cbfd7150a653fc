/*
 * Supplies the MoldCreator base with sale handling: the base gets the key "sale", Create returns
 * an empty SaleMold, and Convert casts through SaleMold to Sale.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class SaleMoldCreator : MoldCreator<SaleMold>
    {
        public SaleMoldCreator() : base("sale") { }
        public override SaleMold Create() { return new SaleMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Sale)(SaleMold)mold; }
        public override Type GetMoldClassType() { return typeof(SaleMold); }
    }
}
