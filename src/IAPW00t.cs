/*
 * IAPInterface backend built on w00tSDK: it finds or creates one persistent object named w00t,
 * attaches one W00tDelegate to it, and forwards initialization and purchases to that delegate.
 * Product text comes from w00t.FindProductBySku.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

//w00t
using w00tSDK;

public class IAPW00t: IAPInterface{
	/// <summary>
	/// Static, so the object and delegate are shared by every backend instance and kept across
	/// scene loads.
	/// </summary>
	static GameObject _w00tObject = null;
	static W00tDelegate _delegate = null;

	public static void InitObject() {
		_w00tObject = GameObject.Find("w00t");

		if(GameObject.Find("w00t") == null) {
			_w00tObject = (GameObject)GameObject.Instantiate(AssetManager.Instance.Load("UI/w00t"));
			_w00tObject.name = "w00t";
			GameObject.DontDestroyOnLoad(_w00tObject);
			Debug.Log("w00t New Object Created");
		} else {
			GameObject.DontDestroyOnLoad(_w00tObject);
			Debug.Log("w00t Old Object Found");
		}

		if(_delegate == null) {
			_delegate = _w00tObject.AddComponent<W00tDelegate>();
			Debug.Log("w00t New Delegate Created");
		} else {
			Debug.Log("w00t Old Delegate Found");
		}
	}

	public override void InitializeWithProducts() {
		Debug.Log("w00t Initialization");
		InitObject();
		// Initialization runs after a 0.016 second LeanTween delay tied to the w00t object, not in
		// the same call.
		LeanTween.delayedCall(_w00tObject, 0.016f, () => {
			_delegate.Initialize(_manager);
		});
	}

	public override void PurchaseProduct(string id) {
		_delegate.PurchaseOpen(id);
	}

	public override void RestoreProducts() {

	}

	public override string GetProductTitle(string id) {
		Debug.Log("w00t Find Title " + id);
		return w00t.FindProductBySku(id).name;
	}

	public override string GetProductDescription(string id) {
		Debug.Log("w00t Find Desc " + id);
		return w00t.FindProductBySku(id).description;
	}

	public override string GetProductPrice(string id) {
		Debug.Log("w00t Find Price " + id);
		// The price is the peso sign plus the amount in "N" format, grouped with two decimals
		// under the current culture, such as 1,234.50.
		return "₱" + w00t.FindProductBySku(id).amount.ToString("N");
	}
}
