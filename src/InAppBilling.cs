using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;

public class InAppBilling : MonoBehaviour, IStoreListener
{
    #region events
    public static string eBillingDataUpdate = "eBillingDataUpdate";
    #endregion

    #region skus
    public static string kProductIDLockAds = "stop_ads";
    public static string kProductIDGoldenStars10 = "shop_pack_1";   
    public static string kProductIDGoldenStars25 = "shop_pack_2";
    public static string kProductIDGoldenStars50 = "shop_pack_3";
    public static string kProductIDGoldenStars100 = "shop_pack_4";   

    public static string[] productsList = new string[] { kProductIDLockAds, kProductIDGoldenStars10, kProductIDGoldenStars25, kProductIDGoldenStars50, kProductIDGoldenStars100 };
    #endregion

    #region variables
    private const int billingError1 = 1; //BuyProductID: product not found or not available for purchase.
    private const int billingError2 = 2; //BuyProductID before Initialized.
    private const int billingError3 = 3; //InitializePurchasing OnInitializeFailed
    private const int billingError4 = 4; //PurchaseFailureReason
    public static string[] skuDetails;
    #endregion

    static InAppBilling instance = null;
    public static InAppBilling Instance
    {
        get
        {
            return instance;
        }
    }

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductIDGoldenStars10, ProductType.Consumable);
        builder.AddProduct(kProductIDGoldenStars25, ProductType.Consumable);
        builder.AddProduct(kProductIDGoldenStars50, ProductType.Consumable);
        builder.AddProduct(kProductIDGoldenStars100, ProductType.Consumable);

        builder.AddProduct(kProductIDLockAds, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void OnClickBuy(int indx)
    {
        Debug.Log("OnClickBuy" + indx);
        GameAnalitics.OnClickBuy(indx);
        BuyProductID(productsList[indx]);
    }

    void BuyProductID(string productId)
    {
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    //not found or is not available for purchase
                    GameAnalitics.OnBillingError(productId, InAppBilling.billingError1);
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
                GameAnalitics.OnBillingError(productId, InAppBilling.billingError2);
            }
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        GameAnalitics.OnRestore();
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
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

    //called when IAP initialize success.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        skuDetails = new string[productsList.Length];
        for (int i = 0; i < productsList.Length; i++)
        {
            skuDetails[i] = m_StoreController.products.WithID(productsList[i]).metadata.localizedPriceString;
        }

        EventManager.SetEvent(eBillingDataUpdate, null);
    }

    //called when IAP initialize fail.
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        GameAnalitics.OnBillingError(error.ToString(), InAppBilling.billingError3);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        GameAnalitics.EventBilling(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDGoldenStars10, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerData.goldStars += 10;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDGoldenStars25, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerData.goldStars += 25;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDGoldenStars50, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerData.goldStars += 50;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDGoldenStars100, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerData.goldStars += 100;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDLockAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerData.isAds = false;
        }
        
        else
        {
            // Or ... an unknown product has been purchased by this user.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        PlayerData.isHaveBilling = true;

        if (GoldenStarsShow.instance != null)
        {
            GoldenStarsShow.instance.UpdateView();
        }
        if (ShopDialog.instance != null)
        {
            ShopDialog.instance.UpdateView();
        }

        EventManager.SetEvent(eBillingDataUpdate, null);

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        GameAnalitics.OnBillingError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason), InAppBilling.billingError4);
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }
}
