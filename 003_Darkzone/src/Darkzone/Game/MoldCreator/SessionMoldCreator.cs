using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator builds as SessionMold.
    /// </summary>
    public class SessionMoldCreator : MoldCreator<SessionMold>
    {
        public SessionMoldCreator() : base("session") { }
        public override SessionMold Create() { return new SessionMold(); }
        public override Type GetMoldClassType() { return typeof(SessionMold); }
    }
}
