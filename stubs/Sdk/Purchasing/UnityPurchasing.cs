// Stand-in for the store side of Unity IAP (UnityPurchasing, ConfigurationBuilder, the store
// controller and extensions): billing answers unpaid. The store starts and lists the configured
// products (no price known), but every purchase fails with PaymentDeclined, unless a test has called
// StandInStore.PayNextPurchase for that product. Answers come on the next frame, as a store's do.
// Nothing reaches the network.
using System;
using System.Collections.Generic;
using Sdk;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.RemoveAll(d => d.id == id);
			definitions.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StandInStore(listener, builder.definitions);
			Frames.Post(() =>
			{
				if (builder.definitions.Count == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				}
				else
				{
					listener.OnInitialized(store, store);
				}
			});
		}
	}

	/// <summary>The store behind UnityPurchasing; its static PayNextPurchase is the tests' hook.</summary>
	public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		private static readonly HashSet<string> paid = new HashSet<string>();

		/// <summary>Test hook, called by tests only: the next purchase of this product is paid.</summary>
		public static void PayNextPurchase(string productId)
		{
			paid.Add(productId);
		}

		private readonly IStoreListener listener;
		private readonly List<Product> all = new List<Product>();
		private Product pending;

		internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
		{
			this.listener = listener;
			foreach (ProductDefinition definition in definitions)
			{
				all.Add(new Product(definition, new ProductMetadata(string.Empty, definition.id, string.Empty, string.Empty, 0m)) { availableToPurchase = true });
			}
			products = new ProductCollection(all);
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(string productId)
		{
			InitiatePurchase(products.WithID(productId) ?? new Product(new ProductDefinition(productId, ProductType.Consumable), null));
		}

		public void InitiatePurchase(Product product)
		{
			if (product == null || !all.Contains(product))
			{
				Frames.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
				return;
			}
			if (pending != null)
			{
				Frames.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
				return;
			}
			if (!paid.Remove(product.definition.id))
			{
				Frames.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
				return;
			}
			pending = product;
			product.transactionID = Guid.NewGuid().ToString("N");
			product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.id + "\"}";
			Frames.Post(() =>
			{
				if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
				{
					ConfirmPendingPurchase(product);
				}
			});
		}

		public void ConfirmPendingPurchase(Product product)
		{
			if (pending == product)
			{
				pending = null;
			}
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		/// <summary>Nothing was ever paid outside this session, so the restore succeeds with nothing to restore.</summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			Frames.Post(() => callback?.Invoke(true));
		}
	}
}
