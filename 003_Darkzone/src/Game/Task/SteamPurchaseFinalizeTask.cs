/*
 * Finalizes a Steam purchase order on the server by its order uid. The purchase subtype is not
 * sent; it is kept for validation and for the result event. On success the task looks up the
 * shop's Purchase for that subtype and raises PurchaseResultEvent with success arguments. On
 * failure it raises the event with PurchaseFailEventArgs carrying the subtype and the request
 * error. Both handlers skip when no player is loaded.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using LitJson;

namespace Game.Task
{
    public class SteamPurchaseFinalizeTask : BaseTask
    {
        public event System.EventHandler PurchaseResultEvent;

        private string purchaseSubtype;
        private ulong orderUid;
        public SteamPurchaseFinalizeTask (string purchaseSubtype, ulong orderUid)
        {
            this.purchaseSubtype = purchaseSubtype;
            this.orderUid = orderUid;
        }

        public override bool Validate ()
        {
            MeltaTro.Data.Player player = Player.GetCurrentPlayer ();
            if (player == null)
            {
                return false;
            }

            // The subtype is still required because both result events report it.
            if (string.IsNullOrEmpty (purchaseSubtype))
            {
                return false;
            }

            return true;
        }

        protected override NetCommand CreateNetCommand ()
        {
            HttpPostParamBuilder builder = new HttpPostParamBuilder ();
            // Just in case it's beyond the accuracy of the double (15 significant digits)
            builder.AddParam ("order_uid", this.orderUid.ToString ());

            // The server receives only the order uid; the subtype never leaves the client.
            return new NetCommand (CommandInterface.Player + "purchase_steam_finalize", builder.ToString ());
        }

        protected override bool OnExecute ()
        {
            return true;
        }

        protected override void OnRequestReceived (NetCommandRequest request)
        {
            MeltaTro.Data.Player player = Player.GetCurrentPlayer ();
            if (player == null)
            {
                return;
            }

            // The Purchase is fetched from the shop when the response arrives instead of being
            // stored in the task.
            var purchase = GameManager.Instance.InstanceManager.Shop.GetPurchase(this.purchaseSubtype);
            MessageQueue.Invoke (PurchaseResultEvent, this,
            new PurchaseCompleteEventArgs(PurchaseEventType.Success,
                                          purchase));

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
