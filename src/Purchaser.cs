using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

/// <summary>
/// Sells the chip packs and the ad removal through Unity IAP. The product list is set in the scene;
/// a chip pack's value is the number of chips it adds.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser instance;

    public List<IAPProduct> products;

    private IStoreController storeController;

    private void OnEnable()
    {
        if (instance == null)
            instance = this;
    }

    void Start()
    {
        if (storeController == null)
        {
            InitializePurchasing();
        }
    }

    private void InitializePurchasing()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // PType lists the kinds in the store's own order, so it converts directly.
        foreach (IAPProduct product in products)
        {
            builder.AddProduct(product.productID, (ProductType)product.productType);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyConsumable(int id)
    {
        BuyProductID(products[id].productID);
    }

    private void BuyProductID(string productId)
    {
        if (storeController == null)
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            return;
        }

        Product product = storeController.products.WithID(productId);
        if (product != null && product.availableToPurchase)
        {
            Debug.Log("Purchasing product: " + productId);
            storeController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not purchasing product, either is not found or is not available for purchase");
        }
    }

    /// <summary>
    /// The store keeps the receipt of the ad removal, so it is restored here on every start.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;

        foreach (IAPProduct product in products)
        {
            if (product.productType == PType.NonConsumable && controller.products.WithID(product.productID).hasReceipt)
            {
                RemoveAds();
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        IAPProduct product = products.Find(p => p.productID == args.purchasedProduct.definition.id);

        if (product.productType == PType.NonConsumable)
        {
            RemoveAds();
        }
        else
        {
            AddChips(product.value);
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: FAIL. Product: " + product.definition.id + ", PurchaseFailureReason: " + failureReason);
    }

    /// <summary>
    /// The chips go through the open screen; the table and the lobby loaded the player's data, so
    /// they save it.
    /// </summary>
    private void AddChips(int amount)
    {
        string message = "+" + amount.ToString("n0") + " chips";

        switch (SceneManager.GetActiveScene().name)
        {
            case "Game":
                UIManager.instance.AdFunds(amount);
                UIManager.instance.OpenPurchaseConfirmPanel(message);
                DataStore.Save();
                break;
            case "WorldSelect":
                WorldSelectManager.instance.AdFunds(amount);
                WorldSelectManager.instance.OpenPurchaseConfirmPanel(message);
                DataStore.Save();
                break;
            case "Menu":
                PlayerDataStore.money += amount;
                Menu.instance.UpdateBalance();
                break;
        }
    }

    private void RemoveAds()
    {
        UnityAds.instance.isAdsRemoved = true;
        AppodealAdsController.instance.HideBannerTop();
    }
}
