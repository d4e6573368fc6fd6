// Stand-in for Unity IAP: a store that answers at once and, unless a test has set it to pay, unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
        public Product(string id) { definition = new ProductDefinition { id = id, storeSpecificId = id }; }
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static bool pays;
        internal static List<Product> owned = new List<Product>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Console.WriteLine("Store: initialised with " + builder.products.all.Count + " product(s)");
            Store store = new Store { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }

        /// <summary>Stand-in only, for tests: makes the store take payment, or be unpaid again with nothing owned.</summary>
        public static void setStorePays(bool value)
        {
            pays = value;
            if (!value) owned.Clear();
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public IStoreListener listener;
        public ProductCollection products { get; set; }

        public T GetExtension<T>() => (T)(object)this;

        public void InitiatePurchase(Product product)
        {
            Console.WriteLine("Store: purchase of '" + product.definition.id + "' " + (UnityPurchasing.pays ? "paid" : "not paid"));
            if (!UnityPurchasing.pays)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            UnityPurchasing.owned.Add(product);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Console.WriteLine("Store: restoring " + UnityPurchasing.owned.Count + " purchase(s)");
            foreach (Product p in UnityPurchasing.owned) listener.ProcessPurchase(new PurchaseEventArgs(p));
            callback(true);
        }
    }
}
