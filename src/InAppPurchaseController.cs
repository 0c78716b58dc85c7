using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells remove-ads and unlock-all-vehicles through the store, and saves a PlayerPrefs flag only
/// when the store delivers a purchase.
/// </summary>
public class InAppPurchaseController : MonoBehaviour, IStoreListener
{
    // Store product ids (placeholders, like the ids in GPGSIds).
    public const string REMOVE_ADS_PRODUCT_ID = "REMOVE_ADS_PRODUCT_ID_PLACEHOLDER";
    public const string UNLOCK_ALL_VEHICLES_PRODUCT_ID = "UNLOCK_ALL_VEHICLES_PRODUCT_ID_PLACEHOLDER";

    private IStoreController mStoreController;
    private IExtensionProvider mStoreExtensionProvider;

    // Use this for initialization
    void Start()
    {
        if (isInitialized())
        {
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(REMOVE_ADS_PRODUCT_ID, ProductType.NonConsumable);
        builder.AddProduct(UNLOCK_ALL_VEHICLES_PRODUCT_ID, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool isInitialized()
    {
        return mStoreController != null && mStoreExtensionProvider != null;
    }

    public void buyRemoveAdsInAppPurchase()
    {
        buyProduct(REMOVE_ADS_PRODUCT_ID);
    }

    public void buyUnlockAllVehiclesInAppPurchase()
    {
        buyProduct(UNLOCK_ALL_VEHICLES_PRODUCT_ID);
    }

    private void buyProduct(string productId)
    {
        if (!isInitialized())
        {
            Debug.Log("Purchase not started, store not initialized: " + productId);
            return;
        }

        // The result comes back later through ProcessPurchase or OnPurchaseFailed.
        mStoreController.InitiatePurchase(productId);
    }

    public void RestorePurchases()
    {
        if (!isInitialized())
        {
            Debug.Log("Restore not started, store not initialized");
            return;
        }

        IAppleExtensions apple = mStoreExtensionProvider.GetExtension<IAppleExtensions>();
        if (apple == null)
        {
            Debug.Log("Restore purchases not supported");
            return;
        }

        // Restored purchases arrive through ProcessPurchase; the callback only reports the end.
        apple.RestoreTransactions(result => Debug.Log("Restore purchases finished: " + result));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        mStoreController = controller;
        mStoreExtensionProvider = extensions;
        Debug.Log("In-app purchase initialized");
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string productId = e.purchasedProduct.definition.id;
        if (productId == REMOVE_ADS_PRODUCT_ID)
        {
            PlayerPrefs.SetInt(GameManager.instance.REMOVE_ADS_PURCHASED, 1);
            Debug.Log("Remove ads purchased");
        }
        else if (productId == UNLOCK_ALL_VEHICLES_PRODUCT_ID)
        {
            PlayerPrefs.SetInt(GameManager.instance.UNLOCK_ALL_VEHICLES_PURCHASED, 1);
            Debug.Log("Unlock all vehicles purchased");
            // The purchase is started from the vehicle screen, so that screen shows it at once.
            LeveSelectController levelSelect = FindObjectOfType<LeveSelectController>();
            if (levelSelect != null)
                levelSelect.refreshButtonState();
        }
        else
        {
            Debug.Log("Unknown product purchased: " + productId);
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Nothing is saved; the player keeps what they had.
        string productId = product == null ? "unknown" : product.definition.id;
        Debug.Log("Purchase failed: " + productId + ", reason: " + failureReason);
    }
}
