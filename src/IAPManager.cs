/*
 * Sets up Unity IAP with four consumable hint packs and one non-consumable no-ads product, and
 * serves as the store listener. The Buy methods only start a purchase once OnInitialized has
 * stored the controller and extension provider in static fields. The store then calls
 * ProcessPurchase, which adds hints through the HintManager object or records NoAds and swaps the
 * shop's no-ads UI. Because the controller is static, it outlives any single IAPManager, and Start
 * skips initialization when it is already set.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener {

    /// <summary>
    /// ProcessPurchase compares purchased ids against these with ordinal equality.
    /// </summary>
    public static string PRODUCT_10_HINTS = "hints10";
    public static string PRODUCT_55_HINTS = "hints55";
    public static string PRODUCT_120_HINTS = "hints120";
    public static string PRODUCT_400_HINTS = "hints400";
    public static string PRODUCT_NO_ADS = "no_ads";

    /// <summary>
    /// Reassigned by every Awake, so it refers to the most recently loaded IAPManager.
    /// </summary>
    public static IAPManager Instance { set; get; }

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private void Awake()
    {
        Instance = this;
        
        // Reapplies an earlier no-ads purchase on load by hiding NoAds and activating child 1 of
        // Shop. Both objects must be active, since GameObject.Find only finds active ones.
        if (PlayerPrefs.GetInt("NoAds") == 1)
        {
            GameObject go = GameObject.Find("NoAds");
            go.SetActive(false);
            GameObject noAdsShop = GameObject.Find("Shop").transform.GetChild(1).gameObject;
            noAdsShop.SetActive(true);
        }

    }

    // Use this for initialization
    void Start () {
		if(m_StoreController == null)
        {
            InitializePurchasing();
        }
	}
 
    public void InitializePurchasing() { 
        // Stops a second configuration from being built once both static references are stored.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        builder.AddProduct(PRODUCT_10_HINTS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_55_HINTS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_120_HINTS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_400_HINTS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy10Hints()
    {
        BuyProductID(PRODUCT_10_HINTS);
    }
    public void Buy55Hints()
    {
        
        BuyProductID(PRODUCT_55_HINTS);
    }
    public void Buy120Hints()
    {
        
        BuyProductID(PRODUCT_120_HINTS);
    }
    public void Buy400Hints()
    {
        
        BuyProductID(PRODUCT_400_HINTS);
    }
    public void BuyNoAds()
    {
       
        BuyProductID(PRODUCT_NO_ADS);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // A product that is unknown or not currently purchasable is only logged, so the button
            // press has no visible effect.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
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

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Storing both references is what makes IsInitialized true and unlocks BuyProductID.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
  
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Hint packs add 10, 55, 120 or 400 through addHints, which also refreshes the hint
        // labels.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_10_HINTS, StringComparison.Ordinal))
        {
            GameObject hint = GameObject.Find("HintManager");
            hint.GetComponent<HintManager>().addHints(10);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_55_HINTS, StringComparison.Ordinal))
        {
            GameObject hint = GameObject.Find("HintManager");
            hint.GetComponent<HintManager>().addHints(55);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_120_HINTS, StringComparison.Ordinal))
        {
            GameObject hint = GameObject.Find("HintManager");
            hint.GetComponent<HintManager>().addHints(120);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_400_HINTS, StringComparison.Ordinal))
        {
            GameObject hint = GameObject.Find("HintManager");
            hint.GetComponent<HintManager>().addHints(400);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, StringComparison.Ordinal))
        {
            // Storing 1 here makes later Awake calls reapply the hidden-button and shop state.
            PlayerPrefs.SetInt("NoAds", 1);
            GameObject go = GameObject.Find("NoAds");
            go.SetActive(false);
            GameObject noAdsShop = GameObject.Find("Shop").transform.GetChild(1).gameObject;
            noAdsShop.SetActive(true);
            

        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Returning Complete tells Unity IAP the purchase is fully handled, so it is not delivered
        // again; unrecognised ids are marked complete too, after logging.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
