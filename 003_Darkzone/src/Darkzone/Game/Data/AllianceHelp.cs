/*
 * Builds alliance help game data from a mold, passing its type and subtype to the base class and
 * keeping the mold's player value.
 */
using Darkzone.Game.Data.Json;
using LibJsonSchema;
using LitJson;

namespace Darkzone.Game.Data
{
    public class AllianceHelp : BelsaNex.ClientUnity.Data.GameData
    {
        public AllianceHelp(string type, string subtype) : base(type, subtype) { }

        public AllianceHelp(AllianceHelpMold mold) : this(mold.type, mold.subtype)
        {
            Player = mold.player;            
        }

        public long Player { get; set; }
    }

}
