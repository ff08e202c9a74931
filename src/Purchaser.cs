/*
 * Registers the in-app products with Unity IAP once, as a persistent singleton, and routes each
 * purchase back to the object that asked for it. Buy records the buyer under its product id before
 * starting the store purchase. ProcessPurchase looks that buyer up, removes it and calls
 * OnPurchaseCompleted, then reports the transaction to analytics and Facebook. A failure report
 * calls OnPurchaseFailed on the recorded buyer but leaves it in the map. Price lookups and
 * purchases need the store to have finished initialising.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener {

	public interface PurchaserCallbacks {
		void OnPurchaseCompleted();
		void OnPurchaseFailed();
	}

	public static Purchaser instance;
	public bool isStoreInitialized;

	public static readonly string
		PRODUCT_REMOVE_TIMERS = "remove_timers",
		PRODUCT_SPO1 = "spo1",
		PRODUCT_SD = "sd",
		PRODUCT_FS = "fs";

	private IStoreController storeController;
	private Dictionary<string, PurchaserCallbacks> buyers = new Dictionary<string, PurchaserCallbacks>();

	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// Four consumable cash packs, cash_pack_1 to cash_pack_4, can be bought repeatedly; the
		// products added after them are bought once.
		for (int pack = 1; pack <= 4; pack++) {
			builder.AddProduct(CashPackID(pack), ProductType.Consumable);
		}
		builder.AddProduct(PRODUCT_REMOVE_TIMERS, ProductType.NonConsumable);
		builder.AddProduct(PRODUCT_SPO1, ProductType.NonConsumable);
		builder.AddProduct(PRODUCT_SD, ProductType.NonConsumable);
		builder.AddProduct(PRODUCT_FS, ProductType.NonConsumable);
		UnityPurchasing.Initialize(this, builder);
	}

	public static string CashPackID (int pack) {
		return "cash_pack_" + pack;
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
		storeController = controller;
		isStoreInitialized = true;
		print ("PURCHASER: Store initialized");
	}

	public void OnInitializeFailed (InitializationFailureReason error) {
		print ("PURCHASER: Store failed to initialize: " + error);
	}

	private string GetLocalizedPrice (string productId) {
		// Needs the store initialised, because storeController stays null until OnInitialized
		// runs.
		return storeController.products.WithID(productId).metadata.localizedPriceString;
	}

	public string GetCashPackLocalizedPriceString (int pack) { return GetLocalizedPrice(CashPackID(pack)); }
	public string GetRemoveTimersLocalizedPrice () { return GetLocalizedPrice(PRODUCT_REMOVE_TIMERS); }
	public string GetSPO1LocalizedPrice () { return GetLocalizedPrice(PRODUCT_SPO1); }
	public string GetSDLocalizedPrice () { return GetLocalizedPrice(PRODUCT_SD); }
	public string GetFSLocalizedPrice () { return GetLocalizedPrice(PRODUCT_FS); }

	public void BuyConsumableCashPack (PurchaserCallbacks buyer, int pack) { Buy(buyer, CashPackID(pack)); }
	public void BuyRemoveTimers (PurchaserCallbacks buyer) { Buy(buyer, PRODUCT_REMOVE_TIMERS); }
	public void BuySPO1 (PurchaserCallbacks buyer) { Buy(buyer, PRODUCT_SPO1); }
	public void BuySD (PurchaserCallbacks buyer) { Buy(buyer, PRODUCT_SD); }
	public void BuyFS (PurchaserCallbacks buyer) { Buy(buyer, PRODUCT_FS); }

	private void Buy (PurchaserCallbacks buyer, string productId) {
		// One buyer per product: a later Buy of the same product replaces the earlier one, and the
		// entry is recorded even when the store is not ready.
		buyers[productId] = buyer;
		if (!isStoreInitialized) {
			print ("PURCHASER: Store is not initialized, can't buy " + productId);
			buyer.OnPurchaseFailed();
			return;
		}
		print ("PURCHASER: Buying " + productId);
		storeController.InitiatePurchase(productId);
	}

	// Called by the store once a purchase is paid: the buyer pays its reward and the purchase is reported.
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
		Product product = args.purchasedProduct;
		string productId = product.definition.id;
		print ("PURCHASER: Purchased " + productId);

		PurchaserCallbacks buyer;
		// A purchase with no recorded buyer calls no one here but is still reported below.
		if (buyers.TryGetValue(productId, out buyer)) {
			buyers.Remove(productId);
			buyer.OnPurchaseCompleted();
		}

		GameObject analytics = GameObject.FindGameObjectWithTag("UnityAnalytics");
		// Needs an active object tagged UnityAnalytics that holds both event components.
		analytics.GetComponent<PurchaseTransaction>().SendTransactionEvent(productId, (float) product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.receipt);
		analytics.GetComponent<InAppPurchasePerformed>().SendCustomEvent();
		FacebookManager.instance.LogPurchaseEvent(product.metadata.isoCurrencyCode, product.metadata.localizedPrice, productId);

		// Complete tells the store the purchase is finished, so it is not delivered again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason reason) {
		string productId = product != null ? product.definition.id : string.Empty;
		print ("PURCHASER: Purchase of " + productId + " failed: " + reason);
		PurchaserCallbacks buyer;
		if (buyers.TryGetValue(productId, out buyer)) {
			// The buyer stays in the map after a failure until the next Buy for this product
			// replaces it.
			buyer.OnPurchaseFailed();
		}
	}
}
