/*
 * Starts a Steam purchase by sending a purchase subtype and quantity to the player
 * "purchase_steam_init" command. Validation requires a loaded player, a non-empty subtype and a
 * positive quantity. The class declares no success handler, so its PurchaseResultEvent reports
 * only failures, as PurchaseFailEventArgs carrying the subtype and error.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using LitJson;

namespace Game.Task
{
    public class SteamPurchaseInitTask : BaseTask
    {
        public event System.EventHandler PurchaseResultEvent;

        private string purchaseSubtype;
        private int quantity;

        public SteamPurchaseInitTask (string purchaseSubtype, int quantity)
        {
            this.purchaseSubtype = purchaseSubtype;
            this.quantity = quantity;
        }

        public override bool Validate ()
        {
            MeltaTro.Data.Player player = Player.GetCurrentPlayer ();
            if (player == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty (purchaseSubtype))
            {
                return false;
            }

            // Zero and negative quantities are rejected; 1 is the smallest accepted value.
            if (quantity <= 0)
            {
                return false;
            }

            return true;
        }

        protected override NetCommand CreateNetCommand ()
        {
            HttpPostParamBuilder builder = new HttpPostParamBuilder ();
            builder.AddParam ("purchase_subtype", purchaseSubtype);
            // The quantity is sent as its decimal string; for example, 2 becomes "2".
            builder.AddParam ("quantity", quantity.ToString ());

            return new NetCommand (CommandInterface.Player + "purchase_steam_init", builder.ToString ());
        }

        protected override bool OnExecute ()
        {
            return true;
        }

        protected override void OnRequestFailed (NetCommandRequest request)
        {
            MeltaTro.Data.Player player = Player.GetCurrentPlayer ();
            if (player == null)
            {
                return;
            }

            MessageQueue.Invoke (PurchaseResultEvent, this,
            new PurchaseFailEventArgs (this.purchaseSubtype, request.Error));
        }
    }
}
