/*
 * Registers "captured_heroes" with the base MoldCreator; Create returns a new empty
 * CapturedHeroesMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class CapturedHeroesMoldCreator : MoldCreator<CapturedHeroesMold>
    {
        public CapturedHeroesMoldCreator() : base("captured_heroes") { }
        public override CapturedHeroesMold Create()
        {
            return new CapturedHeroesMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(CapturedHeroesMold);
        }
    }
}
