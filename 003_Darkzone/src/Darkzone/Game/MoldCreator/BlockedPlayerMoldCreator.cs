/*
 * Registers "blocked_player" with the base MoldCreator; Create returns a new empty
 * BlockedPlayerMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class BlockedPlayerMoldCreator : MoldCreator<BlockedPlayerMold>
    {
        public BlockedPlayerMoldCreator() : base("blocked_player") { }
        public override BlockedPlayerMold Create()
        {
            return new BlockedPlayerMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(BlockedPlayerMold);
        }
    }
}
