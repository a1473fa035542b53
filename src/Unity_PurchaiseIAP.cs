/*
 * Sells three coin packs and no-ads through Unity Purchasing and credits them. Awake keeps the
 * first instance across scene loads, destroys any later copy, and reads the no-ads flag. Start
 * registers the products and initializes the store with this object as its listener. The Buy_
 * methods can only start a purchase once OnInitialized has stored the controller. ProcessPurchase
 * then credits coins through a platform save singleton, or hides button 3 for no-ads.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store listener: sells the coin packs and no-ads, and credits what the store processes; kept
/// across scenes.
/// </summary>
public class Unity_PurchaiseIAP : MonoBehaviour, IStoreListener
{
    public static Unity_PurchaiseIAP Instance { get; private set; }

    /// <summary>
    /// True while no-ads is not bought (PlayerPrefs "status_noads" is not 1).
    /// </summary>
    [HideInInspector]
    public bool Status_Admob_Purchase;

    private const string product_500coins = "coins_500";
    private const string product_1500coins = "coins_1500";
    private const string product_2500coins = "coins_2500";
    private const string product_no_ads = "no_ads";
    private string status_NoADS = "status_noads";
    private IStoreController storeController;

    private void Awake()
    {
        // The bool conversion treats a destroyed instance as absent, so a new one takes over from
        // it.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Inspection_NoADSButton();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(product_500coins, ProductType.Consumable);
        builder.AddProduct(product_1500coins, ProductType.Consumable);
        builder.AddProduct(product_2500coins, ProductType.Consumable);
        builder.AddProduct(product_no_ads, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy_500coins() { BuyProductID(product_500coins); }

    public void Buy_1500coins() { BuyProductID(product_1500coins); }

    public void Buy_2500coins() { BuyProductID(product_2500coins); }

    public void Buy_no_ads() { BuyProductID(product_no_ads); }

    private void BuyProductID(string productId)
    {
        if (storeController == null)
        {
            Debug.Log("Purchase of " + productId + " failed: the store is not initialized");
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // An id not matched here credits nothing, but the purchase is still completed below.
        switch (args.purchasedProduct.definition.id)
        {
            case product_500coins:
                CreditCoins(500);
                break;
            case product_1500coins:
                CreditCoins(1500);
                break;
            case product_2500coins:
                CreditCoins(2500);
                break;
            case product_no_ads:
                Unity_PurchaseButtonController.Instance.Set_VisibleButtons(3, false);
                break;
        }
        // Complete finishes the transaction, so the store does not deliver the same purchase
        // again.
        return PurchaseProcessingResult.Complete;
    }

    // On iOS the purchase is kept in the keychain, elsewhere in the Play Games saved game.
    private void CreditCoins(float coins)
    {
        // The platform is checked on each purchase. The editor is not IPhonePlayer, so coins
        // bought there go to Unity_SavedGame.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            SELNONO_iCloudSaved.Instance.Buy_CoinsPlayerPref(coins);
        else
            Unity_SavedGame.Instance.Buy_CoinsPlayerPref(coins);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
    }

    public void Inspection_NoADSButton()
    {
        // GetInt returns 0 for a missing key, so the flag is true until 1 has been saved.
        Status_Admob_Purchase = PlayerPrefs.GetInt(status_NoADS) != 1;
    }

    public void Bouth_ADS()
    {
        // The flag is reread at once, so Status_Admob_Purchase is already false when this returns.
        PlayerPrefs.SetInt(status_NoADS, 1);
        Inspection_NoADSButton();
    }
}
