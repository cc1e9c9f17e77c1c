/*
 * Sale popup that pushes itself onto UIViewController's presenting stack when enabled and pops
 * itself on close. Buy subscribes a callback that pops the popup once purchase success fires, then
 * starts the purchase through GUIIAPHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using EVVOTEC.InAppPurchase;

public interface IPopupView
{
    void CloseView();
}

public class OnSaleViewController : MonoBehaviour, IPopupView
{

    public void Buy(int purchaseId)
    {
        GUIInAppPurchase.Instance.PurchaseProcessSuccessEvent += () =>
        {
            closeViewOnSale();
        };
        SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;
        SingleInstance<GUIIAPHandler>.Instance.BuyItem(purchaseId);
    }

    void OnEnable()
    {
        SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(this.gameObject);
    }

    public void CloseView()
    {
        SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Pops from the stack but leaves the object active.
    /// </summary>
    public void closeViewOnSale()
    {
        SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
    }
}
