// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: initialises on the next frame and
// answers a purchase a second later. It answers unpaid (payment declined); only a test sets PaysPurchases.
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
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;

        /// <summary>
        /// Always true here; in Unity IAP it depends on what the store reported for the product.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> All = new List<Product>();

        public Product WithID(string id) => All.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection Products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.All.Add(new Product {definition = new ProductDefinition {id = id}});
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Whether the store takes the payment; only a test's own call sets it.</summary>
        public static bool PaysPurchases;

        static UnityPurchasing()
        {
            Engine.Resetting += () => PaysPurchases = false;
        }

        /// <summary>
        /// OnInitializeFailed is never called here, while Unity IAP calls it when billing is
        /// unavailable.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            Engine.Schedule(0f, () => listener.OnInitialized(new Store(listener, builder.Products), new Extensions()));

        private sealed class Extensions : IExtensionProvider
        {
        }

        private sealed class Store : IStoreController
        {
            private readonly IStoreListener _listener;

            public Store(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                var id = product.definition.id;
                Engine.Report("purchase " + id + " pending");
                Engine.Schedule(1f, () =>
                {
                    if (!PaysPurchases)
                    {
                        Engine.Report("purchase " + id + " declined");
                        _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }

                    Engine.Report("purchase " + id + " paid");
                    // The returned result is dropped and nothing is kept, whereas Unity IAP
                    // delivers a purchase left Pending again until it is confirmed.
                    _listener.ProcessPurchase(new PurchaseEventArgs {purchasedProduct = product});
                });
            }
        }
    }
}
