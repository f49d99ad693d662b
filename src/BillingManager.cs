using System;
using PririTo;

/// <summary>
/// In-app purchases, handed to the app store. onFinish gets true only for a completed purchase,
/// false for a failed or cancelled one.
/// </summary>
public class BillingManager : Singleton<BillingManager>
{
    public bool IsAvailable()
    {
        return BillingStandIn.AppStore.IsReachable();
    }

    public void BuyProduct(string productId, Action<bool> onFinish)
    {
        BillingStandIn.AppStore.Purchase(productId, onFinish);
    }
}
