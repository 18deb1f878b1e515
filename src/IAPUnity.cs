/*
 * Connects Unity IAP to the game's purchase manager: it registers the coin packs, story pack and
 * bundles, starts the store, and passes purchase results on to _manager. Control starts in
 * InitializeWithProducts, then returns through Unity's callbacks OnInitialized, ProcessPurchase
 * and OnPurchaseFailed, each of which reports to the manager. The _isRestoring flag is shared
 * between calls: until the first PurchaseProduct call, every purchase Unity reports is routed as a
 * restore, and after that call it counts as a new purchase. PurchaseProduct, RestoreProducts and
 * the product getters use the controller, so OnInitialized must have stored it first.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

//Additional
using UnityEngine.Purchasing.Security;

public class IAPUnity: IAPInterface, IStoreListener {
	private ConfigurationBuilder _productBuilder;
	private IStoreController _controller;
	private IExtensionProvider _extensions;

	private bool _isRestoring;

	public override void InitializeWithProducts() {
		_productBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// Each product maps the same id for both GooglePlay and MacAppStore, so the store id
		// equals the game's id; coin packs are consumable and the rest are non-consumable.
		_productBuilder.AddProduct(IAPManager.CoinPack1, ProductType.Consumable, new IDs{
			{IAPManager.CoinPack1, "GooglePlay"},
			{IAPManager.CoinPack1, "MacAppStore"}
		});
		_productBuilder.AddProduct(IAPManager.CoinPack2, ProductType.Consumable, new IDs{
			{IAPManager.CoinPack2, "GooglePlay"},
			{IAPManager.CoinPack2, "MacAppStore"}
		});
		_productBuilder.AddProduct(IAPManager.CoinPack3, ProductType.Consumable, new IDs{
			{IAPManager.CoinPack3, "GooglePlay"},
			{IAPManager.CoinPack3, "MacAppStore"}
		});
		_productBuilder.AddProduct(IAPManager.StoryPack, ProductType.NonConsumable, new IDs{
			{IAPManager.StoryPack, "GooglePlay"},
			{IAPManager.StoryPack, "MacAppStore"}
		});
		_productBuilder.AddProduct(IAPManager.Bundle1, ProductType.NonConsumable, new IDs{
			{IAPManager.Bundle1, "GooglePlay"},
			{IAPManager.Bundle1, "MacAppStore"}
		});
		_productBuilder.AddProduct(IAPManager.Bundle2, ProductType.NonConsumable, new IDs{
			{IAPManager.Bundle2, "GooglePlay"},
			{IAPManager.Bundle2, "MacAppStore"}
		});
		_productBuilder.AddProduct(IAPManager.Bundle3, ProductType.NonConsumable, new IDs{
			{IAPManager.Bundle3, "GooglePlay"},
			{IAPManager.Bundle3, "MacAppStore"}
		});
		_productBuilder.AddProduct(IAPManager.Bundle4, ProductType.NonConsumable, new IDs{
			{IAPManager.Bundle4, "GooglePlay"},
			{IAPManager.Bundle4, "MacAppStore"}
		});

		// Set before Initialize so that transactions Unity delivers at startup reach
		// RestoreProductAction rather than OnPurchaseSuccess.
		_isRestoring = true;
		UnityPurchasing.Initialize(this, _productBuilder);
	}

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // These fields stay null until this callback runs.
        _controller = controller;
        _extensions = extensions;
        _manager.OnInitialized();
    }

    public void OnInitializeFailed(UnityEngine.Purchasing.InitializationFailureReason error)
    {

    }

    public override void PurchaseProduct(string id)
    {
        // Cleared so the result of this purchase counts as new; nothing in this class sets the
        // flag back to true, so it stays false from here on.
        _isRestoring = false;
        _controller.InitiatePurchase(id);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        bool validPurchase = true; // Presume valid for platforms with no R.V.

        // Validate throws IAPSecurityException when a receipt fails the check against the tangle
        // data and bundle identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

        // On Google Play, result will have a single product enabled in it, the
        // local purchase.
        try
        {
            // On Google Play, result has a single product enabled in it, the
            // purchased product. Our Unity IAP validation logic is in the tangle...
            var result = validator.Validate(e.purchasedProduct.receipt);

            // If we did not catch an exception, the receipt is valid. For
            // demonstration, log the contents:
            Trace.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result) {
                Trace.Log(productReceipt.productID);
                Trace.Log(productReceipt.purchaseDate);
                Trace.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Trace.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        // An invalid receipt unlocks nothing, yet it still reaches the Complete return below.
        if (validPurchase)
        {
            if(_isRestoring)
            {
                _manager.RestoreProductAction(e.purchasedProduct.definition.id);
            }
            else
            {
                _manager.OnPurchaseSuccess(e.purchasedProduct.definition.id);
            }
        }

        // Complete tells Unity IAP the transaction is finished, so it will not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        _manager.OnPurchaseFailed(i.definition.id);
    }

	public override void RestoreProducts() {
		bool restoreFailed = false;
		// A restore is only attempted where the Apple extension is available; on every other store
		// it is marked failed at once.
		if (_extensions != null && _extensions.GetExtension<IAppleExtensions>() != null) {
			_extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) => {
				if (result) {
					bool verify = false;
					foreach(var product in _controller.products.all) {
						if(product.hasReceipt == true) {
							// The OR keeps verify true once any product's action succeeds. For
							// example, results false, true, false give verify true, so
							// restoreFailed becomes false.
							verify = verify | _manager.RestoreProductAction(product.definition.id);
						}
					}
					restoreFailed = !verify;
				} else {
					restoreFailed = true;
				}
			});
		} else {
			restoreFailed = true;
		}

		if(restoreFailed == true) {
			// The notification popup is created at the origin and attached under CanvasTransition,
			// keeping its local layout.
			GameObject notification = (GameObject)UnityEngine.Object.Instantiate(AssetManager.Instance.Load("UI/Popup/PopupNotif"), new Vector3(0.0f,0.0f,0.0f), new Quaternion());
			notification.transform.SetParent(GameObject.Find("CanvasTransition").transform, false);
			notification.GetComponent<PopupConfirmHandler>().SetText("No Purchases Restored","");
		}
	}

	public override string GetProductTitle(string id) {
		// WithID finds the product by the game id registered above, and its title comes from the
		// store's localized metadata.
		return _controller.products.WithID(id).metadata.localizedTitle;
	}

	public override string GetProductDescription(string id) {
		return _controller.products.WithID(id).metadata.localizedDescription;
	}

	public override string GetProductPrice(string id) {
		return _controller.products.WithID(id).metadata.localizedPriceString;
	}
}
