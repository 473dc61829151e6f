// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initialises with the products added
// to the builder, each priced from the stand-in's own metadata (DefaultPrice). It
// never takes payment: every purchase fails (OnPurchaseFailed) and restore reports false.
// Only a test's own call to StoreController.CompleteNextPurchase() / CompleteNextRestore() makes
// the next one succeed. The store answers on a later frame, as a real store does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	/// <summary>Store name -> the product's id in that store.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) m_ids[s] = id; }
		internal string For(string store) => m_ids.TryGetValue(store, out string id) ? id : null;
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_ids.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string store = Application.platform == RuntimePlatform.IPhonePlayer ? AppleAppStore.Name : GooglePlay.Name;
			Products.Add(new ProductDefinition(id, storeIDs?.For(store) ?? id));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id; this.storeSpecificId = storeSpecificId;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; }
		public ProductMetadata(string priceString) { localizedPriceString = priceString; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase => true;
		internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
		public override string ToString() => definition.id;
	}

	public class ProductCollection
	{
		readonly List<Product> m_products;
		internal ProductCollection(List<Product> products) { m_products = products; }
		public Product WithID(string id) => m_products.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StoreController(listener, builder.Products);
			Debug.Log("Purchasing: store initialising with " + builder.Products.Count + " products");
			StoreAnswers.Later(() => listener.OnInitialized(store, store));
		}
	}

	/// <summary>The stand-in's store: controller, extension provider and Apple extensions in one.</summary>
	public class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
	{
		const string DefaultPrice = "$0.99";

		static int s_paidPurchases, s_paidRestores;

		/// <summary>Stand-in only, for a test's own call: the next purchase is paid and succeeds.</summary>
		public static void CompleteNextPurchase() => s_paidPurchases++;
		/// <summary>Stand-in only, for a test's own call: the next restore reports true.</summary>
		public static void CompleteNextRestore() => s_paidRestores++;

		readonly IStoreListener m_listener;
		public ProductCollection products { get; }

		internal StoreController(IStoreListener listener, List<ProductDefinition> definitions)
		{
			m_listener = listener;
			products = new ProductCollection(definitions.Select(d => new Product(d,
				new ProductMetadata(DefaultPrice))).ToList());
		}

		public void InitiatePurchase(Product product)
		{
			bool paid = s_paidPurchases > 0;
			if (paid) s_paidPurchases--;
			Debug.Log("Purchasing: purchase of '" + product.definition.id + "' " + (paid ? "paid" : "fails, unpaid"));
			StoreAnswers.Later(() =>
			{
				if (paid) m_listener.ProcessPurchase(new PurchaseEventArgs(product));
				else m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			});
		}

		public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

		public void RestoreTransactions(Action<bool> callback)
		{
			bool restored = s_paidRestores > 0;
			if (restored) s_paidRestores--;
			Debug.Log("Purchasing: restore transactions, " + restored);
			StoreAnswers.Later(() => callback?.Invoke(restored));
		}
	}

	/// <summary>
	/// Runs the store's answers in the next Update of a hidden object kept across scenes (gone with
	/// the engine's Reset, and its pending answers with it).
	/// </summary>
	class StoreAnswers : MonoBehaviour
	{
		static StoreAnswers s_instance;
		readonly List<Action> m_pending = new List<Action>();

		internal static void Later(Action answer)
		{
			if (!s_instance)
			{
				var go = new GameObject("[Store stand-in]");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<StoreAnswers>();
			}
			s_instance.m_pending.Add(answer);
		}

		void Update()
		{
			Action[] answers = m_pending.ToArray();
			m_pending.Clear();
			foreach (Action a in answers)
			{
				try { a(); }
				catch (Exception e) { Engine.LogException(e); }
			}
		}
	}
}
