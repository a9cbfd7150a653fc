/*
 * Handles realm relocation: the base constructor gets the key "relocate_realm", Create returns an
 * empty RelocateRealmMold, and Convert casts a mold through RelocateRealmMold to RelocateRealm as
 * game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class RelocateRealmMoldCreator : MoldCreator<RelocateRealmMold>
    {
        public RelocateRealmMoldCreator() : base("relocate_realm") { }
        public override RelocateRealmMold Create() { return new RelocateRealmMold(); }
        public override GameData Convert(JsonGameMold mold) { return (RelocateRealm)(RelocateRealmMold)mold; }
        public override Type GetMoldClassType() { return typeof(RelocateRealmMold); }
    }
}
