/*
 * Turns an AllianceHelpMold into GameData that carries a player id, a player name and a quantity.
 * The mold constructor first passes the mold's type and subtype to the base, then copies those
 * three fields.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    /// <summary>
    /// Helping reduce another users construction time.
    /// </summary>
    public class AllianceHelp : GameData
    {
        public AllianceHelp ( string type, string subtype ) : base( type, subtype )
        {
        }

        public AllianceHelp ( AllianceHelpMold mold ) : this( mold.type, mold.subtype )
        {
            Player = mold.player;
            PlayerName = mold.playerName;
            Quantity = mold.quantity;
        }

        public long Player { get; set; }
        public string PlayerName { get; set; }
        public int Quantity { get; set; }

        public static explicit operator AllianceHelp( AllianceHelpMold mold )
        {
            // A null mold converts to null instead of being dereferenced by the constructor.
            return mold == null ? null : new AllianceHelp( mold );
        }
    }
}
