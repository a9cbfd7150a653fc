/*
 * Supplies the MoldCreator base with player handling: the base constructor gets the key "player",
 * Create returns an empty PlayerMold, and Convert casts a mold through PlayerMold to Player.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class PlayerMoldCreator : MoldCreator<PlayerMold>
    {
        public PlayerMoldCreator() : base("player") { }
        public override PlayerMold Create() { return new PlayerMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Player)(PlayerMold)mold; }
        public override Type GetMoldClassType() { return typeof(PlayerMold); }
    }
}
