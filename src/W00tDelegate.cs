using UnityEngine;
using w00tSDK;

// Starts the w00t SDK and reports its answers to IAPManager
public class W00tDelegate : MonoBehaviour
{
	private IAPManager _manager;

	public void Initialize(IAPManager manager)
	{
		_manager = manager;
		w00t.Initialize(_manager.OnInitialized);
	}

	public void PurchaseOpen(string sku)
	{
		w00t.PurchaseOpen(sku, _manager.OnPurchaseSuccess, _manager.OnPurchaseFailed);
	}
}
