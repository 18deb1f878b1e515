/*
 * Lazily created singleton that fronts the store: Initialize picks one IAPInterface backend from
 * UseW00t and hands it this manager, and the backend reports back through OnInitialized,
 * OnPurchaseSuccess and OnPurchaseFailed. OnPurchaseClicked keeps just one success and one fail
 * callback, so a purchase started before the previous one reports replaces the earlier callbacks.
 * Restore state lives in encrypted storage under RESTORED_ plus the product ID.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

//Additional
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;

public class IAPManager
{
	public const string CoinPack1 = "package_3000_coins";
	public const string CoinPack2 = "package_12000_coins";
	public const string CoinPack3 = "package_50000_coins";
	public const string StoryPack = "package_story_full";
	public const string Bundle1 = "package_story_full_plus_50000_coins";
	public const string Bundle2 = "package_unlock_story_plus_base_aliens_plus_50000_coins";
	public const string Bundle3 = "package_story_full_plus_upgraded_base_aliens_plus_50000_coins";
	public const string Bundle4 = "package_story_full_plus_upgraded_base_aliens_season_pass_plus_50000_coins";

	private static IAPManager _instance;
    private bool _initialized;

    private Action _successCallback;
    private Action _failCallback;

	private IAPInterface _interface;
	/// <summary>
	/// Read only in Initialize, so it must be set before that call to choose the backend.
	/// </summary>
	public bool UseW00t;

	public static IAPManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new IAPManager();
			}

			return _instance;
		}
	}

	public IAPManager() {
		Trace.Log("NEW " + "IAP" + " MANAGER");
	}

    public void Initialize()
    {
        // A later Initialize swaps in a new backend and leaves the manager not ready until that
        // backend calls OnInitialized.
        _initialized = false;
		_interface = UseW00t ? new IAPW00t() : new IAPUnity();
		_interface.SetManager(_instance);
		_interface.InitializeWithProducts();
    }

    public void OnInitialized()
    {
        _initialized = true;
    }

    public bool HasInitialized()
    {
        return _initialized;
    }

    public void OnPurchaseClicked(string productId, Action success, Action fail)
    {
        _successCallback = success;
        _failCallback = fail;

		_interface.PurchaseProduct(productId);
    }

    /// <summary>
    /// Each callback is cleared after it runs, so it fires at most once; productId is not compared
    /// with the requested product.
    /// </summary>
    public void OnPurchaseSuccess(string productId)
    {
        if(_successCallback != null)
        {
            _successCallback.Invoke();
        }

        _successCallback = null;
    }

    public void OnPurchaseFailed(string productId)
    {
        if(_failCallback != null)
        {
            _failCallback.Invoke();
        }

        _failCallback = null;
    }

	public void RestoreProducts() {
		_interface.RestoreProducts();
	}

	public string GetProductTitle(string id) {
		return _interface.GetProductTitle(id);
	}

	public string GetProductDescription(string id) {
		return _interface.GetProductDescription(id);
	}

	public string GetProductPrice(string id) {
		return _interface.GetProductPrice(id);
	}

	public bool GetProductRestored(string id) {
		// A missing entry reads as 0, so a product counts as restored only after
		// SetProductRestored(id, true) has stored 1.
		return DataMaskManager.GetDecryptedInt("RESTORED_" + id, 0) == 1;
	}

	public void SetProductRestored(string id, bool isRestored) {
		DataMaskManager.SetEncryptedInt("RESTORED_" + id, isRestored == true ? 1 : 0);
	}

	/// <summary>
	/// Returns true only when content was granted. The restored flag is written before the switch,
	/// so any ID other than the five handled cases is still marked restored and returns false.
	/// Bundle1, for example, grants the story plus 50000 coins.
	/// </summary>
	public bool RestoreProductAction(string id) {
		Debug.Log("[IAP] Trying to Restore " + id);
		if(GetProductRestored(id) == true) {
			Debug.Log("[IAP] Already Restored " + id);
			return false;
		} else {
			Debug.Log("[IAP] Restoring " + id);
			SetProductRestored(id, true);
			bool verify = false;
			switch(id) {
				case StoryPack:
					IAPActions.BuyStory();
					verify = true;
					break;
				case Bundle1:
					IAPActions.BuyStory();
					IAPActions.BuyCoins(50000);
					verify = true;
					break;
				case Bundle2:
					IAPActions.BuyBundle2();
					verify = true;
					break;
				case Bundle3:
					IAPActions.BuyBundle3();
					verify = true;
					break;
				case Bundle4:
					IAPActions.BuyBundle4();
					verify = true;
					break;
			}

			if(verify == true) {
				// The notification goes under CanvasTransition and shows the backend's title for
				// the product.
				GameObject notification = (GameObject)UnityEngine.Object.Instantiate(AssetManager.Instance.Load("UI/Popup/PopupNotif"), new Vector3(0.0f,0.0f,-40.0f), new Quaternion());
				notification.transform.SetParent(GameObject.Find("CanvasTransition").transform, false);
				notification.GetComponent<PopupConfirmHandler>().SetText("Purchase Restored",GetProductTitle(id));
				return true;
			} else {
				return false;
			}
		}
	}
}
