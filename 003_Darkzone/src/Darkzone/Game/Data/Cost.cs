/*
 * Describes a price as a subtype that is either "currency" or "item", a target subtype naming
 * which currency or item, and a base quantity. CheckCostMet tells whether the player can afford
 * it. Take charges the full amount, and TakeUntilEmpty charges whatever part the player holds.
 * Each scales the quantity by a multiplier and routes to the player's CurrencySet or Inventory
 * according to the subtype. Any other subtype is logged as an error and treated as unaffordable or
 * as nothing to take.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;
using Darkzone.Localization;

namespace Darkzone.Game.Data
{
    public class Cost : GameData
    {
        /// <summary>
        /// Used for costs built in code; the type is fixed to "cost".
        /// </summary>
        public Cost(string subtype, string targetSubtype, long quantity) : base("cost", subtype)
        {
            this.TargetSubtype = targetSubtype;
            this.Quantity = quantity;
        }

        public Cost(CostMold cost) : base(cost.type, cost.subtype)
        {
            this.TargetSubtype = cost.target_subtype;
            this.Quantity = cost.quantity;
        }

        public string TargetSubtype { get; set; }
        public long Quantity { get; set; }

        public bool IsCurrency()
        {
            return this.subtype.Equals("currency");
        }

        public bool IsItem()
        {
            return this.subtype.Equals("item");
        }

        /// <summary>
        /// Returns null, after logging, for a subtype that is neither currency nor item.
        /// </summary>
        public string GetTranslatedName()
        {
            switch(this.subtype)
            {
                case "currency":
                {
                    return LanguageContextHelper.GetCurrencyNameFromMold(this.TargetSubtype);
                }
                case "item":
                {
                    return LanguageContextHelper.GetItemNameFromMold(this.TargetSubtype);
                }
                default:
                {
                    LogUtils.LogError("Cannot find the name for " + this.subtype + " Target: " + this.TargetSubtype);
                    return null;
                }
            }
        }

        /// <summary>
        /// Reports what the player holds of the target, not the cost itself; a null player yields
        /// 0.
        /// </summary>
        public long GetAmountAvailable(Player player)
        {
            if (player == null)
            {
                return 0;
            }

            switch(this.subtype)
            {
                case "currency":
                {
                    return player.CurrencySet.Quantity(this.TargetSubtype);
                }
                case "item":
                {
                    return player.Inventory.Quantity(this.TargetSubtype);
                }
                default:
                {
                    LogUtils.LogError("You cannot pay the required cost of " + this.Quantity + " x " + this.subtype + " " + this.TargetSubtype);
                    return 0;
                }
            }
        }

        /// <summary>
        /// The multiplier scales the base quantity, so Quantity 50 with multiplier 3 must find 150
        /// available. Item counts pass through an int cast.
        /// </summary>
        public bool CheckCostMet(Player player, long multiplier)
        {
            if (player == null)
            {
                return false;
            }

            long qty = this.Quantity * multiplier;
            
            switch(this.subtype)
            {
                case "currency":
                {
                    return player.CurrencySet.CanSubtract(this.TargetSubtype, qty);
                }
                case "item":
                {
                    return player.Inventory.HasItem(this.TargetSubtype, (int)qty);
                }
                default:
                {
                    LogUtils.LogError("You cannot pay the required cost of " + qty + " x " + this.subtype + " " + this.TargetSubtype);
                    return false;
                }
            }
        }

        /// <summary>
        /// Has no null-player or affordability check of its own, so call CheckCostMet before it.
        /// </summary>
        public void Take(Player player, long multiplier)
        {
            long qty = this.Quantity * multiplier;

            switch(this.subtype)
            {
                case "currency":
                {
                    player.CurrencySet.Subtract(this.TargetSubtype, qty);
                    break;
                }
                case "item":
                {
                    player.Inventory.TakeItem(this.TargetSubtype, (int)qty);
                    break;
                }
                default:
                {
                    LogUtils.LogError("You cannot take the required cost of " + qty + " x " + this.subtype + " " + this.TargetSubtype);
                    return;
                }
            }
        }

        /// <summary>
        /// Takes the smaller of the holding and the scaled cost. Quantity 50 with multiplier 3
        /// against 80 held takes 80, and nothing is taken when the holding is 0.
        /// </summary>
        public void TakeUntilEmpty(Player player, long multiplier = 1)
        {
            long available = 0;
            long sub = 0;
            long qty = this.Quantity * multiplier;

            switch(this.subtype)
            {
                case "currency":
                {
                    available = player.CurrencySet.Quantity(this.TargetSubtype);
                    sub = System.Math.Min(available, qty);

                    // Skipping a zero amount means no Subtract call, and so no CurrencyChanged
                    // event, for an empty holding.
                    if (sub > 0)
                    {
                        player.CurrencySet.Subtract(this.TargetSubtype, sub);
                    }
                    break;
                }
                case "item":
                {
                    available = player.Inventory.Quantity(this.TargetSubtype);
                    sub = System.Math.Min(available, qty);

                    if (sub > 0)
                    {
                        player.Inventory.TakeItem(this.TargetSubtype, (int)sub);
                    }
                    break;
                }
                default:
                {
                    LogUtils.LogError("You cannot take the required cost of " + qty + " x " + this.subtype + " " + this.TargetSubtype);
                    return;
                }
            }
        }
    }
}
