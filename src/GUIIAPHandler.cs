/*
 * Maps a product index to its coin reward and ad-removal flag, and starts the purchase. BuyItem
 * checks the index against GUIInAppPurchase's product ids, remembers it in purchasedIndex and
 * subscribes OnPurchasedSuccess to the success event. With testIAP the event fires at once;
 * otherwise the store purchase starts. OnPurchasedSuccess then pays out using the remembered
 * index.
 */
using UnityEngine;
using EVVOTEC.InAppPurchase;

public class GUIIAPHandler : SingleInstance<GUIIAPHandler>
{

    [SerializeField]
    int purchasedIndex;

    /// <summary>
    /// Indexed in step with GUIInAppPurchase.iapids, so both need the same order and length; index
    /// 2, for example, grants 750 coins.
    /// </summary>
    [SerializeField]
    public static int[] iapCoinsNumber = new int[7] { 0, 250, 750, 1500, 3250, 7500, 500 };
    [SerializeField]
    public static bool[] iapRemoveAdFlag = new bool[7] { true, false, false, true, true, true, true };


    public bool testIAP;

    void Awake()
    {
        SingleInstance<GUIIAPHandler>.Instance = this;
    }

    public void BuyItem(int idx)
    {
        if (idx < 0 || idx >= GUIInAppPurchase.Instance.iapids.Length)
        {
            return;
        }
        purchasedIndex = idx;

        // Removing before adding keeps this handler from stacking on repeated taps;
        // GUIInAppPurchase clears the event after firing it, so each BuyItem must subscribe again.
        GUIInAppPurchase.Instance.PurchaseProcessSuccessEvent -= OnPurchasedSuccess;
        GUIInAppPurchase.Instance.PurchaseProcessSuccessEvent += OnPurchasedSuccess;
        if (testIAP)
        {
            GUIInAppPurchase.Instance.DoPurchaseProcessSuccessEvent();
        }
        else
        {
            SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;
            GUIInAppPurchase.Instance.BuyProductID(GUIInAppPurchase.Instance.iapids[idx]);
        }
    }

    void OnPurchasedSuccess()
    {
        SingleInstance<GameData>.Instance.GetCoin(iapCoinsNumber[purchasedIndex]);
        // The coin animation plays only for packages that grant coins; index 0 grants none.
        if (iapCoinsNumber[purchasedIndex] > 0)
        {
            SingleInstance<UIViewController>.Instance.PlayCoinAnimation();
        }
        SingleInstance<GameData>.Instance.IAPCount += 1;


        if ((!SingleInstance<AdController>.Instance.DontShowADEveryAgain) && iapRemoveAdFlag[purchasedIndex])
        {
            SingleInstance<AdController>.Instance.DontShowADEveryAgain = true;
        }
    }
}
