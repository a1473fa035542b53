// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers every purchase unpaid
// (OnPurchaseFailed). Only a test's own call (internal, visible to the tests alone) makes it approve.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> products = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore { listener = listener, products = builder.products };
            // Initialization succeeds here at once, within this call; Unity IAP reports to the
            // listener later and may fail.
            listener.OnInitialized(store, store);
        }
    }

    class StandInStore : IStoreController, IExtensionProvider
    {
        internal static bool approvePurchases;
        internal IStoreListener listener;
        internal List<string> products;

        /// <summary>
        /// The listener is called back before this returns, and ProcessPurchase's result is
        /// ignored; Unity IAP answers later from the store.
        /// </summary>
        public void InitiatePurchase(string productId)
        {
            var product = new Product { definition = new ProductDefinition { id = productId } };
            if (!products.Contains(productId))
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            else if (approvePurchases)
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
