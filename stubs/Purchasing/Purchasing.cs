// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in whose store lists the configured products and answers every purchase unpaid (cancelled); only a test's call to StandardPurchasingModule.CompletePurchaseForTest completes one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SdkStandIns;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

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
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void RefreshAppReceipt(Action<string> successCallback, Action errorCallback);
    }

    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IAppleConfiguration : IStoreConfiguration { string appReceipt { get; } }

    public interface IPurchasingModule { }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        internal string For(string store) => byStore.TryGetValue(store, out var id) ? id : null;
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice;
        }
        public string localizedPriceString { get; }
        public string localizedTitle { get; }
        public string localizedDescription { get; }
        public string isoCurrencyCode { get; }
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Metadata is fixed at a 0.99 USD price, with the id as both title and description,
            // unlike Unity IAP, which fills it from the store's product details.
            metadata = new ProductMetadata("$0.99", definition.id, definition.id, "USD", 0.99m);
        }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }

    public class ProductCollection
    {
        readonly Product[] items;
        internal ProductCollection(IEnumerable<Product> products) { items = products.ToArray(); }
        public Product[] all => items;
        public Product WithID(string id) => items.FirstOrDefault(p => p.definition.id == id);
        public Product WithStoreSpecificID(string id) => items.FirstOrDefault(p => p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        readonly StandInStore.Configuration configuration = new StandInStore.Configuration();
        ConfigurationBuilder() { }
        /// <summary>
        /// The modules are ignored and no store is chosen, whereas Unity IAP uses them to pick the
        /// store implementation.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            definitions.RemoveAll(d => d.id == id);
            // Only the GooglePlay entry of the store ids is used, falling back to the id, while
            // Unity IAP takes the entry for the active store.
            definitions.Add(new ProductDefinition(id, storeIDs?.For(GooglePlay.Name) ?? id, type));
            return this;
        }
        public T Configure<T>() where T : IStoreConfiguration => (T)(object)configuration;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.definitions.Select(d => new Product(d)));
            Later.Run(() =>
            {
                StandInStore.Current = store;
                listener.OnInitialized(store, store);
            });
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal static StandInStore Current;
        static StandInStore() { Later.OnReset(() => Current = null); }

        internal readonly IStoreListener listener;
        internal StandInStore(IStoreListener listener, IEnumerable<Product> items) { this.listener = listener; products = new ProductCollection(items); }

        public ProductCollection products { get; }
        public void InitiatePurchase(Product product, string payload)
        {
            var reason = product != null && products.all.Contains(product) ? PurchaseFailureReason.UserCancelled : PurchaseFailureReason.ProductUnavailable;
            Later.Run(() => listener.OnPurchaseFailed(product, reason));
        }
        public void InitiatePurchase(string productId, string payload) => InitiatePurchase(products.WithID(productId), payload);
        public void InitiatePurchase(Product product) => InitiatePurchase(product, null);
        public void InitiatePurchase(string productId) => InitiatePurchase(productId, null);
        /// <summary>
        /// Empty here, while Unity IAP tells the store to finish the pending transaction.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { }

        public T GetExtension<T>() where T : IStoreExtension => this is T ext ? ext : default;
        /// <summary>
        /// Always reports false, unlike Unity IAP, which asks the App Store to restore past
        /// purchases.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => Later.Run(() => callback?.Invoke(false));
        public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback) => Later.Run(() => errorCallback?.Invoke());

        internal class Configuration : IGooglePlayConfiguration, IAppleConfiguration
        {
            public void SetPublicKey(string key) { }
            public string appReceipt => string.Empty;
        }
    }
}
