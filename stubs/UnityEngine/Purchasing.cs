// Stand-in of the in-app purchase store for running the game here: every purchase is refused as unpaid and nothing is restored.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        PaymentDeclined,
        UserCancelled,
        Unknown
    }

    /// <summary>
    /// The game's side of the store: told when the store is ready and how each purchase ended.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule sInstance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return sInstance;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    /// <summary>
    /// Collects the products the game sells before the store is initialized.
    /// </summary>
    public class ConfigurationBuilder
    {
        internal readonly Dictionary<string, ProductDefinition> mProducts = new Dictionary<string, ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            mProducts[id] = new ProductDefinition(id, type);
            return this;
        }
    }

    /// <summary>
    /// The store. No payment can be made here, so every purchase is refused; only a test can
    /// deliver a purchase, through CompletePurchaseForTest.
    /// </summary>
    public static class UnityPurchasing
    {
        private static IStoreListener sListener;
        private static readonly Dictionary<string, Product> sProducts = new Dictionary<string, Product>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            sListener = listener;
            sProducts.Clear();
            foreach (ProductDefinition definition in builder.mProducts.Values)
            {
                sProducts[definition.id] = new Product(definition);
            }

            Console.WriteLine("Store initialized with " + sProducts.Count + " product(s)");
            listener.OnInitialized(new StoreController(), new ExtensionProvider());
        }

        /// <summary>
        /// For tests only: delivers a paid purchase of a known product to the listener, as the
        /// store would after a real payment.
        /// </summary>
        public static void CompletePurchaseForTest(string productId)
        {
            if (sListener == null)
            {
                throw new InvalidOperationException("Store not initialized");
            }

            Product product;
            if (productId == null || !sProducts.TryGetValue(productId, out product))
            {
                throw new ArgumentException("Unknown product: " + productId, "productId");
            }

            Console.WriteLine("Purchase completed (test): " + productId);
            sListener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        // Forgets the listener and the products, so the store is uninitialized again.
        internal static void ResetStandIn()
        {
            sListener = null;
            sProducts.Clear();
        }

        private static void initiatePurchase(string productId)
        {
            if (sListener == null)
            {
                Console.WriteLine("Purchase refused, store not initialized: " + productId);
                return;
            }

            Product product;
            if (productId != null && sProducts.TryGetValue(productId, out product))
            {
                Console.WriteLine("Purchase refused, not paid: " + productId);
                sListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
            else
            {
                // The store sells no such product; the one reported carries only the asked id.
                Console.WriteLine("Purchase refused, unknown product: " + productId);
                sListener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
            }
        }

        private class StoreController : IStoreController
        {
            public void InitiatePurchase(string productId)
            {
                initiatePurchase(productId);
            }
        }

        private class ExtensionProvider : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                if (this is T)
                {
                    return (T) (object) this;
                }
                return default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // Nothing was ever paid for here, so there is nothing to restore.
                Console.WriteLine("Restore purchases: nothing restored");
                if (callback != null)
                {
                    callback(true);
                }
            }
        }
    }
}
