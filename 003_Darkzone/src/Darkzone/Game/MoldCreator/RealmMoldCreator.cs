/*
 * Supplies the MoldCreator base with realm handling: the base constructor gets the key "realm",
 * Create returns an empty RealmMold, and Convert casts a mold through RealmMold to Realm.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class RealmMoldCreator : MoldCreator<RealmMold>
    {
        public RealmMoldCreator() : base("realm") { }
        public override RealmMold Create() { return new RealmMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Realm)(RealmMold)mold; }
        public override Type GetMoldClassType() { return typeof(RealmMold); }
    }
}
