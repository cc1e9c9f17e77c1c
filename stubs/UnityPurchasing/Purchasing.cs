// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that initializes with the configured
// products and answers every purchase unpaid (OnPurchaseFailed), unless a test's own call to
// StandInStore.ApproveNextPurchase() approves the next one. Nothing else may approve a purchase.
// The purchase dialog pauses the game while it shows (OnApplicationPause true, then false).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Every purchase goes unpaid unless a test calls ApproveNextPurchase first, and whether it was
    /// paid is logged.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }
    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }
    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) ids[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        internal string For(string store, string fallback) { return ids.TryGetValue(store, out var v) ? v : fallback; }
    }

    public class StandardPurchasingModule { public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); } }
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The module argument is ignored in this stub. Each call returns a new, empty builder.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition { id = id, type = type, storeSpecificId = storeIDs == null ? id : storeIDs.For(GooglePlay.Name, id) });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Initializes the store stand-in with the builder's products and reports to the listener.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener);
            foreach (var d in builder.products) store.products.list.Add(new Product { definition = d, availableToPurchase = true });
            StandInStore.Current = store;
            // Both listener callbacks run synchronously, before Initialize returns. Unity IAP
            // reports to the listener later.
            if (store.products.list.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else listener.OnInitialized(store, store);
        }
    }

    /// <summary>The Google Play store as this stand-in plays it: every purchase goes unpaid unless a test approves it.</summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider
    {
        public static StandInStore Current;
        static bool approveNext;
        readonly IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();
        internal StandInStore(IStoreListener listener) { this.listener = listener; }

        /// <summary>For a test's own use only: the next purchase is paid.</summary>
        public static void ApproveNextPurchase() { approveNext = true; }

        public void InitiatePurchase(Product product)
        {
            bool paid = approveNext;
            approveNext = false;
            // The purchase dialog comes in front of the game and closes.
            Engine.Broadcast("OnApplicationPause", true);
            Engine.Broadcast("OnApplicationPause", false);
            Debug.Log("Store stand-in: purchase of " + product.definition.id + (paid ? " approved by the test" : " not paid"));
            if (!paid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            product.transactionID = Guid.NewGuid().ToString();
            string payload = "{\"json\":" + SimpleJSON.JSONNode.Escape("{\"productId\":\"" + product.definition.storeSpecificId + "\",\"orderId\":\"" + product.transactionID + "\"}")
                + ",\"signature\":\"standin\"}";
            product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":" + SimpleJSON.JSONNode.Escape(payload) + "}";
            // The result of ProcessPurchase is ignored here. A Pending answer is neither kept nor
            // delivered again, unlike Unity IAP.
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
        /// <summary>
        /// Every extension request gives null in this stub. Unity IAP returns the extension object
        /// supplied by the active store module.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension { return default(T); }
    }
}


