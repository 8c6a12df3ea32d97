// Stand-in for Unity IAP: a test store that lists the products added, at one test price, and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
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

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly string storeSpecificId;
        public readonly ProductType type;

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public readonly string localizedPriceString;

        internal ProductMetadata(string price)
        {
            localizedPriceString = price;
        }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata;
        public readonly bool availableToPurchase = true;
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> m_Products;

        internal ProductCollection(List<Product> products)
        {
            m_Products = products;
        }

        public Product WithID(string id)
        {
            return m_Products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
            product.transactionID = Guid.NewGuid().ToString("N");
        }
    }

    public static class UnityPurchasing
    {
        const string TestPrice = "$0.99";

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.m_Products.Select(d => new Product(d, new ProductMetadata(TestPrice))).ToList();
            Debug.Log("IAP initialized: " + products.Count + " products");
            var store = new TestStore(listener, new ProductCollection(products));
            // OnInitialized is called before Initialize returns, and OnInitializeFailed never is;
            // Unity IAP initializes asynchronously and can report failure.
            listener.OnInitialized(store, store);
        }

        class TestStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener m_Listener;

            public TestStore(IStoreListener listener, ProductCollection products)
            {
                m_Listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Purchase " + product.definition.id + " failed: " + PurchaseFailureReason.PaymentDeclined);
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                // Every extension type asked for gets this store object, so a type it does not
                // implement throws InvalidCastException; Unity IAP hands out its own extension
                // objects.
                return (T)(IStoreExtension)this;
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("IAP restore: nothing to restore");
                // Restoring reports success at once with no purchases replayed; on Apple stores
                // Unity IAP replays restored purchases through ProcessPurchase before calling
                // back.
                callback(true);
            }
        }
    }
}
