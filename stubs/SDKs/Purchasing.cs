// Stand-in for Unity In-App Purchasing (UnityEngine.Purchasing): the store initializes at once with
// the products the builder added; every purchase answers unpaid. Only a test's own call to the
// listener's ProcessPurchase completes one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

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

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId => id;
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, string price)
        {
            this.definition = definition;
            metadata = new ProductMetadata { localizedPriceString = price };
        }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal Product[] all;
        /// <summary>Null for an id the builder did not add.</summary>
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products);
            // OnInitialized is called before Initialize returns, whereas Unity IAP reports it
            // later, once the store has answered.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
            {
                this.listener = listener;
                // Every product gets the fixed price "$0.99", whereas the real store supplies each
                // product's localized price.
                products = new ProductCollection { all = definitions.Select(d => new Product(d, "$0.99")).ToArray() };
            }

            public ProductCollection products { get; }

            /// <summary>Every purchase answers unpaid.</summary>
            public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);

            /// <summary>
            /// Every extension is the default value, null for an interface such as
            /// IAppleExtensions, whereas Unity IAP returns the platform's implementation.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}
