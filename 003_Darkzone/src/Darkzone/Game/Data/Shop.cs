using System.Diagnostics;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
	public class Shop
	{
		public const string ProductPrefix = "dz_";

		private List<Item> items;
		private Dictionary<ShopCategoryType, List<Item>> categoryMap;                   
		private Dictionary<CurrencyType, List<Item>> currencyMap;                       
		private Dictionary<string, Purchase> purchaseMap;								
		
		private string[] productSKUs;

		public Shop()
		{
			items = new List<Item>();
			categoryMap = new Dictionary<ShopCategoryType, List<Item>>();
			currencyMap = new Dictionary<CurrencyType, List<Item>>();
			purchaseMap = new Dictionary<string, Purchase>();
		}

		public string[] ProductSKUs
		{
			get { return productSKUs; }
		}

		public void Init()
		{
			MoldManager moldManager = MoldManager.Get();

			//Get purchases
			List<PurchaseMold> purchaseMolds = moldManager.GetMolds<PurchaseMold>();
			for (int i = 0; i < purchaseMolds.Count; i++)
			{
				PurchaseMold purchaseMold = purchaseMolds[i];
				//Add to purchase array
				purchaseMap.Add(purchaseMold.subtype, purchaseMold);
			}

			//Build product skus
			#if REQUIRES_PRODUCT_SKUS
			BuildProductSKUs(purchaseMolds);
			#endif

			//Loop item molds, add
			List<ItemMold> itemMolds = moldManager.GetMolds<ItemMold>();
			for (int i = 0; i < itemMolds.Count; i++)
			{
				ItemMold itemMold = itemMolds[i];

				CostMold[] costs = itemMold.GetCosts(0);

				if (costs == null || costs.Length == 0)
				{
					continue;
				}

				Item item = (Item)itemMold;
				if (item == null)
				{
					continue;
				}

				items.Add(item);

				//Add category mapping to item
				if (item.Category != null)
				{
					ShopCategoryType categoryType = EnumUtils.GetShopCategoryType(item.Category.Subtype);

					List<Item> catag = null;
					categoryMap.TryGetValue(categoryType, out catag);
					if (catag == null)
					{
						catag = new List<Item>();
						categoryMap[categoryType] = catag;
					}
					catag.Add(item);
				}

				//Loop over the costs
				for (int j = 0; j < item.Costs.Count; j++)
				{
					for (int k = 0; k < item.Costs[j].costs.Count; k++)
					{
						bool unknownCurrency = false;
						CurrencyType currencyType = EnumUtils.GetCurrencyType(item.Costs[j].costs[k].TargetSubtype, out unknownCurrency);
						if (unknownCurrency)
						{
							continue;
						}

						//Get the currency type map
						List<Item> items = null;
						currencyMap.TryGetValue(currencyType, out items);
						if (items == null)
						{
							items = new List<Item>();
							currencyMap[currencyType] = items;
						}
						if (!items.Contains(item))
						{
							items.Add(item);
						}
					}
				}
			}
		}

		[Conditional("REQUIRES_PRODUCT_SKUS")]
		private void BuildProductSKUs(List<PurchaseMold> purchaseMolds)
		{
			int size = purchaseMolds.Count;

			productSKUs = new string[size];

			for (int i = 0; i < size; i++)
			{
				PurchaseMold purchaseMold = purchaseMolds[i];
				productSKUs[i] = ProductPrefix + purchaseMold.subtype; 
			}
		}

		public void Clear()
		{
			items.Clear();
			categoryMap.Clear();
			currencyMap.Clear();
			purchaseMap.Clear();
		}

		public List<Item> GetItems()
		{
			return items;
		}

		public List<Item> GetItems(string categoryType)
		{
			return GetItems(EnumUtils.GetShopCategoryType(categoryType));
		}

		public List<Item> GetItems(ShopCategoryType categoryType)
		{
			List<Item> items = null;
			categoryMap.TryGetValue(categoryType,out items);
			return items;
		}

		public List<Item> GetItems(CurrencyType currencyType)
		{
			List<Item> items = null;
			currencyMap.TryGetValue(currencyType,out items);
			return items;
		}

		public Dictionary<string, Purchase> GetPurchases()
		{
			return purchaseMap;
		}

		public Purchase GetPurchase(string subtype)
		{
			return purchaseMap[subtype];
		}
	}
}
