// Stand-in for the billing service (Unity IAP, UnityEngine.Purchasing): UnityPurchasing.Initialize
// answers with the builder's products; every purchase fails unpaid unless a test sets
// approve_next_purchase, and then ProcessPurchase runs with a made-up receipt. No money, no keys.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public class Product {
		public ProductDefinition definition;
		public bool availableToPurchase = true;
		public string receipt;
		public string transactionID;
	}

	public class ProductCollection {
		public Product[] all;
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct;

		public PurchaseEventArgs(Product a_product) {
			purchasedProduct = a_product;
		}
	}

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product item, PurchaseFailureReason r);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product a_product, string a_payload);
		void ConfirmPendingPurchase(Product a_product);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RegisterPurchaseDeferredListener(Action<Product> a_callback); }
	public interface ISamsungAppsExtensions : IStoreExtension { }
	public interface IMoolahExtension : IStoreExtension { }
	public interface IMicrosoftExtensions : IStoreExtension { }

	public interface IExtensionProvider {
		T GetExtension<T>() where T : IStoreExtension;
	}

	class StoreExtensions : IExtensionProvider, IAppleExtensions, ISamsungAppsExtensions, IMoolahExtension, IMicrosoftExtensions {
		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
		public void RegisterPurchaseDeferredListener(Action<Product> a_callback) { }
	}

	class StoreController : IStoreController {
		IStoreListener m_listener;
		ProductCollection m_products = new ProductCollection();
		int m_transactions;

		public StoreController(IStoreListener a_listener, List<ProductDefinition> a_defs) {
			m_listener = a_listener;
			m_products.all = new Product[a_defs.Count];
			for (int i = 0; i < a_defs.Count; i++) {
				m_products.all[i] = new Product();
				m_products.all[i].definition = a_defs[i];
			}
		}

		public ProductCollection products {
			get { return m_products; }
		}

		/// <summary>
		/// Unlike Unity IAP, which hands a purchase to the store and answers later, this stub
		/// answers within the call. It declines unless approve_next_purchase is set, clears that
		/// flag, and ignores what ProcessPurchase returns.
		/// </summary>
		public void InitiatePurchase(Product a_product, string a_payload) {
			if (!UnityPurchasing.approve_next_purchase) {
				Debug.Log("[Store] purchase of " + a_product.definition.id + " declined: not paid");
				m_listener.OnPurchaseFailed(a_product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			UnityPurchasing.approve_next_purchase = false;
			m_transactions++;
			a_product.transactionID = "TEST." + m_transactions;
			a_product.receipt = "{\"Store\":\"" + GooglePlay.Name + "\",\"TransactionID\":\"" + a_product.transactionID + "\",\"Payload\":\"test purchase " + a_product.definition.storeSpecificId + "\"}";
			Debug.Log("[Store] purchase of " + a_product.definition.id + " approved by the test");
			m_listener.ProcessPurchase(new PurchaseEventArgs(a_product));
		}

		/// <summary>
		/// Only logs here; in Unity IAP this completes a purchase left pending.
		/// </summary>
		public void ConfirmPendingPurchase(Product a_product) {
			Debug.Log("[Store] confirmed " + a_product.definition.id);
		}
	}

	public static class UnityPurchasing {
		// Only tests set it: the next purchase is approved instead of declined.
		public static bool approve_next_purchase;

		public static void Initialize(IStoreListener a_listener, ConfigurationBuilder a_builder) {
			foreach (ProductDefinition def in a_builder.products) {
				Debug.Log("[Store] product " + def.id + " (" + def.storeSpecificId + ", " + def.type + ")");
			}
			a_listener.OnInitialized(new StoreController(a_listener, a_builder.products), new StoreExtensions());
		}
	}
}
