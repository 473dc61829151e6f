/*
 * Wraps Unity Purchasing for a fixed catalogue of five products. On Start it registers every
 * IAPList entry with the store and keeps the controller and extension provider it gets back in
 * static fields, which every later call checks. A purchase goes out through BuyProductID, and the
 * store answers later through ProcessPurchase or OnPurchaseFailed. On success, an SC pack is
 * credited through ResourceManager or the dash unlock is recorded in SaveData. Callers register
 * success and failure handlers with SetCallbacks before buying, and both are cleared after either
 * outcome. Restoring purchases goes through the Apple extension and reports through its own pair
 * of static callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : SingletonBehaviour<IAPManager>, IStoreListener
{
    // Callbacks
    public static Action OnIAPSuccess;
    public static Action<string> OnIAPFailed;
    public static Action OnRestoredPurchases;
    public static Action OnRestoredFailed;

    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    /// <summary>
    /// ProcessPurchase matches purchases against each entry's ID, so an item added here also needs
    /// its own branch there; otherwise it is logged as unrecognized and no success handler runs.
    /// </summary>
    public static readonly IAPDefinition[] IAPList = new IAPDefinition[]{
        // SC Packs
        new IAPDefinition(IAPItem.SCPack01, "SCPack01", "com.taltavo.sillywalks.scpack01", "com.taltavo.sillywalks.scpack01", ProductType.Consumable),
        new IAPDefinition(IAPItem.SCPack02, "SCPack02", "com.taltavo.sillywalks.scpack02", "com.taltavo.sillywalks.scpack02", ProductType.Consumable),
        new IAPDefinition(IAPItem.SCPack03, "SCPack03", "com.taltavo.sillywalks.scpack03", "com.taltavo.sillywalks.scpack03", ProductType.Consumable),
        new IAPDefinition(IAPItem.SCPack04, "SCPack04", "com.taltavo.sillywalks.scpack04", "com.taltavo.sillywalks.scpack04", ProductType.Consumable),
        new IAPDefinition(IAPItem.UnlimitedDash, "UnlimitedDash", "com.taltavo.sillywalks.unlimiteddash", "com.taltavo.sillywalks.unlimiteddash", ProductType.NonConsumable),
    };

    private void Start()
    {
        Debug.Log("wq debug IAPManager::start method executed...");
        // Keeps this object across scene loads. Because the store fields are static, a later
        // instance's Start skips initialization once the store has reported success.
        DontDestroyOnLoad(this);
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Linear search of IAPList that returns null for an item with no entry. ProcessPurchase reads
    /// .ID from the result directly, so every IAPItem it compares must have an entry here.
    /// </summary>
    public static IAPDefinition GetIAPDefinition(IAPItem iapItem)
    {
        foreach (IAPDefinition iapDef in IAPList)
        {
            if (iapDef.Item == iapItem)
                return iapDef;
        }

        Debug.LogError("Couldn't find IAP Definition");
        return null;
    }

    public void InitializePurchasing()
    {
        // Initialization is asynchronous: UnityPurchasing.Initialize returns at once, and the
        // store later calls OnInitialized or OnInitializeFailed on this object. Until
        // OnInitialized runs, this guard does not stop a second call from starting another
        // initialization.
        if (IsInitialized())
            return;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        foreach (IAPDefinition iapDef in IAPList)
        {
            // Registers the product under its ID and maps its per-store keys to the App Store and
            // Google Play store names.
            builder.AddProduct(iapDef.ID, iapDef.Type, new IDs()
            {
                { iapDef.KeyApple, AppleAppStore.Name },
                { iapDef.KeyGoogle, GooglePlay.Name }
            });
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public static bool IsInitialized()
    {
        // Both fields are assigned together only in OnInitialized, so this stays false until the
        // store reports success and stays false if initialization failed.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProductID(IAPDefinition iap)
    {
        try
        {
            // When the store is not initialized the call does nothing: no log and no failure
            // callback, so handlers set with SetCallbacks remain registered.
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(iap.ID);
                // The outcome arrives later through ProcessPurchase or OnPurchaseFailed, not from
                // this call.
                if (product != null && product.availableToPurchase)
                    m_StoreController.InitiatePurchase(product);
                else
                    Debug.Log("Failed to purchase: " + product);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Error in purchasing: " + e);
        }
    }

    public static Product GetProductData(IAPDefinition iapDef)
    {
        // There is no IsInitialized check here, and m_StoreController is null until OnInitialized
        // runs, so this needs the store initialized first.
        return m_StoreController.products.WithID(iapDef.ID);
    }

    public static void SetCallbacks(Action onSuccess, Action<string> onFail)
    {
        // Removed first, so a handler set again for a purchase that never reported back runs once.
        OnIAPSuccess -= onSuccess;
        OnIAPSuccess += onSuccess;
        OnIAPFailed -= onFail;
        OnIAPFailed += onFail;
    }

    public static void RemoveCallbacks()
    {
        // Assigning null drops every subscriber, not only those added through SetCallbacks.
        OnIAPSuccess = null;
        OnIAPFailed = null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Called by Unity Purchasing once initialization succeeds. From here on, IsInitialized
        // returns true and purchases and product lookups work.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP initialize failed with error: "+ error);
    }

    /// <summary>
    /// Compares the purchased product's id with each known ID using ordinal, case-sensitive
    /// matching. Each SC pack adds the full amount from its IAPDefinitions entry, and UnlimitedDash
    /// is persisted through SaveData. Returning Complete tells the store the transaction is
    /// finished, so it is not delivered again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool isValidPurchase = true;

        if (String.Equals(args.purchasedProduct.definition.id, GetIAPDefinition(IAPItem.SCPack01).ID, StringComparison.Ordinal))
        {
            ResourceManager.AddSC(IAPDefinitions.GetSCPackDefinition(IAPDefinitions.IAP_ID.SCPack01).GetFullAmount());
            Debug.Log(string.Format("ProcessPurchase Success. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GetIAPDefinition(IAPItem.SCPack02).ID, StringComparison.Ordinal))
        {
            ResourceManager.AddSC(IAPDefinitions.GetSCPackDefinition(IAPDefinitions.IAP_ID.SCPack02).GetFullAmount());
            Debug.Log(string.Format("ProcessPurchase Success. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GetIAPDefinition(IAPItem.SCPack03).ID, StringComparison.Ordinal))
        {
            ResourceManager.AddSC(IAPDefinitions.GetSCPackDefinition(IAPDefinitions.IAP_ID.SCPack03).GetFullAmount());
            Debug.Log(string.Format("ProcessPurchase Success. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GetIAPDefinition(IAPItem.SCPack04).ID, StringComparison.Ordinal))
        {
            ResourceManager.AddSC(IAPDefinitions.GetSCPackDefinition(IAPDefinitions.IAP_ID.SCPack04).GetFullAmount());
            Debug.Log(string.Format("ProcessPurchase Success. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GetIAPDefinition(IAPItem.UnlimitedDash).ID, StringComparison.Ordinal))
        {
            SaveData.SaveDashPurchased();
            Debug.Log(string.Format("ProcessPurchase Success. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            // An unrecognized id skips OnSuccessfulPurchase, so no success handler runs and the
            // registered handlers stay in place.
            isValidPurchase = false;
            Debug.Log(string.Format("ProcessPurchase Failed. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        if (isValidPurchase)
            OnSuccessfulPurchase();

        return PurchaseProcessingResult.Complete;
    }

    private void OnSuccessfulPurchase()
    {
        // Records that an IAP was bought before notifying. Clearing the handlers afterwards makes
        // them one-shot, so SetCallbacks has to run again before the next purchase.
        SaveData.SaveHasBoughtIAP();

        if (OnIAPSuccess != null)
            OnIAPSuccess();

        RemoveCallbacks();
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // The reason is passed as its enum name, for example "UserCancelled".
        if (OnIAPFailed != null)
            OnIAPFailed(failureReason.ToString());
        
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        RemoveCallbacks();
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
            return;

        Debug.Log("RestorePurchases started...");

        // Restore goes through IAppleExtensions, and the callback receives a bool result. Unlike
        // the purchase handlers, OnRestoredPurchases and OnRestoredFailed are never cleared here.
        m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            if (result)
            {
                if (OnRestoredPurchases != null)
                    OnRestoredPurchases();

                Debug.Log("RestorePurchases :" + result);
            }
            else
            {
                if (OnRestoredFailed != null)
                    OnRestoredFailed();

                Debug.Log("RestorePurchases :" + result);
            }
        });
    }
}
