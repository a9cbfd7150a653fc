/*
 * Handles purchase levels: the base constructor gets the key "purchase_level", Create returns an
 * empty PurchaseLevelMold, and Convert casts a mold through PurchaseLevelMold to PurchaseLevel as
 * game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class PurchaseLevelMoldCreator : MoldCreator<PurchaseLevelMold>
    {
        public PurchaseLevelMoldCreator() : base("purchase_level") { }
        public override PurchaseLevelMold Create() { return new PurchaseLevelMold(); }
        public override GameData Convert(JsonGameMold mold) { return (PurchaseLevel)(PurchaseLevelMold)mold; }
        public override Type GetMoldClassType() { return typeof(PurchaseLevelMold); }
    }
}
