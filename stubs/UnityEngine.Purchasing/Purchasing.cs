/*
 * Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid. Initialize answers
 * OnInitialized on a later frame with the builder's products, priced from catalog.txt beside this
 * file (a product missing there is not available); InitiatePurchase always answers
 * OnPurchaseFailed. No payment is ever made here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        public Product(string id, string price)
        {
            definition = new ProductDefinition { id = id, storeSpecificId = id };
            metadata = new ProductMetadata { localizedPriceString = price ?? "" };
            availableToPurchase = price != null;
        }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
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

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<KeyValuePair<string, ProductType>> products = new List<KeyValuePair<string, ProductType>>();

        /// <summary>
        /// The modules are ignored here; the stub keeps only the products added to the builder.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new KeyValuePair<string, ProductType>(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Never answers OnInitializeFailed, even when no product has a price; Unity IAP uses that
        /// callback to report a failed initialization.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var prices = new Dictionary<string, string>();
            using (var reader = new StreamReader(typeof(UnityPurchasing).Assembly.GetManifestResourceStream("catalog.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Split(' ');
                    if (parts.Length == 2) prices[parts[0]] = parts[1];
                }
            }
            var store = new Store(listener);
            foreach (var p in builder.products)
            {
                string price;
                store.products.all.Add(new Product(p.Key, prices.TryGetValue(p.Key, out price) ? price : null));
            }
            Engine.Later(() =>
            {
                Console.WriteLine("[store] initialized with " + store.products.all.Count + " products");
                listener.OnInitialized(store, store);
            });
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener)
            {
                this.listener = listener;
                products = new ProductCollection();
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                Console.WriteLine("[store] purchase of " + product.definition.id + " requested; no payment is made here");
                Engine.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            /// <summary>
            /// Always reports false here; on Apple stores Unity IAP passes whether restoring the
            /// transactions succeeded.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) { Engine.Later(() => callback(false)); }
        }
    }
}
