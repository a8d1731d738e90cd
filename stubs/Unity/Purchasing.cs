// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that knows the products added and answers every purchase unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PaymentDeclined }

    /// <summary>
    /// The store names match Unity's constants; only the Google Play id is ever read by this stub.
    /// </summary>
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AmazonApps { public const string Name = "AmazonAppStore"; }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) byStore[store] = id;
        }

        internal string For(string store) { return byStore.TryGetValue(store, out var id) ? id : null; }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, ProductMetadata metadata, string receipt = null)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.receipt = receipt;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; set; }
        public string receipt { get; set; }
    }

    public class ProductCollection
    {
        readonly List<Product> list;

        internal ProductCollection(List<Product> list) { this.list = list; }

        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Each product keeps only its Google Play id, falling back to the generic id, unlike
            // Unity, which picks the id for the store in use.
            definitions.Add(new ProductDefinition(id, storeIDs?.For(GooglePlay.Name) ?? id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly string[] prices = { "$0.99", "$1.99", "$4.99", "$9.99", "$19.99" };

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            /// <summary>
            /// Every purchase fails at once with PaymentDeclined, and ProcessPurchase is never
            /// called.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                Console.WriteLine("Purchasing: " + product.definition.id + " declined (" + PurchaseFailureReason.PaymentDeclined + ")");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T extension ? extension : default(T); }

            /// <summary>
            /// Always reports failure without restoring anything.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) { callback(false); }
        }

        /// <summary>
        /// Calls OnInitialized synchronously before returning and never OnInitializeFailed, unlike
        /// Unity, which answers later. The price comes from the id's last character: an id ending
        /// in "3" gives tier 2, "$4.99"; any other ending clamps to the first or last price.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.definitions.Select(d =>
            {
                var tier = Math.Clamp(d.id[d.id.Length - 1] - '1', 0, prices.Length - 1);
                return new Product(d, new ProductMetadata(prices[tier]));
            }).ToList();
            var store = new Store { listener = listener, products = new ProductCollection(products) };
            Console.WriteLine("Purchasing: initialized with " + products.Count + " products");
            listener.OnInitialized(store, store);
        }
    }
}
