/*
 * Holds page sizes for the Facebook store's product and purchase queries, defaulting to 25 and 20
 * per page.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace Scripts.Facebook
{
	/// <summary>
	/// Facebook store exclusive extensions provided to let developers get more
	/// information about In-App Purchasing environment.
	/// </summary>
	public class FacebookStoreExtension : IStoreExtension
	{
		private int productPagingLimit = 25;
		private int purchasesPagingLimit = 20;

		public int ProductPagingLimit
		{
			get { return productPagingLimit; }
			set
			{
				// Zero or negative values are only logged, so the limit stays positive.
				if(value > 0)
				{
					productPagingLimit = value;
				}
				else
				{
					Debug.Log("ProductPagingLimit unchanged [current=" + productPagingLimit + ", new=" + value + "]");
				}
			}
		}

		public int PurchasesPagingLimit
		{
			get { return purchasesPagingLimit; }
			set
			{
				// Same rule as ProductPagingLimit: non-positive values leave the current limit
				// unchanged.
				if(value > 0)
				{
					purchasesPagingLimit = value;
				}
				else
				{
					Debug.Log("PurchasesPagingLimit unchanged [current=" + purchasesPagingLimit + ", new=" + value + "]");
				}
			}
		}
	}
}
