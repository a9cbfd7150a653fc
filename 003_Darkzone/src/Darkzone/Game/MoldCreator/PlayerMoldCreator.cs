using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator builds as PlayerMold.
    /// </summary>
    public class PlayerMoldCreator : MoldCreator<PlayerMold>
    {
        public PlayerMoldCreator() : base("player") { }
        public override PlayerMold Create() { return new PlayerMold(); }
        public override Type GetMoldClassType() { return typeof(PlayerMold); }
    }
}
