/*
 * Sells coin packs through Unity IAP and grants coins for rewarded ads. A button press goes
 * through PurchaseCoinsPressed, which starts either an ad or a store purchase. The asynchronous
 * result arrives in ProcessPurchase, OnPurchaseFailed or ShowAddResult, which credit GameManager's
 * saved data, refresh the coins label and reopen the shared acceptPress gate. Store initialisation
 * runs once, and its handles live in static fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class InAppPurchases : MonoBehaviour, IStoreListener {
    /// <summary>
    /// Static, so a controller obtained by an earlier instance survives and Start on later
    /// instances skips initialising again.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Starts at -10 so the 1.5 s press delay cannot block the first press, even when Time.time is
    /// 0.
    /// </summary>
    private float lastPressedTime = -10f;

    /// <summary>
    /// Shared by all instances; it is false while a purchase or ad is in flight and is set back to
    /// true by the outcome handlers below.
    /// </summary>
    public static bool acceptPress = true;

    void Start() {
        if (m_StoreController == null) {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() {
        if (IsInitialized()) {
            return;
        }

        // Registers three consumable packs; Initialize is asynchronous and reports back through
        // OnInitialized or OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance());
        builder.AddProduct ("com.belveto.projectg.2000coins", ProductType.Consumable);
        builder.AddProduct ("com.belveto.projectg.5000coins", ProductType.Consumable);
        builder.AddProduct ("com.belveto.projectg.20000coins", ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

	private void BuyProductID(string productId) {
        try {
            if (IsInitialized()) {
                Product product = m_StoreController.products.WithID(productId);
                // A null or unavailable product only logs; the outcome of InitiatePurchase arrives
                // later in ProcessPurchase or OnPurchaseFailed.
                if (product != null && product.availableToPurchase) {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else {
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
        }
        catch (Exception e) {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("Billing failed to initialize!");
        switch (error) {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    
    private bool IsInitialized() {
        // Both handles are set together in OnInitialized, so if either is null, initialisation has
        // not succeeded.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        // Only consumables are credited; any other product is completed without being credited.
        if (args.purchasedProduct.definition.type == ProductType.Consumable) {
            PurchaseSuccessful(args.purchasedProduct.definition.id);
        }

        // Complete tells the store the transaction is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                product.definition.storeSpecificId, failureReason));
        acceptPress = true;
    }

    public void PurchaseCoinsPressed(string coinAmount) {
        Debug.Log(String.Format("Buy {0} coins button pressed  accept:{1}", coinAmount, acceptPress));
        // Rejects a press while an earlier one is still open, and also any press within 1.5 s of
        // the last accepted one; pressing at 10.0 and then at 11.0 drops the second press, since
        // 11.0 < 11.5.
        if (!acceptPress) {
            return;
        }
        if (Time.time < lastPressedTime + 1.5f) {
            return;
        }
        acceptPress = false;
		NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.ButtonPress));
		lastPressedTime = Time.time;
        // WATCHADD runs a rewarded ad; any other value is an amount slotted into the product id,
        // so "5000" selects the 5000-coin pack.
        if (coinAmount == "WATCHADD") {
            StartCoroutine("ShowAdd");
        }
        else {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
    		    BuyProductID(String.Format("com.belveto.projectg.{0}coins", coinAmount));
            }
            else {
                // Off iPhone no store call is made, so the gate reopens at once.
                acceptPress = true;
            }
        }
    }

    IEnumerator ShowAdd() {    

        // Polls every 0.25 s until ads are initialised and ready, and acceptPress stays false
        // while it waits.
        while (!Advertisement.isInitialized || !Advertisement.IsReady()) {
            yield return new WaitForSeconds(0.25f);
        }

        ShowOptions options = new ShowOptions {
                                                    resultCallback = ShowAddResult
                                                };

        Advertisement.Show("rewardedVideoZone", options);
    }

    private void ShowAddResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
			    // Only a finished view credits 100 coins and saves; a failed or skipped view just
			    // reopens the gate.
			    GameManager.Instance.savedData.CoinsCount += 100;
			    GameManager.Instance.SaveGameData();
                GameObject coinsLabel = GameObject.Find("TxtCoinsLabel");
                // Find returns null when no active object has this name, and in that case the
                // label update is skipped.
                if (coinsLabel != null) {
                    coinsLabel.GetComponent<Text>().text = String.Format("COINS: {0}", GameManager.Instance.savedData.CoinsCount);
                }
                break;
            case ShowResult.Failed:
            case ShowResult.Skipped:
                break;
        }
        acceptPress = true;
    }

    private void PurchaseSuccessful(string productId) {
        // add coins to wallet
        switch (productId) {
            case "com.belveto.projectg.1000coins":
			    GameManager.Instance.savedData.CoinsCount += 1000;
				GameManager.Instance.savedData.PurchaseMade = true;
			    GameManager.Instance.SaveGameData();
                break;
            case "com.belveto.projectg.2000coins":
			    GameManager.Instance.savedData.CoinsCount += 2000;
				GameManager.Instance.savedData.PurchaseMade = true;
			    GameManager.Instance.SaveGameData();
                break;
            case "com.belveto.projectg.5000coins":
			    GameManager.Instance.savedData.CoinsCount += 5000;
				GameManager.Instance.savedData.PurchaseMade = true;
			    GameManager.Instance.SaveGameData();
                break;
            case "com.belveto.projectg.20000coins":
			    GameManager.Instance.savedData.CoinsCount += 20000;
				GameManager.Instance.savedData.PurchaseMade = true;
			    GameManager.Instance.SaveGameData();
                break;
        }
        GameObject coinsLabel = GameObject.Find("TxtCoinsLabel");
        if (coinsLabel != null) {
            coinsLabel.GetComponent<Text>().text = String.Format("COINS: {0}", GameManager.Instance.savedData.CoinsCount);
        }
        acceptPress = true;
    }

    private void PurchaseFailed(string error) {
        acceptPress = true;
    }
	
}
