// Stand-in for Unity IAP (UnityEngine.Purchasing), the store's billing. Initialize hands the
// listener the builder's products; a purchase answers unpaid (PaymentDeclined) unless a test's own
// call paid the next one. A paid non-consumable leaves a receipt in the data folder, which the
// products show at the next start.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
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
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal List<Product> products;

        public Product WithID(string id)
        {
            return products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public static class UnityPurchasing
    {
        static bool payNext;

        /// <summary>
        /// A test's own call: the next purchase is paid.
        /// </summary>
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        internal static void ResetState()
        {
            payNext = false;
        }

        static string ReceiptsPath
        {
            get { return Path.Combine(Application.persistentDataPath, "store-receipts.txt"); }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            string[] receipts = File.Exists(ReceiptsPath) ? File.ReadAllLines(ReceiptsPath) : new string[0];
            Store store = new Store(listener)
            {
                products = new ProductCollection
                {
                    products = builder.definitions.Select(d => new Product { definition = d, availableToPurchase = true, hasReceipt = receipts.Contains(d.id) }).ToList()
                }
            };
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener)
            {
                this.listener = listener;
            }

            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                bool paid = payNext;
                payNext = false;
                Engine.Later(() =>
                {
                    if (!paid)
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    if (product.definition.type == ProductType.NonConsumable)
                    {
                        File.AppendAllLines(ReceiptsPath, new[] { product.definition.id });
                        product.hasReceipt = true;
                    }
                    // The returned result is ignored in this stub; with Unity IAP a Pending result
                    // keeps the purchase open until ConfirmPendingPurchase is called.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                });
            }
        }
    }
}
