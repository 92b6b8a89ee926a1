// Stand-in for Unity IAP (UnityEngine.Purchasing), written for Crazy Escape: only the members the game calls.
// A billing stand-in: every purchase answers unpaid, except the one after a test's PayNextPurchaseForTest().
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public class ProductDefinition { public string id, storeSpecificId; public ProductType type; }

    public class ProductMetadata
    {
        internal string id;
        public string localizedPriceString { get { return UnityPurchasing.Price(id); } }
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase = true;
    }

    public class ProductCollection { public Product[] all = new Product[0]; }
    public class PurchaseEventArgs { public Product purchasedProduct; }

    // Store name -> store-specific id, filled by a collection initializer.
    public class IDs : IEnumerable
    {
        internal Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids[s] = id; }
        IEnumerator IEnumerable.GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal Store store = new Store();
        internal List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public T Configure<T>() where T : IStoreConfiguration { return store is T t ? t : default(T); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs = null)
        {
            string sid;
            if (storeIDs == null || !storeIDs.ids.TryGetValue("GooglePlay", out sid)) sid = id;
            products.Add(new ProductDefinition { id = id, storeSpecificId = sid, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static Dictionary<string, string> prices = new Dictionary<string, string>();
        internal static bool payNext;

        // The store catalogue's localized price of a product (the host's part).
        public static void SetStorePrice(string id, string price) { prices[id] = price; }
        internal static string Price(string id) { string p; return prices.TryGetValue(id, out p) ? p : ""; }

        // Only a test's own call: the next purchase is paid and reaches ProcessPurchase.
        public static void PayNextPurchaseForTest() { payNext = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = builder.store;
            store.listener = listener;
            store.products.all = builder.products.ConvertAll(d =>
                new Product { definition = d, metadata = new ProductMetadata { id = d.id } }).ToArray();
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
    {
        internal IStoreListener listener;
        internal string publicKey;
        public ProductCollection products { get; } = new ProductCollection();

        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }
        public void RestoreTransactions(Action<bool> callback) { callback(true); }
        public void SetPublicKey(string key) { publicKey = key; }

        public void InitiatePurchase(Product product)
        {
            bool paid = UnityPurchasing.payNext;
            UnityPurchasing.payNext = false;
            Debug.Log("Store purchase " + product.definition.id + (paid ? ": paid" : ": declined"));
            if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
