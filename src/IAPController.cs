/*
 * Wraps Unity IAP for three product ids: it starts store initialization, starts purchases,
 * restores purchases on Apple platforms and receives the store's callbacks. The store controller
 * and extension provider are static and are set only in OnInitialized. Until that asynchronous
 * callback has run, purchase and restore calls just log a failure. A purchase started in
 * BuyProductID is answered later through ProcessPurchase or OnPurchaseFailed. Every handler here
 * only logs; this class grants no content.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPController : MonoBehaviour, IStoreListener
{
    #region - Singlenton -
    public IAPController instance;

    private void Awake()
    {
        if (instance == null) instance = this;
        else Destroy(this);
        DontDestroyOnLoad(gameObject);
    }
    #endregion

    #region - Unity - 
    void Start () {
        // Start skips initialization if the static store controller has already been received.
        if (m_StoreController == null) InitializePurchasing();
	}

    #endregion
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";
    /// <summary>
    /// Static, so every instance of this component shares one store connection.
    /// </summary>
    static IStoreController m_StoreController; 
    static IExtensionProvider m_StoreExtensionProvider; 

    // Use this for initialization
    private void InitializePurchasing()
    {
        if (IsInitialized()) return;
        // Only the consumable and non-consumable ids are added to the builder. The store replies
        // through OnInitialized or OnInitializeFailed on this listener.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIDConsumable, ProductType.Consumable);

        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized()
    {
        // Both must be set; OnInitialized assigns them together.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }
    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }
    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // An id the store does not know returns no product and ends in the failure log below.
            Product product = m_StoreController.products.WithID(productId);

            // A product the store reports as unavailable is also refused here.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Returns at once; the outcome arrives later in ProcessPurchase or
                // OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }


        // Restore is only attempted on iPhone and macOS players; on other platforms it just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // The callback only marks the end of the first phase. Each restored purchase is
            // delivered through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    #region - IStoreListener - 
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ids are compared ordinally and case-sensitively, so "Consumable" would fall through to
        // the unrecognized branch.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for every product, recognized or not, which tells Unity IAP that
        // the transaction is finished and need not be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id rather than the product id used to start the purchase.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    #endregion
}
