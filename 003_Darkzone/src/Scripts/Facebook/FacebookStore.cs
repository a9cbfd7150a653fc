using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Facebook.Unity;
using Scripts.Utils;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using Debug = UnityEngine.Debug;

namespace Scripts.Facebook
{
	/// <summary>
	/// Handles configuration and creates the store for the Facebook payment mode.
	/// </summary>
	public class FacebookStore : IStore
	{
		/// <summary>
		/// Store identifier under which this store is registered with Unity IAP; changing it
		/// changes how the store is looked up.
		/// </summary>
		public const string Name = "FacebookStore";

		private FacebookStoreExtension extensions;
		private IStoreCallback callback;
		private ReadOnlyCollection<ProductDefinition> initProducts;
		private List<FBProduct> facebookProducts;
		/// <summary>
		/// Holds store-specific ids of one-time items seen as bought, from unconsumed purchases at
		/// startup and from purchases made this session. It is never cleared, so it only grows.
		/// </summary>
		private List<String> purchasedNonConsumableProducts = new List<String>();
		private FBCurrency fbCurrency;
		private static Dictionary<string, int> acr;

		public FacebookStore(FacebookStoreExtension extensions)
		{ this.extensions = extensions; }

		/// <summary>
		/// Only keeps the callback; products are not requested until Unity IAP calls
		/// RetrieveProducts.
		/// </summary>
		public void Initialize(IStoreCallback callback)
		{
			Debug.Log("FB FacebookStore.Initialize()");
			this.callback = callback;
		}

		/// <summary>
		/// Throws on a null or empty definition list. If the SDK is not initialised or the user is
		/// not logged in, it only logs, and OnProductsRetrieved is never called.
		/// </summary>
		public void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products)
		{
			if(products == null) { throw new NullReferenceException("Received null list of product definitions."); }
			if(products.Count == 0) { throw new ArgumentException("Received empty list of product definitions"); }

			if(FB.IsInitialized && FB.IsLoggedIn)
			{
				this.initProducts = products;

				// Because we cannot load multiple pages of a query in one call we have to handle flow
				// control using a chain of functions calling each other with callbacks.
				QueryCurrencyInfo();
				// Both queries run at once. WaitForCurrencyInfo later holds product building until
				// the currency result has arrived.
				QueryProducts();
			}
			else
			{
				Debug.LogError("FB Facebook is not ready [initialised=" + FB.IsInitialized +
					", loggedIn=" + FB.IsLoggedIn + "]");
			}
		}

		/// <summary>
		/// Query currency information from FB. This is needed to enable correct display
		/// of prices when presenting purchasing options to the user
		/// </summary>
		private void QueryCurrencyInfo()
		{
			const string query = "/me?fields=currency";
			Debug.Log("FB currency query: " + query);
			
			FB.API
			(
				query,
				HttpMethod.GET,
				(IGraphResult result) => { CurrencyCallback(result, query); }
			);
		}

		/// <summary>
		/// On a Graph error this returns without setting fbCurrency, and WaitForCurrencyInfo then
		/// waits for ever.
		/// </summary>
		private void CurrencyCallback(IGraphResult result, string query)
		{
			if(!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError("FB currency query error [error=" + result.Error + ", query=" + query + "]");
				return;
			}

			CurrencyResult parsedResult = GetResult<CurrencyResult>(result);

			if(parsedResult.currency != null)
			{
				fbCurrency = parsedResult.currency;
			}
			else
			{
				throw new NullReferenceException("Failed to retrieve information about currency from facebook");
			}
		}
		
		/// <summary>
		/// To create products we need to query FB using their API available through the FB SDK.
		/// This call would fail "silently" so we need to manually handle the queries.
		/// Due to multiple products & currencies support individual requests can be
		/// paginated, so we need to handle the pagination as well.
		/// </summary>
		private void QueryProducts()
		{
			// Each call starts a fresh product list, so a repeated RetrieveProducts does not keep
			// products from an earlier run.
			string query = "/" + FB.AppId + "/products?limit=" + extensions.ProductPagingLimit;
			
			if(facebookProducts != null)
			{
				facebookProducts.Clear();
			}

			Debug.Log("FB query: " + query);
			
			FB.API
			(
				query,
				HttpMethod.GET,
				(IGraphResult result) => { ProductsCallback(result, query); }
			);
		}

