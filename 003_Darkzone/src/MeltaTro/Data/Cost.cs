/*
 * Prices something as Quantity units of a currency or an item named by TargetSubtype. The cost's
 * own subtype, "currency" or "item", picks which store of the player is used. Each query and
 * payment scales Quantity by a multiplier and routes to the player's CurrencySet or Inventory. Any
 * other subtype logs an error and yields null, zero, false or no deduction.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class Cost : GameData
	{
		/// <summary>
		/// Built from values in code rather than a mold, with the type fixed to "cost".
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

		public static explicit operator Cost(CostMold mold)
		{
			if (mold == null) return null;

			return new Cost(mold);
		}

		public bool IsCurrency()
		{
			return subtype.Equals("currency");
		}

		public bool IsItem()
		{
			return subtype.Equals("item");
		}

		/// <summary>
		/// Returns null for a subtype that is neither currency nor item.
		/// </summary>
		public string GetTranslatedName()
		{
			switch (subtype)
			{
				case "currency":
					return MeltaTro.Localization.LanguageContextHelper.GetCurrencyNameFromMold(this.TargetSubtype);
				case "item":
					return MeltaTro.Localization.LanguageContextHelper.GetItemNameFromMold(this.TargetSubtype);
				default:
					LogUtils.LogError("Cannot find the name for " + this.subtype + " Target: " + this.TargetSubtype);
					return null;
			}
		}

		public long GetAmountAvailable(Player player)
		{
			// A null player reports nothing available rather than failing.
			if (player == null) return 0L;

			switch (subtype)
			{
				case "currency":
					return player.CurrencySet.Quantity(TargetSubtype);
				case "item":
					return player.Inventory.Quantity(TargetSubtype);
				default:
					LogUtils.LogError("You cannot pay the required cost of " + Quantity + " x " + subtype + " " + TargetSubtype);
					return 0L;
			}
		}

		public bool CheckCostMet(Player player, long multiplier = 1)
		{
			if (player == null) return false;

			// The multiplier scales the unit price, e.g. Quantity 50 with multiplier 3 checks for
			// 150.
			long totalQuantity = this.Quantity * multiplier;
			switch (subtype)
			{
				case "currency":
					return player.CurrencySet.CanSubtract(TargetSubtype, totalQuantity);
				case "item":
					// Item counts go through an int cast, so the multiplied total has to fit in an
					// int.
					return player.Inventory.HasItem(TargetSubtype, (int)totalQuantity);
				default:
					LogUtils.LogError("You cannot pay the required cost of " + totalQuantity + " x " + subtype + " " + TargetSubtype);
					return false;
			}
		}

		/// <summary>
		/// Unlike the checks, this dereferences player without a null check, so callers must pass a
		/// player. It deducts the full amount and does not check affordability itself.
		/// </summary>
		public void Take(Player player, long multiplier)
		{
			long totalQuantity = this.Quantity * multiplier;
			switch (subtype)
			{
				case "currency":
					player.CurrencySet.Subtract(TargetSubtype, totalQuantity);
					break;
				case "item":
					player.Inventory.TakeItem(TargetSubtype, (int)totalQuantity, 0);
					break;
				default:
					LogUtils.LogError("You cannot take the required cost of " + totalQuantity + " x " + subtype + " " + TargetSubtype);
					break;
			}
		}

		/// <summary>
		/// Takes whatever is held, up to the full amount. Holding 30 of 50 needed takes 30. Holding
		/// 0 calls nothing.
		/// </summary>
		public void TakeUntilEmpty(Player player, long multiplier = 1)
		{
			long currentQuantity = 0;
			long quantityToTake = 0;
			long totalMultiplied = this.Quantity * multiplier;

			switch (subtype)
			{
				case "currency":					
					currentQuantity = player.CurrencySet.Quantity(TargetSubtype);
					quantityToTake = System.Math.Min(currentQuantity, totalMultiplied);
					if (quantityToTake > 0) {
						player.CurrencySet.Subtract(TargetSubtype, quantityToTake);
					}
					break;
				case "item":
					currentQuantity = player.Inventory.Quantity(TargetSubtype);
					quantityToTake = System.Math.Min(currentQuantity, totalMultiplied);
					if (quantityToTake > 0) {
						player.Inventory.TakeItem(TargetSubtype, (int)quantityToTake, 0);
					}
					break;
				default:
					LogUtils.LogError("You cannot take the required cost of " + totalMultiplied + " x " + subtype + " " + TargetSubtype);
					break;
			}
		}
	}
}
