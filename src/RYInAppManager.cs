/*
 * Wraps Unity IAP in a lazily created singleton that registers consumable, offer-pack and
 * subscription products, runs one purchase at a time and hands store results back to callers.
 * BuyConsumable or BuyOfferPack records the item id, price, currency type and campaign in fields
 * and sets the busy flag. It then calls BuyProductID, which waits for initialization and may run
 * an Apple restore pass before asking the store controller to buy. When the store delivers the
 * purchase, ProcessPurchase sends the receipt and those recorded fields to the server for
 * verification, then either calls the one-shot OnItemPurchased callback or credits the items
 * itself. Price and name lookups use store metadata once initialized and RYInAppDetailManager data
 * before that, and a separate routine rebuilds Android subscription start and expiry times from
 * receipts or saved subscription info.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine.Purchasing.Security;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Selects which product attribute GetInAppData returns; GetProductValue reads only the name,
/// description, price and price-string values from store metadata, and every other value is
/// answered by RYInAppDetailManager.
/// </summary>
public enum InAppParam { eProductName, eProductDesc, eProductPriceString, eProductPrice, eGoogleStoreId, eAppleStoreId, eProductCount, eProductTagName, eUnlimitedLivesDurationHours, eComboPackName };

/// <summary>
/// Implements IStoreListener so that UnityPurchasing.Initialize(this, builder) routes
/// initialization, purchase and failure events back into this component.
/// </summary>
public class RYInAppManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Replaced rather than combined by InitializePurchasing; OnInitialized invokes it with true
    /// and OnInitializeFailed with false.
    /// </summary>
    public Action<bool> OnInappInitialize;      //once inapp manager is initilaized, add them to this action
    /// <summary>
    /// One-shot completion callback: each reporting path invokes it and then sets it to null so one
    /// purchase is reported once, and when it is already null at verification time ProcessPurchase
    /// credits the items directly instead.
    /// </summary>
    public Action<bool, string> OnItemPurchased; //once Inapp is purchased procress the item with this callback

    public Action<bool> IsIAPBusy;     // Pass True when we inporcess a transcation, so user can be stoped with input


    /// <summary>
    /// Stays -1 until the first purchase; 999 marks an offer pack, which GetStoreSpecificIds and
    /// GetNameForCurrentId recognize.
    /// </summary>
    private int m_itemID = -1;
    /// <summary>
    /// Name reported for offer packs (item 999); BuyOfferPack overwrites it with the caller's
    /// analyticalName.
    /// </summary>
    private string m_robinghoodPackName = "Special Offer";
    /// <summary>
    /// Campaign id sent with every verification request; BuyConsumable resets it to 99 and
    /// BuyOfferPack sets the caller's value.
    /// </summary>
    private int ralvevioCampaignID = 99;
    /// <summary>
    /// Guards against overlapping purchases: the Buy methods ignore calls while it is true, and it
    /// is cleared on store failure, on a missing product and when the server answers verification.
    /// </summary>
    private bool m_isIAPBusy = false;
    /// <summary>
    /// Makes the restore pass in BuyProductID run once per session; it becomes true only inside the
    /// restore callback.
    /// </summary>
    private bool m_productRestored = false;
    /// <summary>
    /// Both subscription flags are set by BuyOfferPack, sent with the verification request and
    /// reset right after ProcessPurchase sends it.
    /// </summary>
    private bool m_isFromSubscription = false;
    private bool m_isFromSubscriptionFreeTrial = false;

    /// <summary>
    /// Store id used for item 999; each BuyOfferPack call replaces it.
    /// </summary>
    private string m_offerpackProductID = "com.garvitra.fantasticchefs.offerpack1";
    /// <summary>
    /// Price, currency type and offer type are captured when a purchase starts and read back in
    /// ProcessPurchase, which runs later on a store callback.
    /// </summary>
    private float m_itemLocalPrice;
    private Remy.CurrencyType m_currencyType;
    private RYSpecialOfferManagerBundle.OfferType m_ralvevioOfferType = RYSpecialOfferManagerBundle.OfferType.eNone;

    /// <summary>
    /// Static, so every instance shares them; OnInitialized sets both together and IsInitialized
    /// needs both non-null.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    /// <summary>
    /// Holds the product configuration built by the most recent InitializePurchasing call.
    /// </summary>
    private ConfigurationBuilder builder;



    //Your products IDs. They should match the ids of your products in your store.
    private List<string> mIOSspecialOfferID;
    /// <summary>
    /// Filled by InitializePurchasing and read by index through
    /// GetStoreSpecificIdsForRalveVioOffer, so that getter needs InitializePurchasing to have run
    /// first.
    /// </summary>
    private List<string> mANDROIDspecialOfferID;
    private List<string> mGameRoomSpecialOfferID;
    private List<string> mMacStoreSpecialOfferID;


    private List<string> mIOSsubscriptionID;
    /// <summary>
    /// Filled by InitializePurchasing and read by index through GetStoreSpecificIdsForSubscription.
    /// </summary>
    private List<string> mANDROIDsubscriptionID;
    private List<string> mMacOsSubscriptionID;



    //Instances Check
    private static RYInAppManager m_GlobalRef = null;
    /// <summary>
    /// Passed as the developer payload argument on every InitiatePurchase call.
    /// </summary>
    private string developerPayLoadString = "ajkshdgkadsfjalsdlkjsdhflaksdj";
    /// <summary>
    /// Type of the current request: Subscription skips the restore pass in BuyProductID, and
    /// ProcessPurchase verifies only purchases whose type matches this or is Consumable.
    /// </summary>
    private ProductType m_requestedProductType;
    /// <summary>
    /// True for non-subscription BuyOfferPack requests; sent with verification and cleared at the
    /// end of every ProcessPurchase.
    /// </summary>
    private bool m_isFromRalvevioRequest = false;
    /// <summary>
    /// Handed to the Google Play configuration in InitializePurchasing.
    /// </summary>
    private const string kAndroidPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";




    #region Private Method
    /// <summary>
    /// Called once by SharedInstance right after AddComponent; it has an empty body, so product
    /// setup and store initialization happen only in InitializePurchasing.
    /// </summary>
    private void InitInAppManager()
    {
    }

    /// <summary>
    /// OnInitialized is the only method that assigns these two, so this stays false until the store
    /// has initialized successfully.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Entry point shared by both Buy methods; a request made before initialization is not dropped,
    /// because the coroutine calls back into this method once the store is ready.
    /// </summary>
    private void BuyProductID(string productId)
    {
        RYUtilities.LogText("RemyBuy product ID : " + productId);
        if (IsInitialized())
        {
            if (RYUtilities.IS_LOW_END)
            {
                RYUtilities.PAUSED_FROM_OS = true;
            }
            // The first non-subscription purchase of the session first restores Apple transactions
            // and buys inside the restore callback; the result is ignored, so the purchase goes
            // ahead whether or not the restore succeeded.
            if ((!m_productRestored) && (m_requestedProductType != ProductType.Subscription))
            {
                m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
                {
                    m_productRestored = true;
                    InitiatePurchase(productId);
                });
            }
            else
            {
                InitiatePurchase(productId);
            }
        }
        else
        {
            // Defers the purchase while m_isIAPBusy stays true, so later Buy calls keep being
            // ignored until this one completes.
            StartCoroutine(WaitUntillInitialise(productId));
        }
    }

    /// <summary>
    /// Polls IsInitialized once per frame with no timeout, so it keeps waiting for as long as the
    /// store remains uninitialized, then re-enters BuyProductID.
    /// </summary>
    IEnumerator WaitUntillInitialise(string productID)
    {
        yield return new WaitUntil(() =>
        {
            bool sTatus = true;
            return (IsInitialized() == sTatus);
        });
        BuyProductID(productID);
    }

    /// <summary>
    /// Looks the product up by store-specific id rather than by product id; the result arrives
    /// later through ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void InitiatePurchase(string productId)
    {
        Product product = m_StoreController.products.WithStoreSpecificID(productId);
        if (product != null && product.availableToPurchase)
        {
            m_StoreController.InitiatePurchase(product, developerPayLoadString);
        }
        else
        {
            // A missing or unavailable product ends the request here, clearing the busy flag
            // before reporting failure so the caller can retry from its callback.
            m_isIAPBusy = false;
            OnItemPurchased(false, "id not found");
            OnItemPurchased = null;
        }
    }

    #endregion

    #region Public Method

    /// <summary>
    /// Returns if any perches went through
    /// </summary>
    /// <returns></returns>
    public bool isIAPManagerBusy()
    {
        // True from the moment a Buy call is accepted until failure, a missing product or the
        // server's verification answer.
        return m_isIAPBusy;
    }



    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Store controller and extension provider are available
        RYUtilities.LogText("RemyRemyOnInitialized: succeeded");
        // From here IsInitialized returns true, which releases any WaitUntil coroutines queued by
        // BuyProductID or RefreshRecieptsCorutin.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Assign the INappInit Callbacl
        if (OnInappInitialize != null)
        {
            OnInappInitialize(true);
        }

        // Runs on every successful initialization, whether or not a completion callback was
        // registered.
        GameEventManager.Instance.OnEventInappInitialized();
    }

    /// <summary>
    /// Reload Reciepts on every start up
    /// </summary>
    public void RefreshReciepts(bool isAutoRenewd, Action<bool> compltionHandler = null)
    {
        // Reports success at once without asking the store to refresh anything; isAutoRenewd is
        // not read.
        if (compltionHandler != null)
        {
            compltionHandler(true);
        }
    }

    /// <summary>
    /// Waits for initialization, then asks the Apple extension to refresh the app receipt and maps
    /// its success and failure callbacks to true and false.
    /// </summary>
    IEnumerator RefreshRecieptsCorutin(Action<bool> compltionHandler)
    {
        yield return new WaitUntil(() =>
        {
             bool sTatus = true;
            return (IsInitialized() == sTatus);
        });

        m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RefreshAppReceipt((result) =>
        {
            RYUtilities.LogText("Remy RefreshAppReceipt : succeeded");
            if (compltionHandler != null)
            {
                compltionHandler(true);
            }

        }, () =>
        {
            RYUtilities.LogText("Remy RefreshAppReceipt : failed");
            if (compltionHandler != null)
            {
                compltionHandler(false);
            }
        });
    }

    /// <summary>
    /// The store objects stay null, so IsInitialized remains false and queued purchase coroutines
    /// keep waiting.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        RYUtilities.LogText("RemyRemyOnInitializeFailed InitializationFailureReason:" + error);
        if (OnInappInitialize != null)
        {
            OnInappInitialize(false);
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Cleared before the callback runs so the callback can start a new purchase without being
        // ignored as busy.
        m_isIAPBusy = false;
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        if (OnItemPurchased != null)
        {
            OnItemPurchased(false, "errom from store");
            OnItemPurchased = null;
        }
    }

    /// <summary>
    /// Called by Unity IAP for each delivered purchase, including purchases delivered without a
    /// pending Buy call; it starts server verification and returns at once.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Logs the product id together with the full receipt string.
        string debugString = string.Format("ProcessPurchase : PASS. Product: '{0}', Recept : {1}", args.purchasedProduct.definition.id, args.purchasedProduct.receipt);
        DebugUtility.Log(debugString);
        // Purchases of another non-consumable type are completed without verification or
        // crediting; for example, a subscription receipt arriving while m_requestedProductType is
        // Consumable only has m_isFromRalvevioRequest cleared.
        if (args.purchasedProduct.definition.type == m_requestedProductType || args.purchasedProduct.definition.type == ProductType.Consumable)
        {
            // The Unity IAP receipt is a JSON wrapper; when it has a Payload field, that field is
            // parsed again as JSON, otherwise PayLoadDict stays empty and both receipt lookups
            // below return null.
            Dictionary<string, object> receiptDict = Json.Deserialize(args.purchasedProduct.receipt) as Dictionary<string, object>;
            Dictionary<string, object> PayLoadDict = new Dictionary<string, object>();

            if (receiptDict.ContainsKey("Payload"))
            {
                PayLoadDict = Json.Deserialize(receiptDict["Payload"].ToString()) as Dictionary<string, object>;
            }

            // Sends the store id, the ISO currency code looked up by that id, level, attempts,
            // item name, currency type, item id, local price, the analytics payer statuses, the
            // subscription flags, and the payload's json and signature; the response callback runs
            // later.
            RYServerInterface.SharedInstance().VerifyReceipt(ralvevioCampaignID, m_isFromRalvevioRequest, RYUserConfigManager.SharedInstance().GetUserAttributionStatus(),
                GetInstallOffset(), args.purchasedProduct.definition.storeSpecificId, m_StoreController.products.WithStoreSpecificID(args.purchasedProduct.definition.storeSpecificId).metadata.isoCurrencyCode, GetLevelNumber(), GetLevelAttempts(), GetNameForCurrentId(), (int)m_currencyType, m_itemID, m_itemLocalPrice,
                RYAnalyticsEventManager.SharedInstance().GetWhaleStatusForServer(m_itemLocalPrice), RYAnalyticsEventManager.SharedInstance().GetPayerStatusForServer(m_itemLocalPrice), RYAnalyticsEventManager.SharedInstance().GetPayerFirstPurchaseForServer(),
                RYAnalyticsEventManager.SharedInstance().GetLastLevelCompltdForServer(), RYAnalyticsEventManager.SharedInstance().GetInstallDateForServer(), m_isFromSubscriptionFreeTrial, m_isFromSubscription,
                GetReceiptFromPayload(true, PayLoadDict), GetReceiptFromPayload(false, PayLoadDict), (response) =>
                {
                    // The busy flag is cleared only here, so further purchases are refused until
                    // the server answers.
                    m_isIAPBusy = false;
                    if (OnItemPurchased != null)
                    {
                        //This part for verification from the server
                        if (response.m_status == Remy.eResponseStatus.Success || response.m_status == Remy.eResponseStatus.FailedToConnect)
                        {
                            // FailedToConnect is counted as a success, so the purchase is still
                            // reported as made when the server cannot be reached.
                            OnItemPurchased(true, string.Format("sucessfully purchased : From {0} ", response.m_status.ToString()));
                        }
                        else
                        {
                            OnItemPurchased(false, "verification failed");
                        }
                        OnItemPurchased = null;
                    }
                    else
                    {
                        // With no waiting caller, the items are credited directly from the saved
                        // credit info for this store id.
                        CreditPurchasedItemsForID(args.purchasedProduct.definition.storeSpecificId);
                    }
                    // Runs on both paths, passing null to the same saving call that the Buy
                    // methods use to record a pack's items.
                    RYConfigManager.SharedInstance().InappCreditItemsSaveToFile(null);
                });
            // Reset as soon as the request is sent rather than when it is answered.
            m_isFromSubscriptionFreeTrial = false;
            m_isFromSubscription = false;
        }
        // Complete is returned even while server verification is still pending, so Unity IAP does
        // not deliver this purchase again.
        m_isFromRalvevioRequest = false;
        // Return a flag indicating wither this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Promotional ids are only recorded; other ids are matched against the keys of
    /// InAppCreditItemsInfo, and each recognized reward key in the matching entry is added on top
    /// of the current value.
    /// </summary>
    private void CreditPurchasedItemsForID(string storeID)
    {
        bool promo = RYInappPromotionManager.SharedInstance().IsPromotionalID(storeID);
        if (!promo)
        {
            Dictionary<string, object> ralvevioOfferPacks = RYConfigManager.SharedInstance().InAppCreditItemsInfo;

            if (ralvevioOfferPacks != null)
            {
                //crediting items to player
                foreach (KeyValuePair<string, object> idProducts in ralvevioOfferPacks)
                {
                    // Only the first entry whose key equals the store id is used; the break stops
                    // the scan after it.
                    if (string.Equals(idProducts.Key, storeID))
                    {
                        Dictionary<string, object> packageItems = idProducts.Value as Dictionary<string, object>;

                        // Each block overwrites these before adding, so a pack of {"gold": 50}
                        // with a gold balance of 120 sets the balance to 170.
                        long balanceFromServer = 0;
                        int inventoryData = 0;
                        if (packageItems.ContainsKey("stars"))      //cupcake
                        {
                            balanceFromServer = Convert.ToInt64(packageItems["stars"]);
                            balanceFromServer += RYUserConfigManager.SharedInstance().GetUserBalance(Remy.CurrencyType.eStars);
                            RYUserConfigManager.SharedInstance().SetUserBalance(Remy.CurrencyType.eStars, balanceFromServer, true);
                        }
                        if (packageItems.ContainsKey("gold"))
                        {
                            balanceFromServer = Convert.ToInt64(packageItems["gold"]);
                            balanceFromServer += RYUserConfigManager.SharedInstance().GetUserBalance(Remy.CurrencyType.eGoldBars);
                            RYUserConfigManager.SharedInstance().SetUserBalance(Remy.CurrencyType.eGoldBars, balanceFromServer, true);
                        }
                        if (packageItems.ContainsKey("sw"))         //swapper
                        {
                            inventoryData = Convert.ToInt32(packageItems["sw"]);
                            inventoryData += RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eSwapper);
                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eSwapper, inventoryData, true);
                        }
                        if (packageItems.ContainsKey("pi"))         //smasher
                        {
                            inventoryData = Convert.ToInt32(packageItems["pi"]);
                            inventoryData += RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eSmasher);
                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eSmasher, inventoryData, true);
                        }
                        if (packageItems.ContainsKey("cb"))         //color bomb
                        {
                            inventoryData = Convert.ToInt32(packageItems["cb"]);
                            inventoryData += RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eColorBomb);
                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eColorBomb, inventoryData, true);
                        }
                        if (packageItems.ContainsKey("mw"))         //magic wand
                        {
                            inventoryData = Convert.ToInt32(packageItems["mw"]);
                            inventoryData += RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eMagicWand);
                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eMagicWand, inventoryData, true);
                        }
                        if (packageItems.ContainsKey("chef"))       //chef
                        {
                            // The chef is recorded against the level after the last entry in
                            // LevelProgress, that is LevelProgress.Count + 1.
                            RYUserConfigManager.SharedInstance().SaveChefPurchasedLevel(Convert.ToInt32(packageItems["chef"]), RYUserConfigManager.SharedInstance().LevelProgress.Count + 1, "inapp_restore", Remy.SpecialChefPurchaseLocation.eRalvevioOffer, true);
                        }
                        if (packageItems.ContainsKey("ul"))         //unlimited life
                        {
                            // The "ul" value is passed straight through as the amount argument.
                            RYUnlimitedLivesManager.SharedInstance().AddUnlimitedLives(Convert.ToInt32(packageItems["ul"]), false, 69);
                        }
                        break;
                    }
                }
            }
        }
        else
        {
            RYUserConfigManager.SharedInstance().SaveInAppIDOfPromotion(storeID);
        }
    }

    /// <summary>
    /// Sends a renewal verification with fixed arguments: "$" as currency, the next level, one
    /// attempt, currency type 24, item -1, subscription true, free trial false, and empty json and
    /// signature; it does not touch the busy flag or OnItemPurchased, and its response is ignored.
    /// </summary>
    public void OnSubscriptionRenewalVerifyRecipt(string storeSpecificId, float localPriceOfItem, string analyticalName)
    {
        string debugString = string.Format("ProcessPurchase : PASS. Product: '{0}'", storeSpecificId);
        DebugUtility.Log(debugString);
        Dictionary<string, object> PayLoadDict = new Dictionary<string, object>();
        string m_itempriceCode = string.Empty;

        RYServerInterface.SharedInstance().VerifyReceipt(ralvevioCampaignID, false, RYUserConfigManager.SharedInstance().GetUserAttributionStatus(),
           GetInstallOffset(), storeSpecificId, "$", RYUserConfigManager.SharedInstance().LevelProgress.Count + 1, 1, GetNameForCurrentId(), 24, -1, localPriceOfItem,
           RYAnalyticsEventManager.SharedInstance().GetWhaleStatusForServer(localPriceOfItem), RYAnalyticsEventManager.SharedInstance().GetPayerStatusForServer(localPriceOfItem), RYAnalyticsEventManager.SharedInstance().GetPayerFirstPurchaseForServer(),
           RYAnalyticsEventManager.SharedInstance().GetLastLevelCompltdForServer(), RYAnalyticsEventManager.SharedInstance().GetInstallDateForServer(), false, true, "", "", (response) =>
           {
           });
    }

    /// <summary>
    /// Always returns 0.
    /// </summary>
    private long GetInstallOffset()
    {
        long installOffset = 0;
        return installOffset;
    }

    private int GetLevelNumber()
    {
        return RYGamePlayer.SharedInstance().CURRENT_LEVEL;
    }

    /// <summary>
    /// Counts failed attempts for the same level that GetLevelNumber reports.
    /// </summary>
    private int GetLevelAttempts()
    {
        return RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
    }

    /// <summary>
    /// true reads the "json" entry and false reads the "signature" entry; a missing key gives null.
    /// </summary>
    private string GetReceiptFromPayload(bool receipt, Dictionary<string, object> payLoadDictionary)
    {
        string val = null;
        if (receipt)
        {
            //Json Key
            if (payLoadDictionary.ContainsKey("json"))
            {
                val = payLoadDictionary["json"].ToString();
            }
        }
        else
        {
            // Signature key
            string keyVal = "signature";
            if (payLoadDictionary.ContainsKey(keyVal))
            {
                val = payLoadDictionary[keyVal].ToString();
            }
        }
        return val;
    }

    /// <summary>
    /// For item 999 the pack name is the starting value, but a non-null product name from
    /// RYInAppDetailManager overrides it for any item id.
    /// </summary>
    private string GetNameForCurrentId()
    {
        string name = null;
        if (m_itemID == 999)
        {
            name = m_robinghoodPackName;
        }
        if (RYInAppDetailManager.SharedInstance() != null)
        {
            object causeNullString = RYInAppDetailManager.SharedInstance().GetInAppData(m_itemID, m_currencyType, InAppParam.eProductName);
            if (causeNullString != null)
            {
                name = causeNullString.ToString();
            }
        }
        return name;
    }

    #endregion


    #region GEt Or Create
    /// <summary>
    /// Creates the component on a new GameObject under the utility controller the first time it is
    /// called, and returns the same instance after that.
    /// </summary>
    public static RYInAppManager SharedInstance()
    {
        if (m_GlobalRef == null)
        {
            GameObject _utilitycontroller = RYUtilityManagerController.GetController();
            GameObject InAppManager = new GameObject("InAppManager");
            InAppManager.transform.SetParent(_utilitycontroller.transform);
            m_GlobalRef = InAppManager.AddComponent<RYInAppManager>();
            m_GlobalRef.InitInAppManager();
        }
        return m_GlobalRef;
    }
    #endregion


    /// <summary>
    /// Registers every product and then starts Unity IAP initialization; the outcome arrives
    /// asynchronously through OnInitialized or OnInitializeFailed.
    /// </summary>
    public void InitializePurchasing(Action<bool> OnCompletionHnadler = null)
    {
        RYUtilities.LogText("RemyInitializing");
        OnInappInitialize = OnCompletionHnadler;

        // If we haven't set up the Unity Purchasing reference
        builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        int arraycount = 0;

        #region "IDS" 

        mANDROIDspecialOfferID = RYConfigManager.SharedInstance().getSpecialOfferIAPIds(1);
        arraycount = mANDROIDspecialOfferID.Count;        //set total consumables
        for (int i = 0; i < arraycount; i++)
        {
            // The product id and the Google Play id are the same list entry.
            builder.AddProduct(GetStoreSpecificIdsForRalveVioOffer(i), ProductType.Consumable, new IDs { { mANDROIDspecialOfferID[i], GooglePlay.Name } });
        }
        // Registers the regular and combo products of both star and gold currencies, each under
        // its own store-specific id for both product id and Google Play id.
        foreach (Remy.CurrencyType currencyType in new Remy.CurrencyType[] { Remy.CurrencyType.eStars, Remy.CurrencyType.eGoldBars })
        {
            List<int> productIDs = RYInAppDetailManager.SharedInstance().GetAllProductsOfCurrencyType(currencyType);
            productIDs.AddRange(RYInAppDetailManager.SharedInstance().GetAllComboProductsOfCurrencyType(currencyType));
            foreach (int productID in productIDs)
            {
                builder.AddProduct(GetStoreSpecificIds(productID, currencyType), ProductType.Consumable, new IDs { { GetStoreSpecificIds(productID, currencyType), GooglePlay.Name } });
            }
        }
        // The pay-gate unlock product is registered as a consumable under one id.
        builder.AddProduct(RYPayGateManager.SharedInstance().UnlockProductID(), ProductType.Consumable, new IDs { { RYPayGateManager.SharedInstance().UnlockProductID(), GooglePlay.Name } });
        arraycount = 0;
        mANDROIDsubscriptionID = RYConfigManager.SharedInstance().getSubscriptionIAPIds(1);
        arraycount = mANDROIDsubscriptionID.Count;        //set total subscriptions
        for (int i = 0; i < arraycount; i++)
        {
            // Subscriptions are registered from a second id list, in list order.
            builder.AddProduct(GetStoreSpecificIdsForSubscription(i), ProductType.Subscription, new IDs { { mANDROIDsubscriptionID[i], GooglePlay.Name } });

        }
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(kAndroidPublicKey);

        #endregion

        // Passes this component as the listener for all store events.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// A call made while another purchase is in progress is ignored and its callback is never
    /// invoked.
    /// </summary>
    public void BuyConsumable(int kProductID, float itemLocalPrice, Remy.CurrencyType inType, Dictionary<string, object> itemToBeCredited, Action<bool, string> OnCompletionHnadler)
    {
        // if no processing of a previous purchase , then continue with new
        if (!m_isIAPBusy)
        {
            // Clears state left by an earlier offer-pack or subscription request so it is not sent
            // with this verification.
            m_isFromSubscription = false;
            m_isFromSubscriptionFreeTrial = false;
            m_requestedProductType = ProductType.Consumable;

            // The analytics name comes from GetInAppData, which is answered by
            // RYInAppDetailManager for eProductName.
            RYAnalyticsEventManager.SharedInstance().ViewInAppItems("View IAP", (string)GetInAppData(kProductID, inType, InAppParam.eProductName));
            m_isIAPBusy = true;
            m_itemID = kProductID;
            m_itemLocalPrice = itemLocalPrice;
            m_currencyType = inType;
            // Resets the campaign and offer type to their defaults so values from an earlier
            // offer-pack purchase are not reused.
            ralvevioCampaignID = 99;
            m_ralvevioOfferType = RYSpecialOfferManagerBundle.OfferType.eNone;
            OnItemPurchased = OnCompletionHnadler;

            string purchaseId = GetStoreSpecificIds(kProductID, inType);
            // The items to credit are saved before the purchase starts, so ProcessPurchase can
            // credit them even without a waiting callback.
            RYConfigManager.SharedInstance().InappCreditItemsSaveToFile(itemToBeCredited);
            BuyProductID(purchaseId);
        }
    }

    /// <summary>
    /// Like BuyConsumable, but a subscription request marks the product type as Subscription, and
    /// any other request is flagged as a Ralvevio request for verification.
    /// </summary>
    public void BuyOfferPack(string mstoreID, string analyticalName, float itemLocalPrice, Dictionary<string, object> itemToBeCredited, Action<bool, string> OnCompletionHnadler,
     int campaignID, RYSpecialOfferManagerBundle.OfferType ralvevioOfferType, bool isFromSubscription = false, bool isFromSubscriptionFreeTrial = false)
    {
        // if no processing of a previous purchase , then continue with new
        if (!m_isIAPBusy)
        {
            m_requestedProductType = ProductType.Consumable;
            if (isFromSubscription)
            {
                m_requestedProductType = ProductType.Subscription;
            }
            else
            {
                m_isFromRalvevioRequest = true;
            }
            m_isFromSubscription = isFromSubscription;
            m_isFromSubscriptionFreeTrial = isFromSubscriptionFreeTrial;
            RYAnalyticsEventManager.SharedInstance().ViewInAppItems("View Offer Pack", "Starter Pack");

            RYConfigManager.SharedInstance().InappCreditItemsSaveToFile(itemToBeCredited);

            m_isIAPBusy = true;
            // Item 999 makes GetStoreSpecificIds return m_offerpackProductID and gives
            // GetNameForCurrentId the pack name to fall back on.
            m_itemID = 999;
            m_robinghoodPackName = analyticalName;
            m_itemLocalPrice = itemLocalPrice;
            m_currencyType = Remy.CurrencyType.eStrarterPack;
            ralvevioCampaignID = campaignID;
            m_ralvevioOfferType = ralvevioOfferType;
            OnItemPurchased = OnCompletionHnadler;
            m_offerpackProductID = mstoreID;
            BuyProductID(m_offerpackProductID);
        }
    }

    /// <summary>
    /// Simulates a successful purchase after two seconds, clearing the busy flag and the one-shot
    /// callback.
    /// </summary>
    IEnumerator EditorPurchase()
    {
        yield return new WaitForSeconds(2.0f);
        m_isIAPBusy = false;
        OnItemPurchased(true, "Editor Purchase");
        OnItemPurchased = null;
    }

    /// <summary>
    /// Reports false at once when the store is not initialized or the platform is not iPhone or
    /// macOS; otherwise the handler receives either the restore result or a timeout.
    /// </summary>
    public void RestorePurchases(Action<bool> OnCompletionHnadler)
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            RYUtilities.LogText("RemyRemyRestorePurchases FAIL. Not initialized.");
            // Invoked here without a null check, so callers must pass a handler.
            OnCompletionHnadler(false);
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases

            RYUtilities.LogText("RemyRemyRestorePurchases started ...");


            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            //Set a Callback if restore takes longer than expected
            DOVirtual.DelayedCall(13f, () =>
            {
                // DOVirtual.DelayedCall with ignoreTimeScale set to true reports failure after 13
                // seconds; both lambdas capture the same handler variable, so whichever fires
                // first sets it to null and the other does nothing.
                if (OnCompletionHnadler != null)
                {
                    OnCompletionHnadler(false);
                    OnCompletionHnadler = null;
                }
            }, true);

            // You can restore them all this way
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.

                RYUtilities.LogText("RemyRemyRestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // Passes the restore result through; purchases that are restored still arrive
                // separately through ProcessPurchase.
                if (OnCompletionHnadler != null)
                {
                    OnCompletionHnadler(result);
                    OnCompletionHnadler = null;
                }

            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            RYUtilities.LogText("RemyRemyRestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            OnCompletionHnadler(false);
        }
    }

    /// <summary>
    /// Returns the localized price string or decimal price for a store id, or null when not
    /// initialized; when the lookup throws, for example because no product matches, offerIndex is
    /// passed to OfferPurchased and null is returned.
    /// </summary>
    public object GetSpecialOfferCurrencyData(bool priceString, string m_storeSpecificID, int offerIndex)
    {
        object ReturntypeObject = null;
        if (IsInitialized())
        {
            try
            {

                if (priceString)
                {
                    ReturntypeObject = (string)m_StoreController.products.WithStoreSpecificID(m_storeSpecificID).metadata.localizedPriceString;
                }
                else
                {
                    ReturntypeObject = m_StoreController.products.WithStoreSpecificID(m_storeSpecificID).metadata.localizedPrice;
                }
            }
            catch
            {
                RYSpecialOfferManagerBundle.SharedInstance().OfferPurchased(offerIndex);
            }
        }
        return ReturntypeObject;
    }

    /// <summary>
    /// Same lookup as GetSpecialOfferCurrencyData, except that a failure returns fixed fallback
    /// values of "$$00" or 0 instead of calling OfferPurchased.
    /// </summary>
    public object GetSpecialOfferCurrencyDataShopScreen(bool priceString, string m_storeSpecificID)
    {
        object ReturntypeObject = null;
        if (IsInitialized())
        {
            try
            {

                if (priceString)
                {
                    ReturntypeObject = (string)m_StoreController.products.WithStoreSpecificID(m_storeSpecificID).metadata.localizedPriceString;
                }
                else
                {
                    ReturntypeObject = m_StoreController.products.WithStoreSpecificID(m_storeSpecificID).metadata.localizedPrice;
                }
            }
            catch
            {
                if (priceString)
                {
                    ReturntypeObject = (string)"$$00";
                }
                else
                {
                    ReturntypeObject = (float)0;
                }
            }
        }
        return ReturntypeObject;
    }

    /// <summary>
    /// Price and price-string come from store metadata once initialized and from
    /// RYInAppDetailManager before that; every other parameter always comes from
    /// RYInAppDetailManager.
    /// </summary>
    public object GetInAppData(int iapId, Remy.CurrencyType iapType, InAppParam inParam)
    {
        object ReturntypeObject = null;
        if (inParam == InAppParam.eProductPriceString)
        {
            if (IsInitialized())
            {
                ReturntypeObject = (object)GetProductValue(m_StoreController.products.WithStoreSpecificID(GetStoreSpecificIds(iapId, iapType)), inParam);
            }
            else
            {
                string currencySign = "$";
                // Concatenates the "$" sign with the configured price, so a local price of 4.99
                // gives "$4.99".
                ReturntypeObject = (object)currencySign + RYInAppDetailManager.SharedInstance().GetInAppData(iapId, iapType, InAppParam.eProductPrice).ToString();
            }

        }
        else
        {
            if (inParam == InAppParam.eProductPrice)
            {
                if (IsInitialized())
                {
                    ReturntypeObject = (object)GetProductValue(m_StoreController.products.WithStoreSpecificID(GetStoreSpecificIds(iapId, iapType)), inParam);

                }
                else
                {
                    ReturntypeObject = (object)RYInAppDetailManager.SharedInstance().GetInAppData(iapId, iapType, inParam);
                }
            }
            else
            {
                ReturntypeObject = (object)RYInAppDetailManager.SharedInstance().GetInAppData(iapId, iapType, inParam);
            }
        }
        return ReturntypeObject;
    }



    /// <summary>
    /// A null product throws inside the switch, is logged, and returns null; parameters other than
    /// the four handled cases also return null.
    /// </summary>
    object GetProductValue(Product productValue, InAppParam inParam)
    {
        object valreturntype = null;
        try
        {
            switch (inParam)
            {
                case InAppParam.eProductName:
                    {
                        valreturntype = (string)productValue.metadata.localizedTitle;
                    }
                    break;
                case InAppParam.eProductDesc:
                    {
                        valreturntype = (string)productValue.metadata.localizedDescription;
                    }
                    break;
                case InAppParam.eProductPrice:
                    {
                        valreturntype = productValue.metadata.localizedPrice;
                    }
                    break;
                case InAppParam.eProductPriceString:
                    {
                        valreturntype = (string)productValue.metadata.localizedPriceString;
                    }
                    break;
            }

        }
        catch
        {
            RYUtilities.LogText("Remy : Unity Reporting : RYInAppManager : GetProductValue : NullReferenceException");
        }
        return valreturntype;
    }
    /// <summary>
    /// Item 999 resolves to the current offer-pack id, and every other item uses the eGoogleStoreId
    /// value from RYInAppDetailManager.
    /// </summary>
    public string GetStoreSpecificIds(int iapId, Remy.CurrencyType iapType)
    {
        string val;
        if (iapId == 999)
        {
            val = m_offerpackProductID;        //Ralvevio Pack
        }
        else
        {
            val = RYInAppDetailManager.SharedInstance().GetInAppData(iapId, iapType, InAppParam.eGoogleStoreId).ToString();

        }
        return val;
    }

    /// <summary>
    /// The index must fall within the list loaded by InitializePurchasing.
    /// </summary>
    public string GetStoreSpecificIdsForRalveVioOffer(int indexVal)
    {
        return mANDROIDspecialOfferID[indexVal];
    }

    private string GetStoreSpecificIdsForSubscription(int indexVal)
    {
        return mANDROIDsubscriptionID[indexVal];
    }

    #region SubscriptionFunction
    /// <summary>
    /// Reads the app receipt from a freshly built Apple configuration, decodes it from base64 and
    /// validates it; exceptions from Validate are not caught here.
    /// </summary>
    public void CheckIfSubscriptionIsActive()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        IAppleConfiguration appleConfig = builder.Configure<IAppleConfiguration>();

        if (!string.IsNullOrEmpty(appleConfig.appReceipt))
        {
            byte[] receiptBytes = System.Convert.FromBase64String(appleConfig.appReceipt);
            AppleReceipt receipt = new AppleValidator(AppleTangle.Data()).Validate(receiptBytes);
        }
    }

    /// <summary>
    /// Builds at most one subscription entry whose start and expiry depend on which of fromRestore,
    /// fromPurchase or fromFreeTrialOver is set, checked in that order, with the dashboard case as
    /// the fallback; any exception is logged and the list built so far is returned.
    /// </summary>
    public List<AndroidInAppPurchaseReceipt> GetValidSubscribedProductDataListAndroid (string fromLocation , bool fromPurchase ,bool fromRestore , bool fromFreeTrialOver,double offsetMins = 0 , DateTime purchasedDate = default(DateTime))
    {
        List<AndroidInAppPurchaseReceipt> _purcahseReceipt = new List<AndroidInAppPurchaseReceipt>();
        try
        {
            // Reset on every call so RestoredFreeTrial reflects only the most recent computation.
            m_freeTrialRestored = false;
            if (CanAlowSubscriptionForCurrentLevel())
            {
                GooglePlayReceipt _exportReceipt = null;
                // Validates Google Play receipts only, passing null for the Apple tangle and
                // checking against the application identifier.
                var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), null, Application.identifier);
                // Every subscription product with a receipt is checked, and a later auto-renewing
                // match replaces an earlier one.
                var allproducts = m_StoreController.products.all;
                foreach (var item in allproducts)
                {
                    if (item.definition.type == ProductType.Subscription)
                    {
                        if (item.hasReceipt)
                        {
                            // On Google Play, result has a single product ID.
                            // On Apple stores, receipts contain multiple products.
                            IPurchaseReceipt[] result = validator.Validate(item.receipt);

                            if (result != null && result.Length > 0)
                            {


                                // Parses the raw receipt again to read its autoRenewing field.
                                GooglePurchaseData _googlepurchaseData = new GooglePurchaseData(item.receipt);

                                for (int i = 0; i < result.Length; i++)
                                {
                                    GooglePlayReceipt testReceipt = result[i] as GooglePlayReceipt;

                                    // Comparing with other receipt
                                    if (result[i].productID == item.definition.id)
                                    {
                                        // Only auto-renewing purchases are kept; ToLower lets
                                        // "True" and "true" both match.
                                        if (_googlepurchaseData.json.autoRenewing.ToLower().Equals("true") && testReceipt != null)
                                        {
                                            _exportReceipt = testReceipt;
                                        }

                                        // Stops at the first validated receipt whose product id
                                        // matches this product.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // The reference "now" is the tick count saved under "current_time_new" when
                // present, and the device clock otherwise.
                var lastTime = DateTime.Now;
                {
                    if (PlayerPrefs.HasKey("current_time_new"))
                    {
                        lastTime = new DateTime(System.Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
                    }
                }

                if (_exportReceipt != null)
                {
                    // A pack id below zero adds no entry to the list.
                    SubscriptionInfo _info = new SubscriptionInfo(_exportReceipt.productID);
                    if (_info.PACK_ID >= 0)
                    {
                        var starttime = lastTime;
                        var duration = _info.SUBSCRIPTN_DURATION;
                        // This first expiry, based on lastTime, is overwritten in every branch
                        // below.
                        var expireTime = lastTime.AddMinutes(duration);

                        starttime = _exportReceipt.purchaseDate;

                        if (fromRestore)
                        {
                            // While purchase time plus trial length is still after lastTime the
                            // trial is active: expiry is purchase time plus trial, and the
                            // restored-trial flag is set.
                            if (starttime.AddMinutes(_info.FREE_TRIAL_DURATION) > lastTime)   //no trial ining payment 
                            {
                                duration = _info.FREE_TRIAL_DURATION;
                                m_freeTrialRestored = true;
                                expireTime = starttime.AddMinutes(duration);
                            }
                            else
                            {
                                // The first paid period begins at purchase time plus the trial
                                // length.
                                duration = _info.FREE_TRIAL_DURATION;
                                starttime = starttime.AddMinutes(duration);
                                duration = _info.SUBSCRIPTN_DURATION;
                                // Durations below 43200 minutes are added as minutes, while longer
                                // ones are converted to whole months, so 86400 gives AddMonths(2).
                                if (duration < 43200)
                                {
                                    expireTime = starttime.AddMinutes(duration);
                                }
                                else
                                {
                                    int monthCount = (int)(duration / 43200);
                                    monthCount = (monthCount > 0) ? monthCount : 1;
                                    expireTime = starttime.AddMonths(monthCount);
                                }
                                int _multipler = 1;
                                // Rolls the expiry forward by whole periods until it is no longer
                                // before lastTime: with a 10080-minute period that starts 20 days
                                // before lastTime, multipliers 1, 2 and 3 give day 7, day 14 and
                                // day 21, stopping at day 21.
                                while (expireTime.Subtract(lastTime).TotalSeconds < 0)
                                {
                                    duration = _info.SUBSCRIPTN_DURATION;
                                    if (duration < 43200)
                                    {
                                        expireTime = starttime.AddMinutes(duration * _multipler);
                                    }
                                    else
                                    {
                                        int monthCount = (int)(duration / 43200);
                                        monthCount = (monthCount > 0) ? monthCount : _multipler;
                                        expireTime = starttime.AddMonths(monthCount * _multipler);
                                    }
                                    _multipler++;
                                }

                                // Steps back one period from the final expiry to get the current
                                // period's start, which is day 14 in that example.
                                duration = _info.SUBSCRIPTN_DURATION;
                                if (duration < 43200)
                                {
                                    starttime = expireTime.AddMinutes(-1 * duration);
                                }
                                else
                                {
                                    int monthCount = (int)(duration / 43200);
                                    monthCount = (monthCount > 0) ? monthCount : _multipler;
                                    starttime = expireTime.AddMonths(-1 * monthCount);
                                }
                            }
                        }
                        else if (fromPurchase)
                        {
                            //no trial ining payment 
                            if (_info.FREE_TRIAL_DURATION > 0 && !RYUserConfigManager.SharedInstance().IsPackUsedAlready(_info.PACK_ID))   //no trial ining payment 
                            {
                                // A pack with a trial that has not been used yet gets a
                                // trial-length window from the purchase date; otherwise the window
                                // is one paid period.
                                duration = _info.FREE_TRIAL_DURATION;
                                expireTime = starttime.AddMinutes(duration);
                            }
                            else
                            {
                                duration = _info.SUBSCRIPTN_DURATION;

                                if (duration < 43200)
                                {
                                    expireTime = starttime.AddMinutes(duration);
                                }
                                else
                                {
                                    int monthCount = (int)(duration / 43200);
                                    monthCount = (monthCount > 0) ? monthCount : 1;
                                    expireTime = starttime.AddMonths(monthCount);
                                }
                            }
                        }
                        else if (fromFreeTrialOver)
                        {
                            //go to trial over
                            duration = _info.FREE_TRIAL_DURATION;
                            // Same calculation as the paid restore path: skip the trial, then roll
                            // whole periods forward until the expiry reaches lastTime.
                            starttime = starttime.AddMinutes(duration);
                            duration = _info.SUBSCRIPTN_DURATION;
                            if (duration < 43200)
                            {
                                expireTime = starttime.AddMinutes(duration);
                            }
                            else
                            {
                                int monthCount = (int)(duration / 43200);
                                monthCount = (monthCount > 0) ? monthCount : 1;
                                expireTime = starttime.AddMonths(monthCount);
                            }
                            int _multipler = 1;
                            while (expireTime.Subtract(lastTime).TotalSeconds < 0)
                            {
                                duration = _info.SUBSCRIPTN_DURATION;
                                if (duration < 43200)
                                {
                                    expireTime = starttime.AddMinutes(duration * _multipler);
                                }
                                else
                                {
                                    int monthCount = (int)(duration / 43200);
                                    monthCount = (monthCount > 0) ? monthCount : _multipler;
                                    expireTime = starttime.AddMonths(monthCount * _multipler);
                                }
                                _multipler++;
                            }

                            duration = _info.SUBSCRIPTN_DURATION;
                            if (duration < 43200)
                            {
                                starttime = expireTime.AddMinutes(-1 * duration);
                            }
                            else
                            {
                                int monthCount = (int)(duration / 43200);
                                monthCount = (monthCount > 0) ? monthCount : _multipler;
                                starttime = expireTime.AddMonths(-1 * monthCount);
                            }
                        }
                        // coming from dashboard
                        else
                        {
                            //to set starttim as category starttim
                            Dictionary<string, object> _dictionary = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
                            // The dashboard path starts from the saved "purchased_time" ticks when
                            // subscription info exists and from the receipt's purchase date
                            // otherwise.
                            if (_dictionary != null)
                            {
                                starttime = new DateTime(System.Convert.ToInt64(_dictionary["purchased_time"].ToString()));
                            }

                            duration = _info.SUBSCRIPTN_DURATION;


                            if (duration < 43200)
                            {
                                expireTime = starttime.AddMinutes(duration);
                            }
                            else
                            {
                                int monthCount = (int)(duration / 43200);
                                monthCount = (monthCount > 0) ? monthCount : 1;
                                expireTime = starttime.AddMonths(monthCount);
                            }
                            // to avoid negative dates
                            int _multipler = 1;
                            // Rolls forward the same way as the restore path so the expiry is
                            // never left before lastTime.
                            while (expireTime.Subtract(lastTime).TotalSeconds < 0)
                            {
                                duration = _info.SUBSCRIPTN_DURATION;


                                if (duration < 43200)
                                {
                                    expireTime = starttime.AddMinutes(duration * _multipler);
                                }
                                else
                                {
                                    int monthCount = (int)(duration / 43200);
                                    monthCount = (monthCount > 0) ? monthCount : _multipler;
                                    expireTime = starttime.AddMonths(monthCount * _multipler);
                                }

                                _multipler++;

                            }
                            // The offset is applied before the start is computed back from the
                            // expiry, so it moves both ends of the window.
                            expireTime = expireTime.AddMinutes(offsetMins);

                            duration = _info.SUBSCRIPTN_DURATION;

                            if (duration < 43200)
                            {
                                starttime = expireTime.AddMinutes(-1 * duration);
                            }
                            else
                            {
                                int monthCount = (int)(duration / 43200);
                                monthCount = (monthCount > 0) ? monthCount : _multipler;
                                starttime = expireTime.AddMonths(-1 * monthCount);
                            }
                        }

                        // The entry carries the original purchase date and product id, the
                        // computed window, and default(DateTime) in its last field.
                        _purcahseReceipt.Add(new AndroidInAppPurchaseReceipt(_exportReceipt.purchaseDate,
                        _exportReceipt.productID,
                            starttime,
                            expireTime, default(DateTime)));
                    }
                }
                else
                {
                    //coming from dashboard
                    Dictionary<string, object> _dictionary = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
                    // With no auto-renewing receipt, the saved subscription info is used, but only
                    // while its stored expiry is still after lastTime.
                    if (_dictionary != null)
                    {

                        // Both times are stored as tick counts under the keys "purchased_time" and
                        // "Exipre_time".
                        var starttime = new DateTime(System.Convert.ToInt64(_dictionary["purchased_time"].ToString()));
                        var expireTime = new DateTime(System.Convert.ToInt64(_dictionary["Exipre_time"].ToString()));

                        var productID = _dictionary["product_id"].ToString();

                        if (expireTime.Subtract(lastTime).TotalSeconds > 0)
                        {
                            // The saved start doubles as the purchase date, and lastTime fills the
                            // last field.
                            _purcahseReceipt.Add(new AndroidInAppPurchaseReceipt(starttime,
                            productID,
                                starttime,
                            expireTime, lastTime));
                        }
                    }
                }
            }
        }
        catch
        {
            RYUtilities.LogText("Remy : Unity Reporting : RYInAppManager : GetValidSubscribedProductDataListAndroid : NullReferenceException");
        }
        return _purcahseReceipt;
    }

    private bool CanAlowSubscriptionForCurrentLevel()
    {
        // When this returns false, no receipts are read and the list comes back empty.
        return RYConfigManager.SharedInstance().CanAllowSubscriptionIconInSettings();
    }

    /// <summary>
    /// Set only by the restore path of GetValidSubscribedProductDataListAndroid when the free trial
    /// is still running.
    /// </summary>
    bool m_freeTrialRestored = false;
    public bool RestoredFreeTrial()
    {
        return m_freeTrialRestored;
    }
    #endregion
}