		private void ProductsCallback(IGraphResult result, string query)
		{
			if(!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError("FB products query error [error=" + result.Error + ", query=" + query + "]");
				return;
			}

			ProductsResult parsedResult = GetResult<ProductsResult>(result);
			
			// We need to parse the errors ourselves because the SDK has no idea about it
			// because of the downloaded data
			AddFacebookProducts(parsedResult.data);

			// Later pages come as full URLs, so they are fetched directly with UnityWebRequest
			// instead of FB.API.
			string nextUrl = parsedResult.paging.next;

			if(nextUrl != null)
			{
				Coroutiner.Start(DownloadAdditionalProductPages(nextUrl));
			}
			else
			{
				Coroutiner.Start(WaitForCurrencyInfo());
			}
		}
		
		/// <summary>
		/// On a network or HTTP error nextUrl stays the same, so the same page is requested again
		/// until it succeeds.
		/// </summary>
		IEnumerator DownloadAdditionalProductPages(string nextUrl)
		{
			while(nextUrl != null)
			{
				using(UnityWebRequest www = UnityWebRequest.Get(nextUrl))
				{
					yield return www.SendWebRequest();
			
					if(www.isNetworkError || www.isHttpError)
					{
						Debug.Log(www.error);
					}
					else
					{
						string json = www.downloadHandler.text;
						ProductsResult parsedResult = JsonUtility.FromJson<ProductsResult>(json);
						
						// We need to parse the errors ourselves because the SDK has no idea about it
						// because of the downloaded data
						AddFacebookProducts(parsedResult.data);

						nextUrl = parsedResult.paging.next;
					}
				}
			}
			
			Coroutiner.Start(WaitForCurrencyInfo());
		}
		
		/// <summary>
		/// Polls once per frame until CurrencyCallback has stored the currency; prices cannot be
		/// built without it.
		/// </summary>
		IEnumerator WaitForCurrencyInfo()
		{
			while(fbCurrency == null)
			{
				yield return null;
			}

			OnAllProductsDownloaded();
		}

		/// <summary>
		/// Save products returned by FB in the facebookProducts list
		/// </summary>
		void AddFacebookProducts(FBProduct[] products)
		{
			if(products != null)
			{
				if(facebookProducts != null)
				{
					facebookProducts.AddRange(products);
				}
				else
				{
					facebookProducts = new List<FBProduct>(products);
				}
			}
			else
			{
				Debug.LogError("FB Tried to add null array of Facebook products");
			}
		}

