// Stand-in for Unity IAP: an unpaid store with no network; products are made from their definitions and every purchase fails a frame later.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum FakeStoreUIMode
    {
        StandardUser
    }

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
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode;

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    // Store-specific ids, written as { { "id", "Store" } }: id by store.
    public class IDs : Dictionary<string, string>
    {
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; }
        public string localizedTitle { get; }
        public string localizedDescription { get; }
        public string isoCurrencyCode { get; }
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, ProductMetadata metadata, string receipt)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.receipt = receipt;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class ProductCollection
    {
        public ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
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
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IAmazonConfiguration
    {
        void WriteSandboxJSON(HashSet<ProductDefinition> products);
    }

    public class ConfigurationBuilder : IAmazonConfiguration
    {
        public HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored here, unlike Unity, which builds the configuration for
        /// that module.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// Unlike Unity, which uses storeIDs to map each store's own product id, this stub ignores
        /// them and keeps only the id and the type.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }

        // The builder itself stands for every store's configuration.
        public T Configure<T>()
        {
            return (T)(object)this;
        }

        // No Amazon sandbox here: nothing to write.
        void IAmazonConfiguration.WriteSandboxJSON(HashSet<ProductDefinition> products)
        {
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] all = builder.products.Select(definition =>
            {
                // Every price is made up from the id's length: "coins" has length 5, 5 % 5 = 0, so
                // the price is 0.99 and the string is "$0.99"; "gems" gives 4 + 0.99 = 4.99.
                decimal price = definition.id.Length % 5 + 0.99m;
                // The receipt is null, so hasReceipt is false for every product, and nothing is
                // reported as already owned.
                return new Product(definition, new ProductMetadata("$" + price, definition.id, definition.type + " " + definition.id, "USD", price), null);
            }).ToArray();
            UnpaidStore store = new UnpaidStore(listener, new ProductCollection(all));
            // Unlike Unity, OnInitializeFailed is never called: initialisation always succeeds and
            // passes the store as both the controller and the extension provider.
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        private class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener Listener;

            public UnpaidStore(IStoreListener listener, ProductCollection products)
            {
                Listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                // Unlike Unity, no store is contacted: every purchase logs this line and is then
                // reported to OnPurchaseFailed as PaymentDeclined, so ProcessPurchase is never
                // called.
                Debug.Log("[Purchasing] unpaid store: the purchase of " + product.definition.id + " fails");
                Engine.Later(() => Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }

            public T GetExtension<T>()
            {
                return (T)(object)this;
            }

            // Purchases are never deferred here.
            public void RegisterPurchaseDeferredListener(Action<Product> callback)
            {
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("[Purchasing] restoring transactions: nothing to restore");
                Engine.Later(() => callback(true));
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; }
        public DateTime purchaseDate { get; }
        public string transactionID { get; }
        public int purchaseState { get; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; }
        public DateTime purchaseDate { get; }
        public string transactionID { get; }
        public string originalTransactionIdentifier { get; }
        public DateTime cancellationDate { get; }
        public int quantity { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    // Holds no store keys, so no receipt can be validated.
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("no store keys: the receipt cannot be validated");
        }
    }
}
