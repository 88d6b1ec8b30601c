using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These fields are static, so once any instance receives OnInitialized, IsInitialized is true
    /// for every instance.
    /// </summary>
    private static IStoreController m_StoreController;    // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static Dictionary<string, string> androidProductIds;
    public static Dictionary<string, string> iOSProductIds;
    public static Action<string> successAction;

    private static Action<bool> vw;

    //UnityPurchasingのセットアップ
    public void Initialize(Action successAction)
    {
        //お買い物リスト（ｒｙ）の初期化がまだできていないなら
        if (m_StoreController == null)
        {
            //お買い物リスト（ｒｙ）の初期化
            InitializePurchasing();
        }

        //成功時の処理
        successAction();

    }
    //UnityPurchasingのセットアップ
    public void InitializePurchasing()
    {
        //お買い物リスト（ｒｙ）の初期化がすでにできているなら
        if (IsInitialized())
        {
            return;

        }

        StandardPurchasingModule module = StandardPurchasingModule.Instance();

        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;//PC上でInAppPurchaseテスト時に課金できない問題

        //プロダクトの設定を作成
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        // Both dictionaries must be assigned before this runs, and every key in androidProductIds
        // must also exist in iOSProductIds, or the indexer throws. For example, key "gem100" maps
        // to iOSProductIds["gem100"] for Apple and androidProductIds["gem100"] for Google Play.
        foreach (KeyValuePair<string, string> productId in androidProductIds)
        {
            builder.AddProduct(productId.Key, ProductType.Consumable, new IDs{
            { iOSProductIds[productId.Key], AppleAppStore.Name },
            { productId.Value, GooglePlay.Name },
        });
        }
        // UnityPurchasingの初期セットアップを行います。
        UnityPurchasing.Initialize(this, builder);
    }
    //初期化がすでにできているかを返すメソッドです。（お買い物リストなど）
    private bool IsInitialized()
    {
        //ストアコントローラーと製品拡張プロバイダーが初期化済みかどうか
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    //消費アイテムを売る関数
    public void BuyConsumable(string productKey)
    {
        // commonitemidは消費アイテムです。つまり、何度でも購入できるわけで
        BuyProductID(productKey);
    }

    //InAppPurchaseのキックを行うところ
    public void BuyProductID(string productId)
    {
        // Exceptions are only logged. The caller gets no failure signal, and the outcome arrives
        // later through ProcessPurchase or OnPurchaseFailed.
        try
        {
            //初期化できてるなら
            if (IsInitialized())
            {
                //購入する製品を取得します
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                //製品が見つかって、かつ販売できる状態なら
                if (product != null && product.availableToPurchase)
                {
                    //デバック用
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}' - '{1}'", product.definition.id, product.definition.storeSpecificId));

                    //StoreKitを呼び出して課金を要求します
                    m_StoreController.InitiatePurchase(product);
                }
                //購入フローに失敗
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            //購入フローに失敗
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        //エラー発生
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //
    // --- IStoreListener
    //


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Only logs the error. m_StoreController stays null, so purchases log "Not initialized" until
    /// InitializePurchasing succeeds on a later call.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (androidProductIds.ContainsKey(args.purchasedProduct.definition.id))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            //レシートを成功時の処理に渡します
            successAction(args.purchasedProduct.receipt);
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // failureReason がユーザーによるキャンセルの時
        if (failureReason == PurchaseFailureReason.UserCancelled)
        {
            Popup_Connecting.Hide();
        }
        else
        {
            Popup_Connecting.Hide();
        }
    }
}