		/// <summary>
		/// When we're done downloading the product list we construct the actual products.
		/// This involves also checking the correct currency and currency exchange rates.
		/// </summary>
		void OnAllProductsDownloaded()
		{
			Debug.Log("FB Downloaded all products");

			List<ProductDescription> productDescriptions = new List<ProductDescription>();

			// Providing null as currencyCode will make the market system take the wrong
			// currency unit, so we try to convert currency from ISO to it's counterpart currency symbol
			// https://openexchangerates.org/api/currencies.json
			Debug.Log("FB -> " + fbCurrency.user_currency);
			string currencyCode = TryISOToCurrencySymbol(fbCurrency.user_currency);
			string currencyStringFormat = null;
			
			// Get count of decimal places accepted by currency
			string currencyOffsetString = fbCurrency.currency_offset.ToString();
			
			if(currencyOffsetString.Length > 1)
			{
				currencyStringFormat = "0.";
				for (int i=1; i<currencyOffsetString.Length; i++)
				{
					currencyStringFormat += "0";
				}
			}

			for(int i = 0; i < facebookProducts.Count; i++)
			{
				FBProduct fbProduct = facebookProducts[i];

				ProductDefinition product = null;

				// We need to check if the product is defined for our config as well.
				// FB doesn't ensures correct IAP <-> FB correlation by themselves.
				for(int j = 0; j < initProducts.Count; j++)
				{
					ProductDefinition p = initProducts[j];

					if(p.id == fbProduct.product_id)
					{
						product = p;
						break;
					}
				}

				if(product != null)
				{
					// With no known symbol, FB's own price string is used, and the decimal price
					// is just cents divided by 100.
					if(currencyCode == null)
					{
						decimal priceLocalized = (((decimal)fbProduct.price_amount_cents)/100);

						ProductMetadata metadata = new ProductMetadata(fbProduct.price, fbProduct.title, fbProduct.description,
								fbCurrency.user_currency, priceLocalized);

						productDescriptions.Add(new ProductDescription(product.id, metadata));
					}
					else
					{
						// Calculation the cost of the item in dollars.
						decimal rawPrice = ((decimal)fbProduct.price_amount_cents)/100;
						// Multiplied by usd_exchange_inverse. For example, 199 cents is 1.99, and
						// 1.99 times 0.9 gives 1.791, shown as "1.79" with format "0.00".
						decimal priceUsd = rawPrice*(decimal)(fbCurrency.usd_exchange_inverse);

						string priceLocalizedWithSymbol = null;

		
						// If the currency has decimal places the format variable is initialised.
						// Otherwise the price is rounded to a whole number.
						if (currencyStringFormat != null)
						{
							priceLocalizedWithSymbol = priceUsd.ToString(currencyStringFormat);
						}
						else
						{
							// Math.Round on a decimal rounds half to even, so 2.5 becomes 2.
							priceLocalizedWithSymbol = Math.Round(priceUsd).ToString();
						}
						
						// Adding the Currency marker.
						if(currencyCode != null)
						{
							priceLocalizedWithSymbol = currencyCode + priceLocalizedWithSymbol;
						}

						ProductMetadata metadata = new ProductMetadata(priceLocalizedWithSymbol,
								fbProduct.title, fbProduct.description, fbCurrency.user_currency, priceUsd);

						productDescriptions.Add(new ProductDescription(product.id, metadata));
					}
				}
				else
				{
					Debug.LogError("Product not defined in Unity IAP [" + fbProduct.product_id + "]");
				}
			}

			// Products are reported before purchases are checked, so the one-time list can still
			// be empty right after this call.
			callback.OnProductsRetrieved(productDescriptions);

			// Unconsumed purchases are only looked up after products load, since FindProduct needs
			// initProducts.
			QueryUnconsumedPurchases();
		}

		private void QueryUnconsumedPurchases()
		{
			string query = "/app/purchases?limit=" + extensions.PurchasesPagingLimit;

			Debug.Log("FB purchases query: " + query);
			
			FB.API
			(
				query,
				HttpMethod.GET,
				(IGraphResult result) => { PurchasesCallback(result, query); }
			);
		}

		private void PurchasesCallback(IGraphResult result, string query)
		{
			if(!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError("FB purchases query error [error=" + result.Error + ", query=" + query + "]");
				return;
			}

			PurchasesResult parsedResult = GetResult<PurchasesResult>(result);

			HandlePurchases(parsedResult.data);

			string nextUrl = parsedResult.paging.next;

			if(nextUrl != null)
			{
				Coroutiner.Start(DownloadAdditionalPurchasePages(nextUrl));
			}
		}

		/// <summary>
		/// JsonUtility returns default values for fields that are missing from the JSON. A parse
		/// failure is rethrown with the raw text.
		/// </summary>
		private T GetResult<T>(IGraphResult result)
		{
			try
			{
				return JsonUtility.FromJson<T>(result.RawResult);
			}
			catch(Exception e)
			{
				throw new ArgumentException("Failed to parse JSON [RawResult=" + result.RawResult + "]", e);
			}
		}

		void HandlePurchases(FBPurchase[] purchaseData)
		{
			if(purchaseData != null)
			{
				for(int i = 0; i < purchaseData.Length; i++)
				{
					FBPurchase purchase = purchaseData[i];

					// Consumed purchases are skipped. Unconsumed consumables are consumed again
					// here, so a consume that failed earlier is retried at the next start.
					if(!purchase.consumed)
					{
						// Find specific product
						ProductDefinition product = FindProduct((listProduct) => listProduct.storeSpecificId == purchase.product_id);
						
						if(product != null)
						{
							// Consume purchases if they're consumable or add to not purchased list
							// if they're non consumable
							if(product.type == ProductType.Consumable)
							{
								ConsumePurchase(purchase.product_id, purchase.purchase_token);
							}
							else
							{
								// Adding does not check for an existing entry, so the same id can
								// appear more than once; Contains still works.
								purchasedNonConsumableProducts.Add(product.storeSpecificId);
							}
						}
						else
						{
							Debug.LogError("FB Cannot find ProductDefinition [product_id=" + purchase.product_id + "]");
						}
					}
				}
			}
			else
			{
				Debug.LogError("FB Tried to consume null array purchaseData");
			}
		}
		
