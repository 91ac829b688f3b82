// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum InitializationFailureReason { }

    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; } = string.Empty;
    }

    public class Product
    {
        internal Product(string id) { definition = new ProductDefinition(id); }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> m_Ids = new List<string>();
        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Calls OnInitialized at once, before Initialize returns, and never calls
            // OnInitializeFailed; Unity IAP reports the outcome later, asynchronously, once the
            // store has answered.
            listener.OnInitialized(new StandInController(listener, builder.m_Ids), new StandInExtensions());
        }
    }

    /// <summary>Test-facing switch: only a test's own call makes the store approve (one purchase).</summary>
    public static class StandInStore
    {
        internal static bool s_Approve;
        static StandInStore() { EngineHooks.Resetting += () => s_Approve = false; }
        public static void ApproveNextPurchase() { s_Approve = true; }
    }

    internal sealed class StandInExtensions : IExtensionProvider
    {
    }

    internal sealed class StandInController : IStoreController
    {
        private readonly IStoreListener m_Listener;

        internal StandInController(IStoreListener listener, List<string> ids)
        {
            m_Listener = listener;
            products = new ProductCollection(ids.ConvertAll(id => new Product(id)).ToArray());
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            Product product = System.Array.Find(products.all, p => p.definition.id == productId) ?? new Product(productId);
            // Answers at once, with no store dialog: ProcessPurchase if ApproveNextPurchase was
            // called since the last purchase or reset, otherwise OnPurchaseFailed with
            // PaymentDeclined. The value ProcessPurchase returns is ignored, and an id outside the
            // catalogue still gets a new Product.
            if (StandInStore.s_Approve)
            {
                StandInStore.s_Approve = false;
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
