/*
 * Connects the game to Unity IAP and applies each product's effects to PlayerPreferences.pp. Start
 * begins initialization, or fills prices at once when an earlier instance already finished it.
 * Unity IAP then calls OnInitialized, which stores the controller and fills the prices. The Buy*
 * methods check the store's localized title and saved ownership before calling BuyProductID.
 * ProcessPurchase applies purchases the store reports. Every grant sets flags, updates labels and
 * saves, and theme grants also switch theme and recolor the menu through muih.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static so the initialized store outlives this component; a later StoreManager reuses it
    /// instead of initializing again.
    /// </summary>
    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Product ids; the same strings are registered with the store and compared ordinally when a
    /// purchase is handled.
    /// </summary>
    public static string ProductThemeOrange = "breachertheme_orange";
    public static string ProductThemeGreen = "breachertheme_green";
    public static string ProductShields = "breacher_shield";
    public static string ProductNoAds = "breacher_noadds";
    public static string ProductPremium = "breacher_premium";

    public MainMenuUIHandler muih;

    public Text orangeThemePrice;
    public Text greenThemePrice;
    public Text premiumPrice;

    public GameObject testPanel;

    private static Action<bool> amo;

    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        else
        {
            SetPrices();
        }
    }

    /// <summary>
    /// Returns early when already initialized. Otherwise it builds the catalog and passes this
    /// object to UnityPurchasing.Initialize as listener, so the result arrives asynchronously
    /// through OnInitialized or OnInitializeFailed.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // StandardPurchasingModule selects the store backend for the current platform.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // The IDs map registers the same id for the Apple App Store. Shields and no-ads below are
        // added with their id only, which Unity IAP uses for every store.
        builder.AddProduct(ProductThemeOrange, ProductType.NonConsumable, new IDs
        {
            { "breachertheme_orange", AppleAppStore.Name }
        });
        builder.AddProduct(ProductThemeGreen, ProductType.NonConsumable, new IDs
        {
            { "breachertheme_green", AppleAppStore.Name }
        });
        builder.AddProduct(ProductPremium, ProductType.NonConsumable, new IDs
        {
            { "breacher_premium", AppleAppStore.Name }
        });
        builder.AddProduct(ProductShields, ProductType.NonConsumable);
        builder.AddProduct(ProductNoAds, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are assigned only in OnInitialized, so they become non-null together.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Blue needs no purchase: it is applied immediately and the menu recolored.
    /// </summary>
    public void BuyBlueTheme()
    {
        PlayerPreferences.pp.ChangeTheme(E_Theme.Blue);
        muih.UpdateColors();
    }

    /// <summary>
    /// Proceeds only when the store's localized title starts with "Orange Theme", a
    /// culture-sensitive and case-sensitive match; any other title ends the call with no message.
    /// If themes[2] marks orange as owned, the theme is applied; otherwise BuyProductID handles it.
    /// Reads m_StoreController directly, so initialization must have finished.
    /// </summary>
    public void BuyOrangeTheme()
    {
        if (m_StoreController.products.WithID(ProductThemeOrange).metadata.localizedTitle.StartsWith("Orange Theme"))
        {
            if (PlayerPreferences.pp.themes[2])
            {
                PlayerPreferences.pp.ChangeTheme(E_Theme.Orange);
                muih.UpdateColors();
            }
            else
            {
                BuyProductID(ProductThemeOrange);
            }
        }
    }

    /// <summary>
    /// Same flow for green, with themes[3] as the owned flag and the prefix "Green theme", whose
    /// lower-case t must match the store title exactly.
    /// </summary>
    public void BuyGreenTheme()
    {
        if (m_StoreController.products.WithID(ProductThemeGreen).metadata.localizedTitle.StartsWith("Green theme"))
        {
            if (PlayerPreferences.pp.themes[3])
            {
                PlayerPreferences.pp.ChangeTheme(E_Theme.Green);
                muih.UpdateColors();
            }
            else
            {
                BuyProductID(ProductThemeGreen);
            }
        }
    }

    /// <summary>
    /// Same title check with "Premium Version"; when store[0] already marks premium as owned,
    /// nothing happens.
    /// </summary>
    public void BuyPremium()
    {
        if (m_StoreController.products.WithID(ProductPremium).metadata.localizedTitle.StartsWith("Premium Version"))
        {
            if (PlayerPreferences.pp.store[0])
            {
            }
            else
            {
                BuyProductID(ProductPremium);
            }
        }
    }

    /// <summary>
    /// Requires initialization. For a product the store lists as available, it applies that
    /// product's effects right here, matching ids ordinally. The branches are the same as in
    /// ProcessPurchase, so flags, labels and saved data change before this method returns.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
            if (product != null && product.availableToPurchase)
            {
                if (String.Equals(product.definition.id, ProductThemeOrange, StringComparison.Ordinal))
                {
                    Debug.Log("Orange theme purchased!");
                    PlayerPreferences.pp.themes[2] = true;
                    orangeThemePrice.text = "✔";
                    PlayerPreferences.pp.SaveData();
                    PlayerPreferences.pp.ChangeTheme(E_Theme.Orange);
                    muih.UpdateColors();
                }
                else if (String.Equals(product.definition.id, ProductThemeGreen, StringComparison.Ordinal))
                {
                    Debug.Log("Green theme purchased!");
                    PlayerPreferences.pp.themes[3] = true;
                    greenThemePrice.text = "✔";
                    PlayerPreferences.pp.SaveData();
                    PlayerPreferences.pp.ChangeTheme(E_Theme.Green);
                    muih.UpdateColors();
                }
                else if (String.Equals(product.definition.id, ProductPremium, StringComparison.Ordinal))
                {
                    Debug.Log("Premium version purchased!");
                    // Premium sets themes[6] and calls AdHandler.ah.ShowBannerAd. It also unlocks
                    // orange through themes[2], marks store[0] and switches to the orange theme.
                    PlayerPreferences.pp.themes[6] = true;
                    AdHandler.ah.ShowBannerAd();
                    PlayerPreferences.pp.themes[2] = true;
                    PlayerPreferences.pp.store[0] = true;
                    premiumPrice.text = "✔";
                    orangeThemePrice.text = "✔";
                    PlayerPreferences.pp.SaveData();
                    PlayerPreferences.pp.ChangeTheme(E_Theme.Orange);
                    muih.UpdateColors();
                    muih.SetVersionText();
                }
                else if (String.Equals(product.definition.id, ProductShields, StringComparison.Ordinal))
                {
                    Debug.Log("+1 shield purchased!");
                    // Adds a shield below the cap: maxLives 4 and lives 2 become 5 and 3. At
                    // maxLives 5 or more, upgrades[7] is decremented instead and lives are left as
                    // they are.
                    PlayerPreferences.pp.themes[5] = true;
                    if (PlayerPreferences.pp.maxLives < 5)
                    {
                        PlayerPreferences.pp.maxLives++;
                        PlayerPreferences.pp.lives++;
                    }
                    else
                    {
                        PlayerPreferences.pp.upgrades[7]--;   
                    }
                    PlayerPreferences.pp.SaveData();
                }
                else if (String.Equals(product.definition.id, ProductNoAds, StringComparison.Ordinal))
                {
                    Debug.Log("NoAds purchased!");
                    PlayerPreferences.pp.themes[6] = true;
                    AdHandler.ah.ShowBannerAd();
                    PlayerPreferences.pp.SaveData();
                }
                else
                {
                    Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", product.definition.id));
                }
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Only iOS and macOS players are handled. Restored products are delivered to ProcessPurchase,
    /// which applies them the same way as new purchases.
    /// </summary>
    public void RestorePurchases()
    {
        Debug.Log("Restoring purchases");
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Only logs. The static references stay null, so the next Start calls InitializePurchasing
    /// again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        SetPrices();
    }

    /// <summary>
    /// Call only after initialization, since it reads prices from m_StoreController. Each label
    /// shows ✔ when its saved flag (themes[2], themes[3], store[0]) marks the item owned, otherwise
    /// the store's localized price string. Shields and no-ads have no label here.
    /// </summary>
    private void SetPrices()
    {
        if (PlayerPreferences.pp.themes[2])
        {
            orangeThemePrice.text = "✔";
        }
        else
        {
            orangeThemePrice.text = m_StoreController.products.WithID(ProductThemeOrange).metadata.localizedPriceString;
        }

        if (PlayerPreferences.pp.themes[3])
        {
            greenThemePrice.text = "✔";
        }
        else
        {
            greenThemePrice.text = m_StoreController.products.WithID(ProductThemeGreen).metadata.localizedPriceString;
        }


        if (PlayerPreferences.pp.store[0])
        {
            premiumPrice.text = "✔";
        }
        else
        {
            premiumPrice.text = m_StoreController.products.WithID(ProductPremium).metadata.localizedPriceString;
        }
    }

    /// <summary>
    /// Called by Unity IAP for each purchase or restored purchase. Dispatches on the product id
    /// with ordinal comparison, applies the changes and saves through SaveData; an unrecognized id
    /// is only logged.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, ProductThemeOrange, StringComparison.Ordinal))
        {
            Debug.Log("Orange theme purchased!");
            PlayerPreferences.pp.themes[2] = true;
            orangeThemePrice.text = "✔";
            PlayerPreferences.pp.SaveData();
            PlayerPreferences.pp.ChangeTheme(E_Theme.Orange);
            muih.UpdateColors();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ProductThemeGreen, StringComparison.Ordinal))
        {
            Debug.Log("Green theme purchased!");
            PlayerPreferences.pp.themes[3] = true;
            greenThemePrice.text = "✔";
            PlayerPreferences.pp.SaveData();
            PlayerPreferences.pp.ChangeTheme(E_Theme.Green);
            muih.UpdateColors();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ProductPremium, StringComparison.Ordinal))
        {
            Debug.Log("Premium version purchased!");
            PlayerPreferences.pp.themes[6] = true;
            AdHandler.ah.ShowBannerAd();
            PlayerPreferences.pp.themes[2] = true;
            PlayerPreferences.pp.store[0] = true;
            premiumPrice.text = "✔";
            // The orange label is set to "-" here; SetPrices later shows ✔ for it because
            // themes[2] is now true.
            orangeThemePrice.text = "-";
            PlayerPreferences.pp.SaveData();
            PlayerPreferences.pp.ChangeTheme(E_Theme.Orange);
            muih.UpdateColors();
            muih.SetVersionText();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ProductShields, StringComparison.Ordinal))
        {
            Debug.Log("+1 shield purchased!");
            PlayerPreferences.pp.themes[5] = true;
            // Same shield rule as in BuyProductID: max lives grow up to 5, and beyond that
            // upgrades[7] is reduced by one.
            if (PlayerPreferences.pp.maxLives < 5)
            {
                PlayerPreferences.pp.maxLives++;
                PlayerPreferences.pp.lives++;
            }
            else
            {
                PlayerPreferences.pp.upgrades[7]--;
            }
            PlayerPreferences.pp.SaveData();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ProductNoAds, StringComparison.Ordinal))
        {
            Debug.Log("NoAds purchased!");
            PlayerPreferences.pp.themes[6] = true;
            AdHandler.ah.ShowBannerAd();
            PlayerPreferences.pp.SaveData();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only logs the store-specific id and reason; no saved data or label changes.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Applies the premium grant directly without contacting the store; its effects match the
    /// premium branch of BuyProductID.
    /// </summary>
    public void TestBuyPremium()
    {
        Debug.Log("Premium version purchased!");
        PlayerPreferences.pp.themes[6] = true;
        AdHandler.ah.ShowBannerAd();
        PlayerPreferences.pp.themes[2] = true;
        PlayerPreferences.pp.store[0] = true;
        premiumPrice.text = "✔";
        orangeThemePrice.text = "✔";
        PlayerPreferences.pp.SaveData();
        PlayerPreferences.pp.ChangeTheme(E_Theme.Orange);
        muih.UpdateColors();
        muih.SetVersionText();
    }

    /// <summary>
    /// Shield grant without the store, using the same cap of 5 max lives.
    /// </summary>
    public void TestBuyShield()
    {
        Debug.Log("+1 shield purchased!");
        PlayerPreferences.pp.themes[5] = true;
        if (PlayerPreferences.pp.maxLives < 5)
        {
            PlayerPreferences.pp.maxLives++;
            PlayerPreferences.pp.lives++;
        }
        else
        {
            PlayerPreferences.pp.upgrades[7]--;
        }
        PlayerPreferences.pp.SaveData();
    }

    /// <summary>
    /// Green grant without the store: it sets themes[3], saves, then applies the green theme and
    /// recolors the menu.
    /// </summary>
    public void TestBuyGreen()
    {
        Debug.Log("Green theme purchased!");
        PlayerPreferences.pp.themes[3] = true;
        greenThemePrice.text = "✔";
        PlayerPreferences.pp.SaveData();
        PlayerPreferences.pp.ChangeTheme(E_Theme.Green);
        muih.UpdateColors();
    }
}