		private ProductDefinition FindProduct(Func<ProductDefinition, bool> findFunc)
		{
			int initProdLength = initProducts.Count;
			for (int j = 0; j < initProdLength; j++)
			{
				ProductDefinition p = initProducts[j];

				if(findFunc(p))
				{
					return p;
				}
			}

			return null;
		}

		/// <summary>
		/// Like the product pages, a failing page is retried for ever. Nothing runs after the last
		/// page.
		/// </summary>
		IEnumerator DownloadAdditionalPurchasePages(string nextUrl)
		{
			while(nextUrl != null)
			{
				using(UnityWebRequest www = UnityWebRequest.Get(nextUrl))
				{
					yield return www.SendWebRequest();
			
					if(www.isNetworkError || www.isHttpError)
					{
						Debug.Log(www.error);
					}
					else
					{
						string json = www.downloadHandler.text;
						PurchasesResult parsedResult = JsonUtility.FromJson<PurchasesResult>(json);
						
						HandlePurchases(parsedResult.data);

						nextUrl = parsedResult.paging.next;
					}
				}
			}
		}

		/// <summary>
		/// Tries to convert ISO codes supported by FB to currency symbols
		/// </summary>
		public string TryISOToCurrencySymbol(string ISOCurrencySymbol)
		{
			if(ISOCurrencySymbol == null)
			{
				return null;
			}

			// ISO codes:

			// USD United States Dollar                 $
			// EUR Eurozone Euro                        €
			// EGP Egyptian Pound                       £
			// FKP Falkland Islands (Islas Malvinas) Pound  £
			// GIP Gibraltar Pound                          £
			// GGP Guernsey Pound                           £
			// IMP Isle of Man Pound                        £
			// JEP Jersey Pound                             £
			// LBP Lebanese Pound                           £
			// SHP Saint Helena Pound                       £
			// SYP Syrian Pound                             £
			// GBP United Kingdom Pound                     £
			// ARS Argentine Peso                           $
			// AUD Australian Dollar                        $
			// BSD Bahamian Dollar                          $
			// BBD Barbadian Dollar                         $
			// BMD Bermudian Dollar                         $
			// BND Brunei Dollar                            $
			// CAD Canadian Dollar                          $
			// KYD Cayman Islands Dollar                    $
			// CLP Chilean Peso                             $
			// COP Colombian Peso                           $
			// XCD East Caribbean Dollar                    $
			// SVC El Salvador Colon                        $
			// FJD Fijian Dollar                            $
			// GYD Guyanese Dollar                          $
			// HKD Hong Kong Dollar                         $
			// LRD Liberian Dollar                          $
			// MXN Mexican Peso                             $
			// NAD Namibian Dollar                          $
			// NZD New Zealand Dollar                       $
			// SGD Singapore Dollar                         $
			// SBD Solomon Islands Dollar                   $
			// SRD Surinamese Dollar                        $
			// TVD Tuvaluan Dollar                          $
			// ALL Albanian Lek                             Lek
			// AFN Afghan Afghani                           ؋
			// AWG Aruban Florin                            ƒ
			// ANG Netherlands Antillean Guilder            ƒ
			// AZN Azerbaijani Manat                        ман
			// BYN Belarusian Ruble                         Br
			// BZD Belize Dollar                            BZ$
			// BOB Bolivian Boliviano                       $b
			// BAM Bosnia-Herzegovina Convertible Mark      KM
			// BWP Botswana Pula                            P
			// BGN Bulgarian Lev                            лв
			// BRL Brazilian Real                           R$
			// KHR Cambodian Riel                           ៛
			// CNY China Yuan Renminbi                      ¥
			// CRC Costa Rican Colon                        ₡
			// HRK Croatian Kuna                            kn
			// CUP Cuban Peso                               ₱
			// CZK Czech Koruna                             Kč
			// DKK Danish Krone                             kr
			// DOP Dominican Peso                           RD$
			// GHS Ghanaian Cedi                            ¢
			// GTQ Guatemalan Quetzal                       Q
			// HNL Honduran Lempira                         L
			// HUF Hungarian Forint                         Ft
			// IDR Indonesian Rupiah                        Rp
			// IRR Iranian Rial                             ﷼
			// JMD Jamaican Dollar                          J$
			// JPY Japanese Yen                             ¥
			// KZT Kazakhstani Tenge                        лв
			// KPW North Korean Won                         ₩
			// KRW South Korean Won                         ₩
			// KGS Kyrgyzstani Som                          лв
			// LAK Lao Kip                                  ₭
			// ILS Israeli New Sheqel                       ₪
			// MKD Macedonian Denar                         ден
			// MYR Malaysian Ringgit                        RM
			// MUR Mauritian Rupee                          ₨
			// MNT Mongolian Tugrik                         ₮
			// MZN Mozambican Metical                       MT
			// NIO Nicaraguan Cordoba                       C$
			// NGN Nigerian Naira                           ₦
			// NOK Norwegian Krone                          kr
			// OMR Omani Rial                               ﷼
			// PKR Pakistani Rupee                          ₨
			// PAB Panamanian Balboa                        B/.
			// PYG Paraguayan Guarani                       Gs
			// PEN Peruvian Sol                             S/.
			// PHP Philippine Peso                          ₱
			// PLN Polish Zloty                             zł
			// QAR Qatari Riyal                             ﷼
			// RON Romanian Leu                             lei
			// RUB Russian Ruble                            ₽
			// RSD Serbian Dinar                            Дин.
			// SAR Saudi Riyal                              ﷼
			// SOS Somali Shilling                          S
			// ZAR South African Rand                       R
			// CHF Swiss Franc                              CHF
			// TWD New Taiwan Dollar                        NT$
			// THB Thai Baht                                ฿
			// TTD Trinidad and Tobago Dollar               TT$
			// TRY Turkish Lira                             ₺
			// TVD Tuvaluan Dollar                          $
			// UAH Ukrainian Hryvnia                        ₴
			// UYU Uruguayan Peso                           $U
			// UZS Uzbekistani Som                          лв
			// VEF Venezuelan Bolivar                       Bs
			// VND Vietnamese Dong                          ₫
			// XXX No currency                              ¤
			// YER Yemeni Rial                              ﷼
			// ZWD Zimbabwean Dollar                        Z$
			switch(ISOCurrencySymbol)
			{
			case "EGP": case "FKP": case "GIP": case "GGP": case "IMP": case "JEP": case "LBP": case "SHP": case "SYP": case "GBP": return "£";
			case "ARS": case "AUD": case "BSD": case "BBD": case "BMD": case "BND": case "CAD": case "KYD": case "CLP": case "COP": case "XCD": case "SVC": case "FJD": case "GYD": case "HKD": case "LRD": case "MXN": case "NAD": case "NZD": case "SGD": case "SBD": case "SRD": case "TVD": case "USD": return "$";
			case "EUR": return "€";
			case "ALL": return "Lek";
			case "AFN": return "؋";
			case "AWG": case "ANG": return "ƒ";
			case "AZN": return "ман";
			case "BYN": return "Br";
			case "BZD": return "BZ$";
			case "BOB": return "$b";
			case "BAM": return "KM";
			case "BWP": return "P";
			case "BGN": return "лв";
			case "BRL": return "R$";
			case "KHR": return "៛";
			case "CNY": case "JPY": return "¥";
			case "CRC": return "₡";
			case "HRK": return "kn";
			case "CUP": case "PHP": return "₱";
			case "CZK": return "Kč";
			case "DKK": case "ISK": case "NOK": case "SEK": return "kr";
			case "DOP": return "RD$";
			case "GHS": return "¢";
			case "GTQ": return "Q";
			case "HNL": return "L";
			case "HUF": return "Ft";
			case "IDR": return "Rp";
			case "IRR": case "OMR": case "QAR": case "SAR": case "YER": return "﷼";
			case "ILS": return "₪";
			case "JMD": return "J$";
			case "KZT": return "лв";
			case "KPW": case "KRW": return "₩";
			case "KGS": return "лв";
			case "LAK": return "₭";
			case "MKD": return "ден";
			case "MYR": return "RM";
			case "MUR": case "NPR": case "PKR": case "SCR": case "LKR": return "₨";
			case "MNT": return "₮";
			case "MZN": return "MT";
			case "NIO": return "C$";
			case "NGN": return "₦";
			case "PAB": return "B/.";
			case "PYG": return "Gs";
			case "PEN": return "S/.";
			case "PLN": return "zł";
			case "RON": return "lei";
			case "RUB": return "₽";
			case "RSD": return "Дин.";
			case "SOS": return "S";
			case "ZAR": return "R";
			case "CHF": return "CHF";
			case "TWD": return "NT$";
			case "THB": return "฿";
			case "TTD": return "TT$";
			case "UAH": return "₴";
			case "UYU": return "$U";
			case "UZS": return "лв";
			case "VEF": return "Bs";
			case "VND": return "₫";
			case "ZWD": return "Z$";
			}
			
			Debug.LogWarning("Failed to find currency symbol [ISOCode=" + ISOCurrencySymbol + "]");
			return null;
		}

