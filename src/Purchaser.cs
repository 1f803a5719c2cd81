/*
 * Sells eight consumable coin packs through Unity IAP and credits them to
 * GameSettings.MainSettings. Start calls InitializePurchasing when no controller is held yet, and
 * that method registers every pack ID and hands this object to UnityPurchasing.Initialize. The
 * store later calls OnInitialized, which fills the two static fields that IsInitialized checks.
 * Until then, price lookups return a placeholder and buy requests only log. A purchase starts with
 * BuyPackOfCoins, which maps a pack index to its ID, and the store reports the outcome through
 * ProcessPurchase or OnPurchaseFailed.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 
/// Monatization and Platform-Specific Code use IAP support
/// https://github.com/Unity-Technologies/IAPDemo
/// 
/// </summary>
    public class Purchaser : MonoBehaviour, IStoreListener
    {
    // Unity IAP objects 
    private static IStoreController m_StoreController;          
    /// <summary>
    /// Both fields are static, so every Purchaser shares them and they outlive the object that
    /// initialized the store; they stay null until OnInitialized runs.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider; 


    #region physical money
    //Your products IDs. They should match the ids of your products in your store.
    public static string firstPackOfCoinsID = "first_pack_of_coins";
    public static string secondPackOfCoinsID = "second_pack_of_coins";
    public static string thirdPackOfCoinsID = "third_pack_of_coins";
    public static string fourthPackOfCoinsID = "fourth_pack_of_coins";
    public static string fifthPackOfCoinsID = "fifth_pack_of_coins";
    public static string sixthPackOfCoinsID = "sixth_pack_of_coins";
    public static string seventhPackOfCoinsID = "seventh_pack_of_coins";
    public static string eighthPackOfCoinsID = "eighth_pack_of_coins";

    #endregion

    private static System.Action<bool> pi;

    /// <summary>
    /// Skips initialization when a controller is already held, for example when another Purchaser
    /// has already finished initializing.
    /// </summary>
    void Start()
        {
            if (m_StoreController == null)
            {
            this.InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            // Only a finished initialization is detected here, because the fields are set in
            // OnInitialized; a call made while the store has not yet answered builds and submits
            // the product list again.
            if (IsInitialized())
            {
                return;
            }
        
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        #region construction of each product according to its type

        // Every pack is Consumable, so it can be bought repeatedly and each purchase reaches
        // ProcessPurchase.
        builder.AddProduct(firstPackOfCoinsID, ProductType.Consumable);
        builder.AddProduct(secondPackOfCoinsID, ProductType.Consumable);
        builder.AddProduct(thirdPackOfCoinsID, ProductType.Consumable);
        builder.AddProduct(fourthPackOfCoinsID, ProductType.Consumable);
        builder.AddProduct(fifthPackOfCoinsID, ProductType.Consumable);
        builder.AddProduct(sixthPackOfCoinsID, ProductType.Consumable);
        builder.AddProduct(seventhPackOfCoinsID, ProductType.Consumable);
        builder.AddProduct(eighthPackOfCoinsID, ProductType.Consumable);

        #endregion

        // Initialization is asynchronous: the store answers later by calling OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
        }

        public bool IsInitialized()
        {
            // Needs both objects, which OnInitialized sets together; RestorePurchases uses the
            // extension provider as well as the controller.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

#region money

    /// <summary>
    /// Maps a zero-based pack index to its product ID; for example, 3 gives fourthPackOfCoinsID.
    /// Indices outside 0 to 7 give "null_id", which is never registered, so the price falls back to
    /// the placeholder and a buy attempt logs a failure.
    /// </summary>
    public string GetPackOfCoinsID(int pack)
    {
        switch (pack)
        {
            case 0: return firstPackOfCoinsID;
            case 1: return secondPackOfCoinsID;
            case 2: return thirdPackOfCoinsID;
            case 3: return fourthPackOfCoinsID;
            case 4: return fifthPackOfCoinsID;
            case 5: return sixthPackOfCoinsID;
            case 6: return seventhPackOfCoinsID;
            case 7: return eighthPackOfCoinsID;
            default: return "null_id";
        }
    }
    /// <summary>
    /// Returns the store's localized price text once initialized, and the fixed placeholder
    /// "--,--$" before initialization or when no product has that ID.
    /// </summary>
    public string GetPackOfCoinsPrice(int pack)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(GetPackOfCoinsID(pack));
            if (product != null)
            {
                return product.metadata.localizedPriceString;
            }
        }
        return "--,--$";
    }

    public void BuyPackOfCoins(int pack)
    {
        BuyProductID(GetPackOfCoinsID(pack));
    }
    #endregion

    void BuyProductID(string productId)
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);
                // The product must exist and be marked available by the store; otherwise the
                // request is only logged and no purchase starts.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // Only starts the transaction; coins are credited later in ProcessPurchase, or
                    // the store calls OnPurchaseFailed.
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


        // Restore purchases previously made by this customer.
        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            // Restoring is attempted only on iOS and macOS players, through the Apple extension;
            // on every other platform the call only logs.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

                // The callback only logs the success flag and credits nothing itself.
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");
            
            // Storing these makes IsInitialized true, which enables prices, buying and restoring.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // The fields stay null, so IsInitialized stays false until a later
            // InitializePurchasing call succeeds.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {

        #region real money

        // Matches the purchased ID against each pack with an ordinal, case-sensitive comparison.
        // Rewards double from pack to pack: 100, 200 and 400 coins, up to 12800 for the eighth.
        // Every recognized pack also sets adsFree.
        if (String.Equals(args.purchasedProduct.definition.id, firstPackOfCoinsID, StringComparison.Ordinal))
        {
            GameSettings.MainSettings.money += 100;
            GameSettings.MainSettings.adsFree = true;

            //this user should be no longer viewing any ads
        }
        else if (String.Equals(args.purchasedProduct.definition.id, secondPackOfCoinsID, StringComparison.Ordinal))
        {
            GameSettings.MainSettings.money += 200;
            GameSettings.MainSettings.adsFree = true;

            //this user should be no longer viewing any ads
        }
        else if (String.Equals(args.purchasedProduct.definition.id, thirdPackOfCoinsID, StringComparison.Ordinal))
        {
            GameSettings.MainSettings.money += 400;
            GameSettings.MainSettings.adsFree = true;

            //this user should be no longer viewing any ads
        }
        else if (String.Equals(args.purchasedProduct.definition.id, fourthPackOfCoinsID, StringComparison.Ordinal))
        {
            GameSettings.MainSettings.money += 800;
            GameSettings.MainSettings.adsFree = true;

            //this user should be no longer viewing any ads
        }
        else if (String.Equals(args.purchasedProduct.definition.id, fifthPackOfCoinsID, StringComparison.Ordinal))
        {
            GameSettings.MainSettings.money += 1600;
            GameSettings.MainSettings.adsFree = true;

            //this user should be no longer viewing any ads
        }
        else if (String.Equals(args.purchasedProduct.definition.id, sixthPackOfCoinsID, StringComparison.Ordinal))
        {
            GameSettings.MainSettings.money += 3200;
            GameSettings.MainSettings.adsFree = true;

            //this user should be no longer viewing any ads
        }
        else if (String.Equals(args.purchasedProduct.definition.id, seventhPackOfCoinsID, StringComparison.Ordinal))
        {
            GameSettings.MainSettings.money += 6400;
            GameSettings.MainSettings.adsFree = true;

            //this user should be no longer viewing any ads
        }
        else if (String.Equals(args.purchasedProduct.definition.id, eighthPackOfCoinsID, StringComparison.Ordinal))
        {
            GameSettings.MainSettings.money += 12800;
            GameSettings.MainSettings.adsFree = true;

            //this user should be no longer viewing any ads
        }
        #endregion

        else
        {
            // An unknown ID only logs and credits nothing, but it still reaches the Complete
            // result below.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        


        // Complete tells Unity IAP the purchase is finished, so the store does not deliver it
        // again.
        return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Logs the store-specific ID rather than the product ID; no coins or flags change on
            // failure.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
