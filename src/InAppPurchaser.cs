/*
 * Sells in-app products through Unity IAP and applies each purchase to the game. Start initializes
 * purchasing once and registers eleven ids as consumables. The store controller and extension
 * provider are static, so a later instance skips initializing again. GetProductKind and
 * GetProductId map between store ids and ProductKind. When Unity IAP calls ProcessPurchase, BuyOK
 * applies the item through the shop, special-item or ad-removal code and starts a cloud save
 * without a sign-in prompt. The purchase is then logged to IGAWorks_Manager and marked Complete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppPurchaser : MonoBehaviour, IStoreListener
{
    public static InAppPurchaser Instance;
    /// <summary>
    /// Shared with m_StoreExtensionProvider: IsInitialized needs both set, and only OnInitialized
    /// sets them.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// These ids are case labels in GetProductKind, GetProductId and BuyOK. Each must stay the
    /// exact string passed to AddProduct.
    /// </summary>
    public const string kProductIDConsumable_1 = "com.smile.jewel.google.001";
    public const string kProductIDConsumable_2 = "com.smile.jewel.google.002";
    public const string kProductIDConsumable_3 = "com.smile.jewel.google.003";
    public const string kProductIDConsumable_4 = "com.smile.jewel.google.004";
    public const string kProductIDConsumable_5 = "com.smile.jewel.google.005";
    public const string kProductIDConsumable_6 = "com.smile.jewel.google.006";

    public const string kProductIDConsumable_free = "com.smile.jewel.google.099";
    /// <summary>
    /// BuyOK handles this id together with the ad-free product, but InitializePurchasing does not
    /// register it and GetProductKind does not map it.
    /// </summary>
    public const string kProductIDNonConsumable_free_iOS = "foodcrush_ads_free.ios";

    public const string kProductIDConsumable_p1 = "com.smile.jewel.google.021";
    public const string kProductIDConsumable_p2 = "com.smile.jewel.google.022";
    public const string kProductIDConsumable_p3 = "com.smile.jewel.google.023";
    public const string kProductIDConsumable_p4 = "com.smile.jewel.google.024";

    public string prodect_id_ios;
    static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    /// <summary>
    /// An id with no case keeps the starting value, so it comes back as gold_1.
    /// </summary>
    public ProductKind GetProductKind(string productid)
    {
        ProductKind _kind = ProductKind.gold_1;

        switch(productid)
        {
            case kProductIDConsumable_1:
                _kind = ProductKind.gold_1;
                break;
            case kProductIDConsumable_2:
                _kind = ProductKind.gold_2;
                break;
            case kProductIDConsumable_3:
                _kind = ProductKind.gold_3;
                break;
            case kProductIDConsumable_4:
                _kind = ProductKind.gold_4;
                break;
            case kProductIDConsumable_5:
                _kind = ProductKind.gold_5;
                break;
            case kProductIDConsumable_6:
                _kind = ProductKind.gold_6;
                break;
            case kProductIDConsumable_free:
                _kind = ProductKind.free_ads;
                break;
            case kProductIDConsumable_p1:
                _kind = ProductKind.package_1;
                break;
            case kProductIDConsumable_p2:
                _kind = ProductKind.package_2;
                break;
            case kProductIDConsumable_p3:
                _kind = ProductKind.package_3;
                break;
            case kProductIDConsumable_p4:
                _kind = ProductKind.package_4;
                break;
            default:
                break;
        }

        return _kind;
    }
    /// <summary>
    /// Inverse of GetProductKind for the eleven registered kinds; any other kind yields
    /// string.Empty.
    /// </summary>
    public string GetProductId(ProductKind kind)
    {
        string productid = string.Empty;

        switch (kind)
        {
            case ProductKind.gold_1:
                productid = kProductIDConsumable_1;
                break;
            case ProductKind.gold_2:
                productid = kProductIDConsumable_2;
                break;
            case ProductKind.gold_3:
                productid = kProductIDConsumable_3;
                break;
            case ProductKind.gold_4:
                productid = kProductIDConsumable_4;
                break;
            case ProductKind.gold_5:
                productid = kProductIDConsumable_5;
                break;
            case ProductKind.gold_6:
                productid = kProductIDConsumable_6;
                break;
            case ProductKind.free_ads:
                productid = kProductIDConsumable_free;
                break;
            case ProductKind.package_1:
                productid = kProductIDConsumable_p1;
                break;
            case ProductKind.package_2:
                productid = kProductIDConsumable_p2;
                break;
            case ProductKind.package_3:
                productid = kProductIDConsumable_p3;
                break;
            case ProductKind.package_4:
                productid = kProductIDConsumable_p4;
                break;
            default:
                break;
        }

        return productid;
    }

    void Awake()
    {
        Instance = this;
    }

    System.Collections.IEnumerator Start()
    {
        // Waits one frame, then initializes only if no earlier instance has set the static
        // controller.
        yield return null;
        //IAP 빌딩 부분
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    /// <summary>
    /// Registers six gold ids, the ad-free id and four package ids, all as Consumable. Setup is
    /// asynchronous and ends in OnInitialized or OnInitializeFailed. Until then, BuyProductID and
    /// RestorePurchases log a failure and LocalePrice returns the string "null".
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier.
        builder.AddProduct(kProductIDConsumable_1, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_2, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_3, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_4, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_5, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_6, ProductType.Consumable);

        //free
        builder.AddProduct(kProductIDConsumable_free, ProductType.Consumable);

        //package
        builder.AddProduct(kProductIDConsumable_p1, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_p2, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_p3, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_p4, ProductType.Consumable);

        // Kick off the remainder of the set-up with an asynchronous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Maps the kind to its id and returns the store's localized price text; before initialization
    /// it returns the literal "null".
    /// </summary>
    public string LocalePrice(ProductKind kind)
    {
        if (IsInitialized())
        {
            string productid = GetProductId(kind);

            Product product = m_StoreController.products.WithID(productid);

            return product.metadata.localizedPriceString;
        }
        return "null";
    }

    public void BuyProduct(ProductKind kind)
    {
        BuyProductID(GetProductId(kind));
    }

    void BuyProductID(string productId)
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

                // This only starts the purchase; the result arrives in ProcessPurchase or
                // OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restore is tried only on iPhone and macOS players through IAppleExtensions. The callback
        // only logs; restored transactions come back through ProcessPurchase.
        if(Application.platform == RuntimePlatform.IPhonePlayer ||
           Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    /// <summary>
    /// BuyOK runs first to apply the item. The id is then mapped to a kind and given a fixed value,
    /// for example 33000 for package_3. That value, the transaction id, the store id and the kind
    /// name go to IGAWorks_Adbrix_Purchase. Returning Complete tells Unity IAP the purchase is
    /// handled, so it is not delivered again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        BuyOK(args.purchasedProduct.definition.id);
        int coin = 0;
        ProductKind kind = GetProductKind(args.purchasedProduct.definition.id);
        switch(kind)
        {
            case ProductKind.gold_1:
                coin = 1100;
                break;
            case ProductKind.gold_2:
                coin = 4400;
                break;
            case ProductKind.gold_3:
                coin = 11000;
                break;
            case ProductKind.gold_4:
                coin = 22000;
                break;
            case ProductKind.gold_5:
                coin = 55000;
                break;
            case ProductKind.gold_6:
                coin = 110000;
                break;
            case ProductKind.free_ads:
                coin = 2200;
                break;
            case ProductKind.package_1:
                coin = 2200;
                break;
            case ProductKind.package_2:
                coin = 11000;
                break;
            case ProductKind.package_3:
                coin = 33000;
                break;
            case ProductKind.package_4:
                coin = 110000;
                break;
            default:
                break;
        }

        IGAWorks_Manager.instance.IGAWorks_Adbrix_Purchase(args.purchasedProduct.transactionID, args.purchasedProduct.definition.id, kind.ToString(), coin);
        return PurchaseProcessingResult.Complete;
    }

    public void BuyOK(string itemid)
    {
        // Gold_Count starts at 8 and becomes an index from 0 to 5 only for the six gold ids. For
        // example, kProductIDConsumable_4 gives 3, and the shop then reads m_ShopList[3]. Ad-free
        // and package ids leave it at 8, so the gold step below skips them.
        int Gold_Count = 8;
        switch (itemid)
        {
            case kProductIDConsumable_1:
                Gold_Count = 0;
                break;
            case kProductIDConsumable_2:
                Gold_Count = 1;
                break;
            case kProductIDConsumable_3:
                Gold_Count = 2;
                break;
            case kProductIDConsumable_4:
                Gold_Count = 3;
                break;
            case kProductIDConsumable_5:
                Gold_Count = 4;
                break;
            case kProductIDConsumable_6:
                Gold_Count = 5;
                break;
            case kProductIDConsumable_free:
            case kProductIDNonConsumable_free_iOS:
                Gold_Count = 8;
                //광고 제거
                GameManager.Instance.m_GameData.AdsFreeChk = true;
                SecurityPlayerPrefs.SetBool("addfreechk", true);
                AdMob_Manager.Instance.AdMob_Banner_Destory();

                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Shop].GetComponent<ShopPop>().RestoreSetting();
                if(Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.LevelFailChange].gameObject.activeSelf)
                {
                    Popup_Manager.INSTANCE.Popup_Pop();
                }
                break;

            case kProductIDConsumable_p1:
                // Each package id passes its index, 0 to 3, to SpecialItemPop.BuyResult.
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.SpecialItem].GetComponent<SpecialItemPop>().BuyResult(0);
                break;
            case kProductIDConsumable_p2:
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.SpecialItem].GetComponent<SpecialItemPop>().BuyResult(1);
                break;
            case kProductIDConsumable_p3:
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.SpecialItem].GetComponent<SpecialItemPop>().BuyResult(2);
                break;
            case kProductIDConsumable_p4:
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.SpecialItem].GetComponent<SpecialItemPop>().BuyResult(3);
                break;

            default:
                break;
        }

        // Gold is shown in the shop only while shoppopchk is set: salegold during a super sale,
        // gold otherwise.
        if (Popup_Manager.INSTANCE.shoppopchk)
        {
            if (Gold_Count <= 5)
            {
                if (Singleton<TimeManager>.Instance.supersaletimechk)
                {
                    Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Shop].GetComponent<ShopPop>().GoldSetting(Singleton<TableDataManager>.Instance.m_ShopList[Gold_Count].salegold);
                }
                else
                {
                    Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Shop].GetComponent<ShopPop>().GoldSetting(Singleton<TableDataManager>.Instance.m_ShopList[Gold_Count].gold);
                }
            }
        }

        // Every purchase ends with a save of "jw_sd". With bLogin false, a signed-out player is
        // not asked to sign in and nothing is saved.
        GPGS_Manager.Instance.OpenSavedGame("jw_sd", GPGS_Manager.SaveGameType.Save, false, LoadingType.Icon);
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
        // Hides the Circle loader; the failure reason is only logged.
        Loading.Instance.SetShow(false, LoadingType.Circle);
    }
}