		/// <summary>
		/// A one-time item already in purchasedNonConsumableProducts fails at once as
		/// DuplicateTransaction, and no dialog is opened.
		/// </summary>
		public void Purchase(ProductDefinition product, string developerPayload)
		{
			if(product == null)
			{
				throw new NullReferenceException("Tried to purchase with null product");
			}
			
			// If product type is not consumable we need to check if we already have this product
			if(product.type != ProductType.Consumable)
			{
				bool purchased = purchasedNonConsumableProducts.Contains(product.storeSpecificId);
				
				if(purchased)
				{
					Debug.LogError("Already purchased product [storeSpecificId=" + product.storeSpecificId + ", type" + product.type + "]");
					callback.OnPurchaseFailed(new PurchaseFailureDescription(product.id,
								PurchaseFailureReason.DuplicateTransaction, "Already purchased non consumable product"));
					return;
				}
			}
			
			//new FB purchase UI
			FB.Canvas.PayWithProductId(product.id, "purchaseiap", developerPayload, null, (IPayResult result) =>
			{
				if(!string.IsNullOrEmpty(result.Error))
				{
					Debug.LogError("FB Purchasing error [error=" + result.Error + "]");
					callback.OnPurchaseFailed(new PurchaseFailureDescription(product.id,
							PurchaseFailureReason.Unknown, result.Error));
				}
				else if(result.Cancelled)
				{
					Debug.Log("FB Cancelled purchase");
					
					callback.OnPurchaseFailed(new PurchaseFailureDescription(product.id,
						PurchaseFailureReason.UserCancelled, "User opted to cancel the purchase"));

					return;
				}
				else
				{
					Payload payload = new Payload();
					payload.json.appId = FB.AppId;
					payload.json.purchaseTime = (string)result.ResultDictionary["purchase_time"];
					string purchaseToken = (string)result.ResultDictionary["purchase_token"];
					payload.json.purchaseToken = purchaseToken;
					payload.json.paymentId = (string)result.ResultDictionary["payment_id"];
					payload.json.signedRequest = (string)result.ResultDictionary["signed_request"];

					// Developer payload is optional
					string resultDeveloperPayload = null;
					if(Utilities.TryGetValue(result.ResultDictionary, "developer_payload", out resultDeveloperPayload))
					{
						payload.json.developerPayload = resultDeveloperPayload;
					}

					// The purchase token is also used as the transaction id, which lets
					// FinishTransaction consume with it.
					OnPurchaseUIComplete(product, JsonUtility.ToJson(payload), purchaseToken);
				}
			});
		}

