/*
 * Validate checks that the current player can pay every cost of the chosen set for the whole
 * quantity. OnExecute then applies the purchase to the local player, and CreateNetCommand builds
 * the request. GetCosts makes a new item from the subtype on each call. OnExecute checks nothing
 * itself and reads the cost list without a null test, so it needs Validate to have passed.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Analytics;
using MeltaTro.Data;

/// <summary>
/// Buys items with one of the item's cost sets. The costs are taken and the items added locally
/// before the server confirms.
/// </summary>
public class BuyItemTask : BaseTask
{
    protected const string taskCommand = "buy_item";

    private readonly string itemSubtype;
    private readonly int quantity;
    private readonly int costIndex;

    public BuyItemTask(string itemSubtype, int costIndex = 0) : this(itemSubtype, 1, costIndex)
    {
    }

    /// <summary>
    /// Any quantity, always with the first cost set.
    /// </summary>
    public BuyItemTask(Item item, int quantity = 1) : this(item.Subtype, quantity, 0)
    {
    }

    public BuyItemTask(string itemSubtype, int quantity, int costIndex)
    {
        this.itemSubtype = itemSubtype;
        this.quantity = quantity;
        this.costIndex = costIndex;
    }

    private List<Cost> GetCosts()
    {
        Item item = Item.CreateItem(itemSubtype);
        return item != null ? item.GetCosts(costIndex) : null;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        // A zero or negative quantity is refused before any cost is looked at.
        if (player == null || itemSubtype == null || quantity <= 0)
        {
            return false;
        }

        // An item without the chosen cost set cannot be bought.
        List<Cost> costs = GetCosts();
        if (costs == null)
        {
            return false;
        }

        for (int i = 0; i < costs.Count; i++)
        {
            // Each cost is checked for the full quantity; the first unmet one fires the event and
            // ends the check, so later shortfalls go unreported.
            if (!costs[i].CheckCostMet(player, quantity))
            {
                PlayerEvents.FireInsufficientCostEvent(costs[i]);
                return false;
            }
        }

        return true;
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        string premiumKey = EnumUtils.GetCurrencyKey(Currency.PremiumCurrency);
        long premiumCost = 0;

        List<Cost> costs = GetCosts();
        for (int i = 0; i < costs.Count; i++)
        {
            Cost cost = costs[i];
            cost.Take(player, quantity);
            // Only premium currency costs count toward the analytics figure; e.g. a premium cost
            // of 50 with quantity 3 adds 150.
            if (cost.IsCurrency() && premiumKey.Equals(cost.TargetSubtype))
            {
                premiumCost += cost.Quantity * quantity;
            }
        }

        player.Inventory.AddItem(itemSubtype, quantity);
        AnalyticsEventsManager.Get().SendUserPurchase(itemSubtype, (int)premiumCost, quantity);
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("item_subtype", itemSubtype);
        postParams.AddParam("cost_index", costIndex);

        // A quantity of 1 is left out of the request, while the cost index is always sent.
        if (quantity > 1)
            postParams.AddParam("quantity", quantity);

        return new NetCommand(CommandInterface.Player + taskCommand, postParams.ToString());
    }
}
