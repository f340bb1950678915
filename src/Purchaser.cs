using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app store: the remove-ads product and the gold packs. Once the store has started it tells
/// MainController whether ads were removed; a completed purchase pays the gold or removes the ads.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public const string removeAdsProduct = "remove_ads";
    public const string goldProduct = "gold";
    /// <summary>
    /// Each pack becomes a product ID of "gold" plus the amount, such as gold5000. The IDs are
    /// fixed when Start registers them, so later changes to this array sell nothing new.
    /// </summary>
    public int[] goldPacks = { 5000, 25000, 100000 };

    IStoreController storeController;
    IExtensionProvider storeExtensions;

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(removeAdsProduct, ProductType.NonConsumable);
        foreach (int count in goldPacks)
        {
            builder.AddProduct(goldProduct + count, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyGold(int count)
    {
        // An amount not in goldPacks has no product and is only logged.
        BuyProduct(goldProduct + count);
    }

    public void BuyNoAds()
    {
        BuyProduct(removeAdsProduct);
    }

    void BuyProduct(string productId)
    {
        // Null until the store starts, so purchases before then are logged and dropped.
        Product product = storeController == null ? null : storeController.products.WithID(productId);
        if (product == null || !product.availableToPurchase)
        {
            Debug.Log("BuyProduct: " + productId + " is not available");
            return;
        }
        storeController.InitiatePurchase(product);
    }

    public void RestorePurchases()
    {
        if (storeExtensions == null)
        {
            Debug.Log("RestorePurchases: the store has not started");
            return;
        }
        storeExtensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions(result => Debug.Log("RestorePurchases: " + result));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
        // A receipt on the non-consumable remove-ads product means it was already bought.
        GetComponent<MainController>().InitAd(controller.products.WithID(removeAdsProduct).hasReceipt);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("The store failed to start: " + error);
        GetComponent<MainController>().InitAd(false, true);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string productId = args.purchasedProduct.definition.id;
        if (productId == removeAdsProduct)
        {
            GetComponent<MainController>().InitAd(true);
        }
        else if (productId.StartsWith(goldProduct))
        {
            // The amount comes back from the ID: "gold25000" pays 25000.
            GetComponent<MainController>().BuyGoldPurchase(int.Parse(productId.Substring(goldProduct.Length)));
        }
        // Complete tells Unity IAP the product was delivered, so the purchase is not sent again.
        // IDs that match neither branch are completed too.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
    }
}