		void OnPurchaseUIComplete(ProductDefinition product, string developerPayload, string transactionId)
		{
			// One-time items are recorded before success is reported, so a second purchase in this
			// session is refused.
			if(product.type != ProductType.Consumable)
			{
				purchasedNonConsumableProducts.Add(product.storeSpecificId);
			}

			// Invoke successful purchase callback
			callback.OnPurchaseSucceeded(product.storeSpecificId, developerPayload, transactionId);
		}

		/// <summary>
		/// Sends request to Facebook to consume given product
		/// </summary>
		public void FinishTransaction(ProductDefinition product, string transactionId)
		{
			Debug.Log("FB Store FinishTransaction");
			if(product == null)
			{
				throw new NullReferenceException("Tried to finish transaction with null product");
			}
			
			// From the documentation:
			// The default behavior when your app delivers you an in-game product is to consume the 
			// product immediately.This allows the user to buy that item multiple times.
			if(product.type == ProductType.Consumable)
			{
				// Consumed by token. One-time items are never consumed, so FB keeps listing them
				// as unconsumed at the next start.
				ConsumePurchase(product.id, transactionId);
			}
		}
		
		void ConsumePurchase(string productId, string purchaseToken)
		{
			if(productId == null)
			{
				throw new NullReferenceException("Tried to consume null productId");
			}

			if(purchaseToken == null)
			{
				throw new NullReferenceException("Tried to consume null purchaseToken");
			}

			Debug.Log("Consuming product [productId=" + productId + "]");
			
			// The response is ignored, so a failed consume is only retried through HandlePurchases
			// at the next start.
			FB.API("/" + purchaseToken + "/consume", HttpMethod.POST,
				(IGraphResult result) =>
				{
					// We don't need to authorize the delivery of the product
				});
		}

