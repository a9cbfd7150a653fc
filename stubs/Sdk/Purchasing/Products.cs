// Stand-in for the product types of Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public ProductDefinition(string id, ProductType type) : this(id, id, type)
		{
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }

		public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}
	}

	public class ProductCollection
	{
		private readonly List<Product> products;

		internal ProductCollection(List<Product> products)
		{
			this.products = products;
		}

		public Product[] all { get { return products.ToArray(); } }

		public Product WithID(string id)
		{
			return products.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public class ProductDescription
	{
		public string storeSpecificId { get; private set; }
		public ProductMetadata metadata { get; private set; }

		public ProductDescription(string id, ProductMetadata metadata)
		{
			storeSpecificId = id;
			this.metadata = metadata;
		}
	}

	public class PurchaseFailureDescription
	{
		public string productId { get; private set; }
		public PurchaseFailureReason reason { get; private set; }
		public string message { get; private set; }

		public PurchaseFailureDescription(string productId, PurchaseFailureReason reason, string message)
		{
			this.productId = productId;
			this.reason = reason;
			this.message = message;
		}
	}

	public interface IStoreCallback
	{
		void OnProductsRetrieved(List<ProductDescription> products);
		void OnPurchaseSucceeded(string storeSpecificId, string receipt, string transactionIdentifier);
		void OnPurchaseFailed(PurchaseFailureDescription desc);
	}

	public interface IStore
	{
		void Initialize(IStoreCallback callback);
		void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products);
		void Purchase(ProductDefinition product, string developerPayload);
		void FinishTransaction(ProductDefinition product, string transactionId);
	}
}
