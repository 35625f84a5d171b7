// Stand-in for the billing service (Unity IAP, UnityEngine.Purchasing): the purchasing module, the
// configuration builder with its products, the store names and the per-store settings (kept, unused).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	/// <summary>
	/// This stub has only Consumable, while Unity IAP's ProductType also has NonConsumable and
	/// Subscription.
	/// </summary>
	public enum ProductType { Consumable }
	public enum AndroidStore { GooglePlay, CloudMoolah, SamsungApps }
	public enum FakeStoreUIMode { StandardUser }
	public enum CloudMoolahMode { AlwaysSucceed }
	public enum SamsungAppsMode { AlwaysSucceed }

	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class MacAppStore { public const string Name = "MacAppStore"; }
	public static class TizenStore { public const string Name = "TizenStore"; }
	public static class MoolahAppStore { public const string Name = "MoolahAppStore"; }

	public class StandardPurchasingModule {
		public FakeStoreUIMode useFakeStoreUIMode;
		public AndroidStore androidStore = AndroidStore.GooglePlay;

		public static StandardPurchasingModule Instance() {
			return new StandardPurchasingModule();
		}
	}

	// A product's id per store name.
	public class IDs : IEnumerable<KeyValuePair<string, string>> {
		Dictionary<string, string> m_ids = new Dictionary<string, string>();

		public void Add(string a_id, params string[] a_stores) {
			foreach (string store in a_stores) {
				m_ids[store] = a_id;
			}
		}

		public string get(string a_store, string a_default) {
			string id;
			return m_ids.TryGetValue(a_store, out id) ? id : a_default;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_ids.GetEnumerator(); }
	}

	public class ProductDefinition {
		public string id;
		public string storeSpecificId;
		public ProductType type;
		public bool enabled = true;
	}

	public interface IStoreConfiguration { }
	public interface IMicrosoftConfiguration : IStoreConfiguration { bool useMockBillingSystem { get; set; } }
	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string a_key); }
	public interface IMoolahConfiguration : IStoreConfiguration {
		string appKey { get; set; }
		string hashKey { get; set; }
		void SetMode(CloudMoolahMode a_mode);
	}
	public interface IAmazonConfiguration : IStoreConfiguration { void WriteSandboxJSON(List<ProductDefinition> a_products); }
	public interface ISamsungAppsConfiguration : IStoreConfiguration { void SetMode(SamsungAppsMode a_mode); }
	public interface ITizenStoreConfiguration : IStoreConfiguration { void SetGroupId(string a_group); }

	// One object holding every store's settings; nothing here reaches a store.
	class StoreConfiguration : IMicrosoftConfiguration, IGooglePlayConfiguration, IMoolahConfiguration,
		IAmazonConfiguration, ISamsungAppsConfiguration, ITizenStoreConfiguration {
		public bool useMockBillingSystem { get; set; }
		public string appKey { get; set; }
		public string hashKey { get; set; }
		/// <summary>
		/// SetPublicKey, both SetMode overloads, WriteSandboxJSON and SetGroupId have empty bodies
		/// here, so what they are given is dropped. In Unity IAP these calls set up the matching
		/// store, and WriteSandboxJSON writes a sandbox file for the Amazon store.
		/// </summary>
		public void SetPublicKey(string a_key) { }
		public void SetMode(CloudMoolahMode a_mode) { }
		public void WriteSandboxJSON(List<ProductDefinition> a_products) { }
		public void SetMode(SamsungAppsMode a_mode) { }
		public void SetGroupId(string a_group) { }
	}

	public class ConfigurationBuilder {
		public List<ProductDefinition> products = new List<ProductDefinition>();
		public StandardPurchasingModule module;
		StoreConfiguration m_config = new StoreConfiguration();

		public static ConfigurationBuilder Instance(StandardPurchasingModule a_module) {
			ConfigurationBuilder builder = new ConfigurationBuilder();
			builder.module = a_module;
			return builder;
		}

		public T Configure<T>() where T : IStoreConfiguration {
			return (T)(object)m_config;
		}

		public ConfigurationBuilder AddProduct(string a_id, ProductType a_type, IDs a_ids) {
			ProductDefinition def = new ProductDefinition();
			def.id = a_id;
			def.type = a_type;
			def.storeSpecificId = a_ids == null ? a_id : a_ids.get(module.androidStore.ToString(), a_id);
			products.Add(def);
			return this;
		}
	}
}
