// Stand-ins for the plug-ins the game calls (not their code): Unity IAP (billing answers unpaid),
// TextMesh Pro, MiniJSON (parsing handed to System.Text.Json), i-mobile and maio ads, the Dornetro
// notification plug-in, Google Play Games, and the namespaces the game only names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public class AppleAppStore { public const string Name = "AppleAppStore"; }
    public class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        internal Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The purchasing modules are ignored in this stub. In Unity IAP they decide which store
        /// the configuration targets.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module, params IPurchasingModule[] modules) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The product type is dropped, and the Google Play ID is chosen whatever the platform.
            // Unity IAP keeps the type and picks the ID of the store that is active.
            products.Add(new ProductDefinition { id = id, storeSpecificId = storeIDs.byStore.TryGetValue(GooglePlay.Name, out string s) ? s : id });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Always true in this stub, unlike Unity IAP, where this comes from the store's product
        /// metadata and can be false.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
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

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    /// <summary>
    /// Billing stand-in: connects and lists the products, and answers every purchase unpaid.
    /// Only a test's own call to ApproveNextPurchase makes the next one succeed with a receipt.
    /// </summary>
    public static class UnityPurchasing
    {
        static bool approveNext;

        public static void ApproveNextPurchase() { approveNext = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener };
            foreach (ProductDefinition d in builder.products) store.products.all.Add(new Product { definition = d });
            // OnInitialized runs before Initialize returns. In Unity IAP it arrives later, once
            // the store has answered.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                if (!approveNext)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                approveNext = false;
                string orderId = "order." + Guid.NewGuid().ToString("N");
                string json = JsonSerializer.Serialize(new Dictionary<string, string> { { "orderId", orderId }, { "productId", product.definition.storeSpecificId } });
                string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", json }, { "signature", "unsigned" } });
                product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", GooglePlay.Name }, { "TransactionID", orderId }, { "Payload", payload } });
                // The result of ProcessPurchase is ignored here. In Unity IAP, Pending keeps the
                // transaction open until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }

            /// <summary>
            /// Gives null for every extension, including IAppleExtensions. Unity IAP returns the
            /// store's real extension object.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }
        }
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Center }

    public class TMP_Text : Component
    {
        public string text { get; set; }
        public float fontSize { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public Color color { get; set; }
    }

    public class TextMeshPro : TMP_Text { }
}

namespace MiniJSON
{
    /// <summary>Dictionary/List/string/long/double/bool/null to and from JSON; malformed text gives null.</summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
                    return d;
                case JsonValueKind.Array:
                    List<object> l = new List<object>();
                    foreach (JsonElement i in e.EnumerateArray()) l.Add(Convert(i));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(Plain(obj));
        }

        static object Plain(object obj)
        {
            if (obj is IDictionary dictionary)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                foreach (DictionaryEntry entry in dictionary) d[entry.Key.ToString()] = Plain(entry.Value);
                return d;
            }
            if (obj is IList list && !(obj is string))
            {
                List<object> l = new List<object>();
                foreach (object item in list) l.Add(Plain(item));
                return l;
            }
            if (obj is char) return obj.ToString();
            return obj;
        }
    }
}

/// <summary>i-mobile banner stand-in: records whether the banner is visible.</summary>
public static class IMobileSdkAdsUnityPlugin
{
    public enum AdType { IMOBILE_SDK_ADS_PLUGIN_AD_TYPE_BANNER, IMOBILE_SDK_ADS_PLUGIN_AD_TYPE_RECTANGLE }
    public enum AdAlignPosition { IMOBILE_SDK_ADS_PLUGIN_ALIGNMENT_LEFT, IMOBILE_SDK_ADS_PLUGIN_ALIGNMENT_CENTER }
    public enum AdValignPosition { IMOBILE_SDK_ADS_PLUGIN_ADVALIGN_TOP, IMOBILE_SDK_ADS_PLUGIN_ADVALIGN_BOTTOM }

    public static bool bannerVisible;

    public static void registerInline(string publisherId, string mediaId, string spotId) { }
    public static void start(string spotId) { }
    public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, bool visible)
    {
        bannerVisible = visible;
        return 1;
    }
    public static void setVisibility(int adViewId, bool visible) { bannerVisible = visible; }
}

/// <summary>maio video stand-in: a video "plays" and finishes at once while one is available.</summary>
public static class Maio
{
    // MAIO_NO_FILL set in the environment: the stand-in has no video to show.
    public static bool available = Environment.GetEnvironmentVariable("MAIO_NO_FILL") == null;
    public static event Action<string, bool> OnChangedCanShow;
    public static event Action<string, int, bool, string> OnFinishedAd;

    public static void Start(string mediaId)
    {
        if (OnChangedCanShow != null) OnChangedCanShow("zone", available);
    }

    public static bool CanShow() { return available; }

    public static void Show()
    {
        UnityEngine.Application.Output.WriteLine("maio: video played");
        if (OnFinishedAd != null) OnFinishedAd("zone", 30, false, string.Empty);
    }
}

/// <summary>Device notification stand-in: prints and records what is scheduled and cancelled.</summary>
public static class DornetroUnityPlugin5
{
    public static Dictionary<int, string> scheduled = new Dictionary<int, string>();

    public static void Initialize() { }

    public static void SetLocalNotification(int unixTime, int primaryKey, string text)
    {
        scheduled[primaryKey] = text;
        UnityEngine.Application.Output.WriteLine("notification scheduled " + primaryKey + " at " + unixTime + ": " + text);
    }

    public static void CancelLocalNotification(int primaryKey)
    {
        scheduled.Remove(primaryKey);
        UnityEngine.Application.Output.WriteLine("notification cancelled " + primaryKey);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }
        /// <summary>
        /// Returns a new object and leaves Social alone. The real Activate installs the platform as
        /// Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate() { return new PlayGamesPlatform(); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames.Native.Cwrapper
{
    public static class CommonErrorStatus
    {
        public enum ResponseStatus { VALID = 1, ERROR_INTERNAL = -2 }
    }

    public static class VideoManager
    {
        public static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self) { }
        /// <summary>
        /// The status is always ERROR_INTERNAL and the pointer always zero, so FromPointer yields
        /// null. The native library reports what the device can actually do.
        /// </summary>
        public static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self) { return CommonErrorStatus.ResponseStatus.ERROR_INTERNAL; }
        public static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self) { return IntPtr.Zero; }
    }
}

namespace GooglePlayGames.Native.Cwrapper.Types
{
    public enum DataSource { CACHE_OR_NETWORK = 1 }
}

namespace GooglePlayGames.Native.PInvoke
{
    /// <summary>
    /// Not IDisposable in this stub, so nothing calls CallDispose. The real holder releases the
    /// native object on Dispose.
    /// </summary>
    public abstract class BaseReferenceHolder
    {
        readonly HandleRef self;
        protected BaseReferenceHolder(IntPtr pointer) { self = new HandleRef(this, pointer); }
        protected HandleRef SelfPtr() { return self; }
        protected abstract void CallDispose(HandleRef selfPointer);
    }

    public class NativeVideoCapabilities
    {
        public static NativeVideoCapabilities FromPointer(IntPtr pointer) { return pointer == IntPtr.Zero ? null : new NativeVideoCapabilities(); }
    }
}

namespace DG.Tweening
{
    public enum Ease { Linear }
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt { }
}
