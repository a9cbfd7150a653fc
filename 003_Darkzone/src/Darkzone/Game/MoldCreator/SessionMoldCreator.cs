/*
 * Supplies the MoldCreator base with session handling: the base constructor gets the key
 * "session", Create returns an empty SessionMold, and Convert casts through SessionMold to
 * Session.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class SessionMoldCreator : MoldCreator<SessionMold>
    {
        public SessionMoldCreator() : base("session") { }
        public override SessionMold Create() { return new SessionMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Session)(SessionMold)mold; }
        public override Type GetMoldClassType() { return typeof(SessionMold); }
    }
}
