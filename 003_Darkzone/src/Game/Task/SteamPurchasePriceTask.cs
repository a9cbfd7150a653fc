/*
 * Sends a price tier to the player "purchase_steam_price" command. The task only checks that a
 * player exists and has no local effect or response handling of its own.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

namespace Game.Task
{
    public class SteamPurchasePriceTask : BaseTask
    {
        private int tier;

        public SteamPurchasePriceTask (int tier)
        {
            this.tier = tier;
        }

        public override bool Validate ()
        {
            MeltaTro.Data.Player player = Player.GetCurrentPlayer ();
            if (player == null)
            {
                return false;
            }

            return true;
        }

        protected override NetCommand CreateNetCommand ()
        {
            HttpPostParamBuilder builder = new HttpPostParamBuilder ();
            // The tier is sent as a decimal string; for example, 3 becomes "3".
            builder.AddParam ("tier", tier.ToString ());

            return new NetCommand (CommandInterface.Player + "purchase_steam_price", builder.ToString ());
        }

        protected override bool OnExecute ()
        {
            return true;
        }
    }
}