		#region Logging

		/// <summary>
		/// These calls are removed by the compiler unless VERBOSE_LOGS is defined.
		/// </summary>
		[Conditional("VERBOSE_LOGS")]
		protected void LiveDebugLog(string log)
		{
			UnityEngine.Debug.Log("FB " + log);
		}

		[Conditional("VERBOSE_LOGS")]
		protected void LiveDebugLog(string log, object arg)
		{
			UnityEngine.Debug.Log("FB " + string.Format(log, arg));
		}

		[Conditional("VERBOSE_LOGS")]
		protected void LiveDebugLog(string log, params object[] args)
		{
			UnityEngine.Debug.Log("FB " + string.Format(log, args));
		}

		#endregion

		#region FB classes

		[Serializable]
		internal class FBCurrency
		{
			/// <summary>
			/// Its digit count sets the number of decimal places used when prices are formatted.
			/// </summary>
			public int currency_offset;
			public float usd_exchange;
			public float usd_exchange_inverse;
			public string user_currency;
		}
		
		[Serializable]
		internal class FBProduct
		{
			public string title;
			public string product_id;
			public string product_type;
			public string description;

			// FB uses cents for priceAmount https://developers.facebook.com/docs/payments/iap/productModel/#price
			// thus "biggest" units will be hundreds and lowest units will be cents
			public string price; // Price string representation ex. 0.99, 2,99
			public long price_amount_cents; // 199, 325, etc.
			public string price_currency_code; // USD, CAD, EUR, etc.
		}

		[Serializable]
		internal class FBPurchase
		{
			public string purchase_token; // Value used for consuming purchases
			public string product_id; // Product sku value
			public string app_id; // FB app id
			public long purchase_time; // Purchased timestamp in milliseconds
			public string payment_id; // FB Transaction ID
			public bool consumed; // True if purchase was already consumed
			public string signed_request; // Signed request
			public string payment_action_type; // Taget environment
			
		}

		[Serializable]
		internal struct CurrencyResult
		{
			public FBCurrency currency;
			public string id;
		}

		[Serializable]
		internal struct ProductsResult
		{
			public FBProduct[] data;
			public Paging paging;
		}

		[Serializable]
		internal struct PurchasesResult
		{
			public FBPurchase[] data;
			public Paging paging;
		}

		[Serializable]
		internal struct Payload
		{
			public PayloadJson json;
		}

		[Serializable]
		internal struct PayloadJson
		{
			// Original data from Facebook
			public string purchaseToken;
			public string paymentId;
			public string purchaseTime;
			public string appId;
			public string signedRequest;

			// Additional developer data, optional
			public string developerPayload;
		}

		#endregion
	}
}
