using UnityEngine;

/// <summary>
/// Hides itself on Start; its handler asks IAPManager's backend to restore purchases.
/// </summary>
public class IAPRestoreButton : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
    }

    public void OnRestorePurchases()
    {
        IAPManager.Instance.RestoreProducts();
    }
}
