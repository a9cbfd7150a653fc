/*
 * Verifies a store purchase with the server by sending the purchase subtype and the Unity IAP
 * receipt to the player "purchase" command. Validate requires a player and a shop entry for the
 * subtype. The outcome arrives through PurchaseResultEvent via MessageQueue.Invoke:
 * MobilePurchaseEventArgs on success, or MobilePurchaseFailEventArgs with the request error. Both
 * carry the purchase and the original Unity PurchaseEventArgs, and both handlers skip when no
 * player is loaded.
 */
using System;
using UnityEngine.Purchasing;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class PurchaseTask : BaseTask
{
    public event EventHandler PurchaseResultEvent;

    private Purchase purchase;
    private PurchaseEventArgs unityPurchaseEventArgs;

    public PurchaseTask (Purchase purchase, PurchaseEventArgs unityPurchaseEventArgs)
    {
        this.purchase = purchase;
        this.unityPurchaseEventArgs = unityPurchaseEventArgs;
    }

    public override bool Validate ()
    {
        Player player = Player.GetCurrentPlayer ();
        if (player == null)
        {
            return false;
        }

        Shop shop = GameManager.Instance.InstanceManager.Shop;
        // A subtype unknown to the shop fails validation before any request is built.
        if (shop.GetPurchase (purchase.Subtype) == null)
        {
            return false;
        }

        return true;
    }

    protected override bool OnExecute ()
    {
        return true;
    }

    protected override BelsaNex.ClientFramework.Net.Command.NetCommand CreateNetCommand ()
    {
        HttpPostParamBuilder builder = new HttpPostParamBuilder ();
        builder.AddParam ("purchase_subtype", purchase.Subtype);

        AddStandardPurchaseParams (builder);

        return new BelsaNex.ClientFramework.Net.Command.NetCommand (BelsaNex.ClientFramework.Net.Common.CommandInterface.Player + "purchase", builder.ToString ());
    }

    private void AddStandardPurchaseParams (HttpPostParamBuilder builder)
    {
        // The receipt is the purchased Product's receipt string from the Unity IAP event
        // arguments.
        builder.AddParam ("receipt", unityPurchaseEventArgs.purchasedProduct.receipt);
        // Every request this task sends has the fixed receipt_type "google_play".
        builder.AddParam ("receipt_type", "google_play");
    }

    protected override void OnRequestReceived (BelsaNex.ClientFramework.Net.Command.NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer ();
        if (player == null)
        {
            return;
        }

        MessageQueue.Invoke (PurchaseResultEvent, this,
            new MobilePurchaseEventArgs (PurchaseEventType.Success, this.purchase, unityPurchaseEventArgs));
    }

    protected override void OnRequestFailed (BelsaNex.ClientFramework.Net.Command.NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer ();
        if (player == null)
        {
            return;
        }

        MessageQueue.Invoke (PurchaseResultEvent, this,
            new MobilePurchaseFailEventArgs (this.purchase, unityPurchaseEventArgs, request.Error));
    }
}
