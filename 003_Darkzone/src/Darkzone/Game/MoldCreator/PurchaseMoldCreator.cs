/*
 * Supplies the MoldCreator base with purchase handling: the base constructor gets the key
 * "purchase", Create returns an empty PurchaseMold, and Convert casts a mold through PurchaseMold
 * to Purchase.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class PurchaseMoldCreator : MoldCreator<PurchaseMold>
    {
        public PurchaseMoldCreator() : base("purchase") { }
        public override PurchaseMold Create() { return new PurchaseMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Purchase)(PurchaseMold)mold; }
        public override Type GetMoldClassType() { return typeof(PurchaseMold); }
    }
}
