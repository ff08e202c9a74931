// Stand-in for Unity's in-app purchasing (billing) API: initialises with the products it is given,
// priced from the table below, and answers every purchase unpaid through the listener's
// OnPurchaseFailed. Nothing here takes a payment, so nothing turns a purchase paid.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IExtensionProvider {}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StandardPurchasingModule {
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder {
		internal readonly Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type) {
			products[id] = type;
			return this;
		}
	}

	public class ProductDefinition {
		public string id { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class ProductMetadata {
		public string localizedPriceString { get; internal set; }
		public decimal localizedPrice { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
	}

	public class Product {
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection {
		internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

		public Product WithID(string id) {
			Product product;
			return byId.TryGetValue(id, out product) ? product : null;
		}
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public static class UnityPurchasing {
		static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal> {
			{ "cash_pack_1", 0.99m }, { "cash_pack_2", 2.99m }, { "cash_pack_3", 4.99m }, { "cash_pack_4", 9.99m },
			{ "remove_timers", 1.99m }, { "spo1", 4.99m }, { "sd", 2.99m }, { "fs", 1.99m },
		};
		const decimal defaultPrice = 0.99m;

		class Store : IStoreController, IExtensionProvider {
			public IStoreListener listener;
			public ProductCollection products { get; } = new ProductCollection();

			public void InitiatePurchase(string productId) {
				Product product = products.WithID(productId);
				Debug.Log("Store: " + productId + " was not paid");
				listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
			}
		}

		/// <summary>
		/// Calls OnInitialized or OnInitializeFailed before returning, whereas Unity's
		/// UnityPurchasing.Initialize answers asynchronously, once the store has replied.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			if (builder.products.Count == 0) {
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var store = new Store { listener = listener };
			foreach (var entry in builder.products) {
				decimal price;
				if (!prices.TryGetValue(entry.Key, out price)) price = defaultPrice;
				// Every product gets the currency code USD and a "$" price string with two
				// decimals in the invariant culture, whatever the device's locale, where Unity
				// takes both from the store.
				store.products.byId[entry.Key] = new Product {
					definition = new ProductDefinition { id = entry.Key, type = entry.Value },
					metadata = new ProductMetadata { localizedPrice = price, isoCurrencyCode = "USD", localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture) },
				};
			}
			Debug.Log("Store: initialised with " + string.Join(", ", builder.products.Keys));
			listener.OnInitialized(store, store);
		}
	}
}
