/*
 * Handles in-app purchases through Unity IAP. InitializePurchasing registers ten consumable
 * products; each uses an IAPType name mapped to separate Apple, Google Play and Amazon IDs.
 * OnInitialized stores the controller and extensions in static fields and then fires onShopInit.
 * Until both fields are set, product lookups, prices and purchases return a fallback or only log.
 * When a purchase arrives, ProcessPurchase credits currency and shows an alert first, then starts
 * a coroutine that posts the Google receipt fields and a salted MD5 key to a validation server;
 * the reply only decides whether a verified-purchase analytics event is logged.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PaperPlaneTools;

public class ShopManager : Singleton<ShopManager>, IStoreListener {
    /// <summary>
    /// The protected constructor keeps outside code from calling new ShopManager().
    /// </summary>
    protected ShopManager() {}

    /// <summary>
    /// Both handles are static, so an initialized store stays available across ShopManager
    /// instances and Start does not initialise it again.
    /// </summary>
    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// It starts as an empty delegate, so OnInitialized can invoke it without a null check;
    /// listeners subscribe with +=.
    /// </summary>
    public static Action onShopInit = delegate() { };

    private static readonly string saltPrefix = "SALT_PREFIX_PLACEHOLDER";

    private static string url = "http://receipt-server.example/verify/google/";

    private static readonly string google_salt = "GOOGLE_SALT_PLACEHOLDER";

    /// <summary>
    /// Store-specific product IDs; the Apple, Google and Amazon strings with the same kind and
    /// number are grouped under one IAPType name in InitializePurchasing.
    /// </summary>
    private static string coins1_apple   = "com.bririvex.hexario.coins1";
    private static string coins2_apple   = "com.bririvex.hexario.coins2";
    private static string coins3_apple   = "com.bririvex.hexario.coins3";
    private static string coins4_apple   = "com.bririvex.hexario.coins4";
    private static string coins5_apple   = "com.bririvex.hexario.coins5";

    private static string gems1_apple    = "com.bririvex.hexario.gems1";
    private static string gems2_apple    = "com.bririvex.hexario.gems2";
    private static string gems3_apple    = "com.bririvex.hexario.gems3";
    private static string gems4_apple    = "com.bririvex.hexario.gems4";
    private static string gems5_apple    = "com.bririvex.hexario.gems5";

    private static string coins1_google  = "com.bririvex.hexario.google.coins1";
    private static string coins2_google  = "com.bririvex.hexario.google.coins2";
    private static string coins3_google  = "com.bririvex.hexario.google.coins3";
    private static string coins4_google  = "com.bririvex.hexario.google.coins4";
    private static string coins5_google  = "com.bririvex.hexario.google.coins5";

    private static string gems1_google   = "com.bririvex.hexario.google.gems1";
    private static string gems2_google   = "com.bririvex.hexario.google.gems2";
    private static string gems3_google   = "com.bririvex.hexario.google.gems3";
    private static string gems4_google   = "com.bririvex.hexario.google.gems4";
    private static string gems5_google   = "com.bririvex.hexario.google.gems5";

    private static string coins1_amazon  = "com.bririvex.hexario.amazon.coins1";
    private static string coins2_amazon  = "com.bririvex.hexario.amazon.coins2";
    private static string coins3_amazon  = "com.bririvex.hexario.amazon.coins3";
    private static string coins4_amazon  = "com.bririvex.hexario.amazon.coins4";
    private static string coins5_amazon  = "com.bririvex.hexario.amazon.coins5";

    private static string gems1_amazon   = "com.bririvex.hexario.amazon.gems1";
    private static string gems2_amazon   = "com.bririvex.hexario.amazon.gems2";
    private static string gems3_amazon   = "com.bririvex.hexario.amazon.gems3";
    private static string gems4_amazon   = "com.bririvex.hexario.amazon.gems4";
    private static string gems5_amazon   = "com.bririvex.hexario.amazon.gems5";

    /// <summary>
    /// Only the controller is checked here; InitializePurchasing also returns early once both
    /// handles are set.
    /// </summary>
    void Start() {
        if (m_StoreController == null) {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() {
        if (IsInitialized()) { return; }
        // Each product's cross-store ID is IAPType.ToString(), for example "Coins3".
        // GetProductById and CompletePurchase use that same string to find the product again, so
        // enum names and registered IDs must match.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(IAPType.Coins1.ToString(), ProductType.Consumable, new IDs() { {coins1_apple,AppleAppStore.Name}, {coins1_google,GooglePlay.Name}, {coins1_amazon,AmazonApps.Name} });
        builder.AddProduct(IAPType.Coins2.ToString(), ProductType.Consumable, new IDs() { {coins2_apple,AppleAppStore.Name}, {coins2_google,GooglePlay.Name}, {coins2_amazon,AmazonApps.Name} });
        builder.AddProduct(IAPType.Coins3.ToString(), ProductType.Consumable, new IDs() { {coins3_apple,AppleAppStore.Name}, {coins3_google,GooglePlay.Name}, {coins3_amazon,AmazonApps.Name} });
        builder.AddProduct(IAPType.Coins4.ToString(), ProductType.Consumable, new IDs() { {coins4_apple,AppleAppStore.Name}, {coins4_google,GooglePlay.Name}, {coins4_amazon,AmazonApps.Name} });
        builder.AddProduct(IAPType.Coins5.ToString(), ProductType.Consumable, new IDs() { {coins5_apple,AppleAppStore.Name}, {coins5_google,GooglePlay.Name}, {coins5_amazon,AmazonApps.Name} });
        builder.AddProduct(IAPType.Gems1.ToString()  , ProductType.Consumable, new IDs() { {gems1_apple,AppleAppStore.Name} , {gems1_google,GooglePlay.Name} , {gems1_amazon,AmazonApps.Name} });
        builder.AddProduct(IAPType.Gems2.ToString()  , ProductType.Consumable, new IDs() { {gems2_apple,AppleAppStore.Name} , {gems2_google,GooglePlay.Name} , {gems2_amazon,AmazonApps.Name} });
        builder.AddProduct(IAPType.Gems3.ToString()  , ProductType.Consumable, new IDs() { {gems3_apple,AppleAppStore.Name} , {gems3_google,GooglePlay.Name} , {gems3_amazon,AmazonApps.Name} });
        builder.AddProduct(IAPType.Gems4.ToString()  , ProductType.Consumable, new IDs() { {gems4_apple,AppleAppStore.Name} , {gems4_google,GooglePlay.Name} , {gems4_amazon,AmazonApps.Name} });
        builder.AddProduct(IAPType.Gems5.ToString()  , ProductType.Consumable, new IDs() { {gems5_apple,AppleAppStore.Name} , {gems5_google,GooglePlay.Name} , {gems5_amazon,AmazonApps.Name} });
		// Initialization is asynchronous; the result arrives later through OnInitialized or
		// OnInitializeFailed on this object.
		UnityPurchasing.Initialize(this, builder);
	}

    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Returns false before initialization, for an ID the store does not know, or when the store
    /// marks the product unavailable.
    /// </summary>
    public bool IsProductAvailable(IAPType iap) {
        Product raw_product = GetProductById(iap);
        if (raw_product != null && raw_product.availableToPurchase) { 
            return true;            
        }
        return false;
    }

    /// <summary>
    /// Returns the store's localized price text, or "N/A" before initialization or for an unknown
    /// product; availability is not checked.
    /// </summary>
    public string GetProductPrice(IAPType iap) {
        Product raw_product = GetProductById(iap);
        if (raw_product != null) { 
            return raw_product.metadata.localizedPriceString;            
        }
        return "N/A";
    }

    public void BuyProductID(IAPType iap) {
        // If this outer check fails, the user sees an alert. The inner repeat of the same null and
        // availability checks only logs.
        if (IsInitialized() && IsProductAvailable(iap)) { 
            try {
                Product raw_product = m_StoreController.products.WithID(iap.ToString());
                if (raw_product != null && raw_product.availableToPurchase) {
                    CustomDebug.Log(string.Format("Purchasing product asychronously: '{0}'", raw_product.definition.id));
                    // This starts the store's purchase flow; the outcome arrives later in
                    // ProcessPurchase or OnPurchaseFailed.
                    m_StoreController.InitiatePurchase(raw_product);
                } else {
                    CustomDebug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            } catch (Exception e) {
                CustomDebug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        } else {
            CustomDebug.Log("BuyProductID FAIL. Not initialized or Product not Available.");
            new Alert(string.Empty, "Sorry, that product is not currently available.")
                .SetPositiveButton("Ok",() => { })
                .Show();
        }
    }

    public void RestorePurchases() {
        if (!IsInitialized()) {
            CustomDebug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore runs only on iOS and macOS players, through the Apple extension; other platforms
        // only log.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            CustomDebug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback's value reports whether the restore request itself succeeded; restored
            // products are delivered through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                CustomDebug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        } else {
            CustomDebug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public Product GetProductById(IAPType iap) {
        // Returns null until OnInitialized has stored the controller.
        return IsInitialized() ? m_StoreController.products.WithID(iap.ToString()) : null; 
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        CustomDebug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Logs the localized price of each IAPType the store knows; enum values without a product
        // are skipped silently.
        foreach (IAPType iap in Enum.GetValues(typeof(IAPType))) {
            Product product = GetProductById(iap);
            if (product != null) {
                CustomDebug.Log("IAP Initialized -- " + iap.ToString() + " " + product.metadata.localizedPriceString);
            }
        }

        // This fires after both handles are stored, so handlers can already query prices and
        // availability.
        onShopInit();
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        CustomDebug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Currency is granted before VerifyReceipt starts and does not depend on its outcome.
    /// Returning Complete tells Unity IAP the purchase is finished, so it is not delivered again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        this.CompletePurchase(args.purchasedProduct.definition.id);
        StartCoroutine(VerifyReceipt(args.purchasedProduct));
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        CustomDebug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Maps the product ID back to its IAPType by name, asks IAPConstData for the amount and
    /// whether it is coins, and deposits coins or gems to match.
    /// </summary>
    private void CompletePurchase(string iap) {
        bool isCoin = false;
        IAPType iapType = iap.ToEnum<IAPType>();
        int amount = IAPConstData.GetTotal(iapType, out isCoin);
        if (isCoin) {
            Singleton<GameManager>.Instance.DepositCoins(amount, 0f, "default", false);
        } else {
            Singleton<GameManager>.Instance.DepositGems(amount, 0f, "default", false);
        }
        // Any purchase other than Coins1 or Gems1, for example Coins2 or Gems5, also sets
        // disableAds and saves the model.
        if (iapType != IAPType.Coins1 && iapType != IAPType.Gems1) {
            Singleton<GameManager>.Instance.model.disableAds = true;
            Singleton<GameManager>.Instance.Save();
        }
        new Alert(string.Empty, "Here are your " + amount + " " + (isCoin ? "coins!" : "gems!"))
            .SetPositiveButton("Ok",() => {})
            .Show();
    }

    public IEnumerator VerifyReceipt(Product purchasedProduct) {
        // Payload is the store's own receipt string inside Unity IAP's receipt wrapper;
        // GetPostData expects it to be Google Play JSON with a "json" field.
        var purchaseReceipt = purchasedProduct.receipt.DeserializeObject<PurchaseReceipt>();
        var receipt = purchaseReceipt.Payload;

        // An empty payload ends the coroutine without contacting the server.
        if (receipt == null || receipt.IsNullOrEmpty()) {
            CustomDebug.LogWarning("receipt is empty");
            yield return null;
            yield break;
        }

        CustomDebug.Log("Receipt String:" + receipt);

        var postData = GetPostData(receipt);

        // The coroutine waits for the request. The failure callback is empty, and a reply counts
        // as verified only if it parses and has success set.
        yield return WWWExtension.SendRequest(
          GetWWW(postData),
          (successWWW) => {
            var response = successWWW.text.DeserializeObject<SLReceiptValidationResponse>();
            if (response == null) {
              CustomDebug.Log(string.Format("Receipt: Not Verified. (response == null)"));
              return;
            }
            if (!response.success) {
              CustomDebug.Log(string.Format("Receipt: Not Verified. (not success)"));
              return;
            }
            CustomDebug.Log(string.Format("Receipt: Verified"));
            AnalyticsManager.LogVerifiedPurchaseEvent(purchasedProduct);
          },
          (failureWWW) => {
          });
    }

    /// <summary>
    /// Returns null when there is no post data, as when GetPostData could not read the receipt.
    /// </summary>
    private WWW GetWWW(Dictionary<string, string> postData) {
      if (postData.IsNullOrEmpty()) {
        CustomDebug.LogError("Post data is null");
        return null;
      }
      var form = new WWWForm();
      foreach (var pair in postData) {
        form.AddField(pair.Key, pair.Value);
      }
      return new WWW(url, form);
    }

    /// <summary>
    /// Parses the payload, then parses again the JSON string stored under "json". It requires
    /// packageName, productId, purchaseToken and purchaseTime; if any is missing, it logs an error
    /// and returns null.
    /// </summary>
    private Dictionary<string, string> GetPostData(string receipt) {
      if (receipt.IsNullOrEmpty()) {
        CustomDebug.LogError("receipt.purchaseReceipt is null:" + receipt);
        return null;
      }

      CustomDebug.Log("receipt.JSON:" + receipt);

      var root = JObject.Parse(receipt);
      if (root == null) {
        CustomDebug.LogError("root is null");
        return null;
      }

      var receiptJson = JObject.Parse(root["json"].ToString());
      if (receiptJson == null) {
        CustomDebug.LogError("root[json] is null");
        return null;
      }

      JToken packageNameToken;
      if (!receiptJson.TryGetValue("packageName", out packageNameToken)) {
        CustomDebug.LogError("json[packageName] is null");
        return null;
      }
      CustomDebug.Log("packageName:" + packageNameToken);

      JToken productIdToken;
      if (!receiptJson.TryGetValue("productId", out productIdToken)) {
        CustomDebug.LogError("json[productId] is null");
        return null;
      }
      CustomDebug.Log("productId:" + productIdToken);

      JToken purchaseTokenToken;
      if (!receiptJson.TryGetValue("purchaseToken", out purchaseTokenToken)) {
        CustomDebug.LogError("json[purchaseToken] is null");
        return null;
      }
      CustomDebug.Log("purchaseToken:" + purchaseTokenToken);

      JToken purchaseTimeToken;
      if (!receiptJson.TryGetValue("purchaseTime", out purchaseTimeToken)) {
        CustomDebug.LogError("json[purchaseTime] is null");
        return null;
      }
      CustomDebug.Log("purchaseTime:" + purchaseTimeToken);
      // purchaseTime is converted only for this log line and is not sent to the server.
      CustomDebug.Log("purchaseDateTime:" + purchaseTimeToken.ToObject<double>().ToDateTime());

      // The key is the MD5 of packageName, productId, purchaseToken, saltPrefix and google_salt
      // joined in that order; changing that order or either salt changes the key.
      return new Dictionary<string, string> {
        { "app", "hexario" },
        { "packagename", packageNameToken.ToString() },
        { "productid", productIdToken.ToString() },
        { "purchasetoken", purchaseTokenToken.ToString() },
        { "purchasetype", "purchase" },
        { "key", Utility.MD5(packageNameToken.ToString() + productIdToken.ToString() + purchaseTokenToken.ToString() + saltPrefix + google_salt) }
      };
    }

} // class ShopManager
