/*
 * Shows the coin purchase popup. OnEnable resets the per-opening flags, restarts the appear
 * animation, sizes the panel and pushes it onto UIViewController's presenting stack. Buy listens
 * for purchase success, marks the pause as caused by an ad and starts the purchase. Success or the
 * close button runs CloseView, which plays the disappear animation, pops the stack and deactivates
 * the popup 0.5 seconds later. At that point, a reward video panel is offered if nothing was
 * bought and a video is ready.
 */
using UnityEngine;
using EVVOTEC.InAppPurchase;

public class IAPViewController : SingleInstance<IAPViewController>, IPopupView
{
	[SerializeField]
	private GameObject AppearController;
	[SerializeField]
	private GameObject DisappearController;
	[SerializeField]
	private GameObject needMoreCoinMsg;
	[SerializeField]
	private GameObject onSale;
	[SerializeField]
	private RectTransform View;
	private bool didBuyStaff;

	private bool didClickClose;

	/// <summary>
	/// Read in SetupView during OnEnable, so it must be set before the popup is activated. False
	/// adds the not-enough-coins message and 98 units of height.
	/// </summary>
	public static bool showNormalView = true;

	void Awake()
	{
		SingleInstance<IAPViewController>.Instance = this;
	}

	void OnEnable()
	{
		didClickClose = false;
		didBuyStaff = false;

		AppearController.SetActive(false);
		DisappearController.SetActive(false);

		AppearController.SetActive(true);

		SetupView();
		SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(gameObject);
	}

	void OnDisable()
	{
		AppearController.SetActive(false);
		DisappearController.SetActive(false);
	}

	private void SetupView()
	{
		var baseWidth = 950.7f;
		var baseHeight = 1162.5f;

		float extHeight = 0;
		// Worked example: with both the message and the on-sale banner shown, the height is 1162.5
		// + 98 + 178 = 1438.5, while the width stays 950.7.
		if (!showNormalView)
		{
			extHeight += 98;

			needMoreCoinMsg.SetActive(true);
		}
		else
		{
			needMoreCoinMsg.SetActive(false);
		}


		if (SingleInstance<UIViewController>.Instance.displayedOnsaleThisLaunch)
		{
			extHeight += 178;
			onSale.SetActive(true);
		}
		else
		{
			onSale.SetActive(false);
		}

		View.sizeDelta = new Vector2(baseWidth,baseHeight + extHeight);
	}


	public void Buy(int purchaseId)
	{
		GUIInAppPurchase.Instance.PurchaseProcessSuccessEvent += OnPurchaseSuccess;
		SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;
		SingleInstance<GUIIAPHandler>.Instance.BuyItem(purchaseId);

	}

	private void OnPurchaseSuccess()
	{
		didBuyStaff = true;
		CloseView();
	}

	public void CloseView()
	{
		// Lets CloseView run once per opening, so a purchase success arriving after the close tap,
		// or a second tap, does not pop the stack twice.
		if (didClickClose)
			return;

		didClickClose = true;
		AppearController.SetActive(false);
		DisappearController.SetActive(false);
		DisappearController.SetActive(true);
		SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
		Invoke("DeactiveGameobject", 0.5f);
	}

	// -= use for coins not enough to call rewardvideo panel

	private void DeactiveGameobject()
	{
		if (!didBuyStaff && SingleInstance<AdController>.Instance.rewardVideoReady)
		{
			SingleInstance<GuideViewController>.Instance.ShowRewardVideoPanel();
		}

		gameObject.SetActive(false);
	}
}
