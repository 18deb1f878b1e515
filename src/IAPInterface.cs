// A store backend that IAPManager hands its calls to
public abstract class IAPInterface
{
	protected IAPManager _manager;

	public void SetManager(IAPManager manager) {
		_manager = manager;
	}

	public abstract void InitializeWithProducts();
	public abstract void PurchaseProduct(string id);
	public abstract void RestoreProducts();
	public abstract string GetProductTitle(string id);
	public abstract string GetProductDescription(string id);
	public abstract string GetProductPrice(string id);
}
