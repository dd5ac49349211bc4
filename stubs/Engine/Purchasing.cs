// Stand-in for Unity In-App Purchasing (UnityEngine.Purchasing): the store initializes with the
// products it is given and answers unpaid: every purchase fails with PaymentDeclined, unless a
// test's own call to StandardPurchasingModule.SetPaidForTest sets it paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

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
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        internal static bool paid;
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
        /// <summary>Only for a test's own call: the store then answers purchases as paid.</summary>
        public static void SetPaidForTest(bool value) => paid = value;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialization finishes inside this call with every product available and never
            // reaches OnInitializeFailed, whereas the real UnityPurchasing.Initialize completes
            // asynchronously.
            var store = new Store(listener);
            foreach (ProductDefinition d in builder.products) store.products.all.Add(new Product { definition = d, availableToPurchase = true });
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        public Store(IStoreListener listener) { this.listener = listener; }
        public ProductCollection products { get; } = new ProductCollection();
        public void InitiatePurchase(Product product)
        {
            // The listener's PurchaseProcessingResult is ignored, so Pending is treated like
            // Complete. The real store keeps a pending purchase open until it is confirmed.
            if (StandardPurchasingModule.paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
        /// <summary>
        /// This always reports failure immediately without restoring anything, whereas Unity's
        /// restore calls back with true when it succeeds.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(false);
    }
}
