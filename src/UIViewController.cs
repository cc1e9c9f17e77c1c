/*
 * Singleton that coordinates the shared HUD and popups. It animates buttons in and out as scenes
 * change, keeps a stack of popup views, and decides when the daily reward and sale popups appear.
 * It also locks buttons during guides and transitions, flies coin sprites to a target, and lays
 * out the bottom area around a banner ad. Awake registers the instance and builds the per-scene
 * button table before subscribing to scene changes. Start then hooks GUI, guide and ad events and
 * runs an initial layout. Button handlers forward taps to the presenting scene FSM when it
 * implements the matching interface.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Easy.Dev;
using System;
public enum UIViewControllerState{
	Hidden,
	Showed
}

public enum UIRequestedType {
	Regular,
	RequestedToStore
}

public class UIViewController : SingleInstance<UIViewController> {

	/// <summary>
	/// Indexed by (int)SceneType; each row lists the ButtonAnimationController indices visible in
	/// that scene.
	/// </summary>
	private int[][] ButtonIndexArrayForScene;

	/// <summary>
	/// Indices 0–5 are used by the scene table and index 6 is the bonus-word button, so at least
	/// seven entries are required.
	/// </summary>
	[SerializeField]
	private UIViewAnimatableButton[] ButtonAnimationController;


	/// <summary>
	/// Raised after every push or pop, and by HideForegroundPopView and ShowForegroundPopView.
	/// </summary>
	public Action onPopupViewClear;
	public Action onPopupViewOnScreen;

	/// <summary>
	/// Set by ShowOnSaleView and never cleared here.
	/// </summary>
	public bool displayedOnsaleThisLaunch = false;



	/// <summary>
	/// Chooses the event from the popup stack count: an empty stack raises onPopupViewClear,
	/// anything else raises onPopupViewOnScreen.
	/// </summary>
	private void onPopupViewNumbersChange(){
		if (UIViewController.Instance.currentPresendingViewStack.Count <= 0) {
			if (onPopupViewClear != null) {
				onPopupViewClear ();
			}

		} else {
			if (onPopupViewOnScreen != null) {
				onPopupViewOnScreen ();
			}
		}
	}


	private void Awake(){
		UIViewController.Instance = this;
		SetButtonArray ();
		// ApplicationSceneManager.Instance must already exist during this Awake.
		ApplicationSceneManager.Instance.onPresentingSceneChange += PrepareForView;
	}

	private void Start () {

		SingleInstance<GUIEventHandler>.Instance.onRateViewDisplay += DisplayRateView;
		SingleInstance<GUIEventHandler>.Instance.onEnterPlayGameView += OnSalePopupCheckOnLevelStart;
		SingleInstance<GUIEventHandler>.Instance.onBannerADAboutToShow += handleBannerAdLayout;
		SingleInstance<GUIEventHandler>.Instance.onUserBuyRemoveAd += handleBannerAdLayout;
		// Lays out again once GameConfig reports Ready, in addition to the immediate layout below.
		StartCoroutine (handleBannerAdLayoutCor());

		SingleInstance<GuideViewController>.Instance.onGuideViewPresent += OnShuffleHintGuideViewPresent;
		SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += OnShuffleHintGuideViewDismiss;

        // Guide events have two handlers each. One toggles buttonCanResponse for every guide; the
        // other adjusts buttons 4 and 5 only for the ShuffleHint guide.
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
		SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += onGuideViewDismiss;

		layoutBottomViewRect ();

		SingleInstance<GUIEventHandler>.Instance.testOnAdHeightChange += test_ADHeight_change;

	}

	/// <summary>
	/// Polls once per frame until the config is ready.
	/// </summary>
	IEnumerator handleBannerAdLayoutCor(){
		while (!SingleInstance<GameConfig>.Instance.Ready) {
			yield return null; 
		}
		handleBannerAdLayout();
	}


	/// <summary>
	/// Runs after a one-second delay. A new day shows only the daily reward. Otherwise the sale
	/// popup appears only if lastchecksaleflag was set by an earlier isPopupViewAboutToShow call.
	/// </summary>
	public void TryShowPopupViewOnLaunch(){
		if (GUI.GuiDateTime.GUIDateTime.Instance.isNewDay) {
			Invoke ("ShowDailyReward",1);
		} else {
			Invoke ("OnSalePopupCheckOnLaunch",1);
		}
		
	}
		

	/// <summary>
	/// Returns true at once on a new day. Otherwise it clears lastchecksaleflag and tries each
	/// PopupInLaunch entry in turn. The first entry whose day, hour and random roll all pass sets
	/// the flag and returns true.
	/// </summary>
	public bool isPopupViewAboutToShow(){
		if (GUI.GuiDateTime.GUIDateTime.Instance.isNewDay) {
			return true;
		}

		// Cleared before the guards so a true result from an earlier call is not carried over.
		lastchecksaleflag = false;

		if (AdController.Instance.DontShowADEveryAgain) {
			return false;
		}

		// Players below level order 10 never get the launch sale.
		if (GameData.Instance.LastPlayingLevelOrder < 10) {
			return false;
		}

		DateTime now = DateTime.Now;

		for (int i = 0; i < GameConfig.Instance.PopupInLaunch.Length; i++) {

			SpecialOfferInLaunchConfig config = GameConfig.Instance.PopupInLaunch [i];
			bool isTodayInPopupDays = false;
			bool isNowInPopupTime = false;
			bool checkProbSucceed = false;

			for (int j = 0; j < config.days.Length; j++) {
				if (dayOfWeekIndex(now.DayOfWeek) == config.days [j]) {
					isTodayInPopupDays = true;
					break;
				}
			}

			if (!isTodayInPopupDays)
				continue;

			// The start hour is inclusive and the end hour is exclusive, so [18, 22] covers 18:00
			// through 21:59.
			if (now.Hour >= config.timespan[0] && now.Hour < config.timespan[1]) {
				isNowInPopupTime = true;
			}

			if (!isNowInPopupTime)
				continue;

			// The integer Range returns 0–999. With prob 0.3 the threshold is 300, so the values 0
			// through 300 pass, which is 301 of 1000.
			int randomValue = UnityEngine.Random.Range (0, 1000);
			if ((float)randomValue <= (1000f * config.prob)) {
				checkProbSucceed = true;
			}
				

			if (!checkProbSucceed)
				continue;

			lastchecksaleflag = true;
			return true;
		}
			
		return false;

	}

	/// <summary>
	/// DayOfWeek numbers Sunday as 0. Here Monday–Saturday stay 1–6 and Sunday becomes 7, matching
	/// config.days.
	/// </summary>
	private int dayOfWeekIndex(DayOfWeek dow){
		
		if(dow == DayOfWeek.Sunday)
		{
			return 7;
		}

		return (int)dow;
	}

	/// <summary>
	/// Set only by isPopupViewAboutToShow and consumed once by OnSalePopupCheckOnLaunch.
	/// </summary>
	public bool lastchecksaleflag = false;

	private void ShowDailyReward(){
		if (dailyRewardPanel != null) {
			dailyRewardPanel.SetActive (true);
		}
	}

	private void OnSalePopupCheckOnLaunch(){
		if (lastchecksaleflag) {

			lastchecksaleflag = false;

			ShowOnSaleView ();
		}
	}

	/// <summary>
	/// Persisted in PlayerPrefs across launches. It counts consecutive level starts made while
	/// coins are below the threshold.
	/// </summary>
	int lastXLevels {

		get { return PlayerPrefs.GetInt ("lastxLevelLessThanParticularValue", 0); }
		set { PlayerPrefs.SetInt ("lastxLevelLessThanParticularValue" , value); }

	}

	/// <summary>
	/// Runs on entering gameplay. It skips levels with order ≤ 0 or listed in ReviewLevels, and
	/// having enough coins resets the counter. Otherwise it increments the counter and shows the
	/// sale when the counter equals a LastXLevels entry. The early break assumes that list is
	/// ascending. For example, with {3, 6} the sale shows at 3 and 6; at 4 the loop stops at 6, and
	/// past 6 nothing shows until a reset.
	/// </summary>
	private void OnSalePopupCheckOnLevelStart(){

		if (GameInfoHolder.Instance.completedLevel.order <=0 || GameConfig.Instance.ReviewLevels.Contains(GameInfoHolder.Instance.completedLevel.order)) {
			return;
		} else {

			if (GameData.Instance.CoinBalance >= GameConfig.Instance.PopupInGame.CoinsLessThan) {
				lastXLevels = 0;
				return;
			}

			lastXLevels += 1;


			for (int i = 0; i < GameConfig.Instance.PopupInGame.LastXLevels.Length; i++) {

				if (lastXLevels < GameConfig.Instance.PopupInGame.LastXLevels[i]) {
					break;
				} else if (lastXLevels == GameConfig.Instance.PopupInGame.LastXLevels[i]) {

					Invoke ("ShowOnSaleView" , 0.2f);
					break;
				}
			}
		}




	}

	/// <summary>
	/// Checks the ad opt-out again, because the in-level path reaches here without
	/// isPopupViewAboutToShow.
	/// </summary>
	private void ShowOnSaleView(){

		if (AdController.Instance.DontShowADEveryAgain) {
			return;
		}

		displayedOnsaleThisLaunch = true;
		if (onSaleViewObject != null) {
			onSaleViewObject.SetActive (true);
        }
	}


	/// <summary>
	/// Seven rows, one per SceneType value 0–6; rows 3 and 4 share a layout. Row 6 is empty, so
	/// entering it evacuates every listed button.
	/// </summary>
	private void SetButtonArray(){
		this.ButtonIndexArrayForScene = new int[7][];
		// menu
		this.ButtonIndexArrayForScene [0] = new int[]{ 0, 1, 3 };
		// gamePlay
		this.ButtonIndexArrayForScene [1] = new int[]{ 1, 2, 3, 4, 5 };
		// GameComplete
		this.ButtonIndexArrayForScene [2] = new int[]{ 3 };
		this.ButtonIndexArrayForScene [3] = new int[]{ 1, 2, 3 };
		this.ButtonIndexArrayForScene [4] = new int[]{ 1, 2, 3 };
		// regularStore
		this.ButtonIndexArrayForScene [5] = new int[]{ 0,1, 2, 3 };
        // market
        this.ButtonIndexArrayForScene[6] = new int[]{ };
    }

	/// <summary>
	/// Animates only the difference between the two scenes' button sets. Buttons only in the source
	/// evacuate, buttons only in the destination enter, and shared buttons are left alone so they
	/// do not replay. For example, going from menu {0,1,3} to gamePlay {1,2,3,4,5}, 0 leaves, 2, 4
	/// and 5 enter, and 1 and 3 stay.
	/// </summary>
	public void PrepareForView(SceneType sourceViewType, SceneType destinationViewType){
		
		int[] sourceIndexArray = ButtonIndexArrayForScene [(int)sourceViewType];
		int[] destinationIndexArray = ButtonIndexArrayForScene [(int)destinationViewType];

		List<int> sourceIndexList = new List<int> ();
		foreach(int i in sourceIndexArray){
			sourceIndexList.Add (i);
		}

		List<int> destinationIndexList = new List<int> ();
		foreach(int i in destinationIndexArray){
			destinationIndexList.Add (i);
		}

		// disappear
		for (int i = 0; i < sourceIndexList.Count; i++) {
			if (destinationIndexList.Contains (sourceIndexList [i]))
				continue;
			ButtonAnimationController [sourceIndexList [i]].Evacuate ();
		}

		for (int j = 0; j < destinationIndexList.Count; j++) {
			if (sourceIndexList.Contains (destinationIndexList [j]))
				continue;
			ButtonAnimationController [destinationIndexList [j]].Enter ();
		}

        //  bonuswordBtn
        if (ButtonAnimationController[6].didEnter)
        {
            // The bonus-word button (index 6) is in no row. It survives moves between GamePlay and
            // GameComplete but is hidden when either scene goes anywhere else.
            if (sourceViewType == SceneType.GamePlay && destinationViewType != SceneType.GameComplete)
            {
                HideBonusWordBtn();
            }
            else if (sourceViewType == SceneType.GameComplete && destinationViewType != SceneType.GamePlay)
            {
                HideBonusWordBtn();
            }
        }

        // Shown on entering gameplay only when the current level is the unlock level.
        if (destinationViewType == SceneType.GamePlay && (!this.ButtonAnimationController[6].didEnter) && GameInfoHolder.Instance.currentLevel.order == GameData.Instance.UnlockLevel)
        {
            ButtonAnimationController[6].Enter();
        }
	}

	public void PointerDown(){	
	}

	public void PointerUp(){
	}

	public void PointerClick(){
	}

	public void HideForegroundPopView(){

		if (currentPresendingViewObjectStack.Count > 0) {
			// Moving the top view to the Invisible layer and turning off its raycaster hides it and
			// blocks its input while a newer view covers it. onPopupViewClear fires here even though
			// the stack is not empty.
			currentPresendingViewObjectStack.Peek ().layer = LayerManager.Invisible;
			if (currentPresendingViewObjectStack.Peek ().GetComponent<UnityEngine.UI.GraphicRaycaster> () != null) {
				currentPresendingViewObjectStack.Peek ().GetComponent<UnityEngine.UI.GraphicRaycaster> ().enabled = false;
			}

			if (onPopupViewClear != null) {
				onPopupViewClear ();
            }

		}


	}

	/// <summary>
	/// Undoes HideForegroundPopView for whatever view is now on top; with an empty stack it does
	/// nothing.
	/// </summary>
	public void ShowForegroundPopView(){
		if (currentPresendingViewObjectStack.Count > 0) {
			currentPresendingViewObjectStack.Peek ().layer = LayerMask.NameToLayer ("UI");
			if (currentPresendingViewObjectStack.Peek ().GetComponent<UnityEngine.UI.GraphicRaycaster> () != null) {
				currentPresendingViewObjectStack.Peek ().GetComponent<UnityEngine.UI.GraphicRaycaster> ().enabled = true;
			}

			if (onPopupViewOnScreen != null) {
				onPopupViewOnScreen ();
			}
		}

	}

	/// <summary>
	/// Hides the current top before pushing. If go has no IPopupView, neither stack changes, though
	/// the previous top is already hidden and the event still fires.
	/// </summary>
	public void PushViewToPresendingStack(GameObject go){
		
		if (currentPresendingViewObjectStack.Count > 0) {
			HideForegroundPopView ();
		}

		IPopupView iview = go.GetComponent<IPopupView> ();
		if (iview != null) {
			// Both stacks are always pushed and popped together, so their tops refer to the same
			// view.
			currentPresendingViewStack.Push (iview);
			currentPresendingViewObjectStack.Push (go);
		}

		onPopupViewNumbersChange ();

	}

	/// <summary>
	/// Closes and removes the top view, reveals the one beneath it, then raises the count event; on
	/// an empty stack only the last two steps run.
	/// </summary>
	public void PopViewFromPresendingStack(){

		if (currentPresendingViewStack.Count > 0) {
			currentPresendingViewStack.Pop ().CloseView ();
			currentPresendingViewObjectStack.Pop ();
		} 
		ShowForegroundPopView ();

		onPopupViewNumbersChange ();

	}
 
	/// <summary>
	/// Returns whether a view was popped, which lets a caller tell whether anything was closed.
	/// </summary>
	public bool TryHidePresendingView(){

		if (UIViewController.Instance.currentPresendingViewStack.Count > 0) {

			PopViewFromPresendingStack ();
			return true;
		}
		return false;
    }

	/// <summary>
	/// Pops only if go's view is the current top; otherwise it just re-shows the top and raises the
	/// event. An empty stack does nothing.
	/// </summary>
	public void PopPresendingViewMatchGameObject(GameObject go){

		if (currentPresendingViewStack.Count > 0) {

			IPopupView iview = go.GetComponent<IPopupView> ();
			if (iview != null && currentPresendingViewStack.Peek() == iview) {
				currentPresendingViewStack.Pop ().CloseView ();
				currentPresendingViewObjectStack.Pop ();
            } 
			ShowForegroundPopView ();

			onPopupViewNumbersChange ();
		}


	}

	public Stack<IPopupView> currentPresendingViewStack = new Stack<IPopupView>();

	public Stack<GameObject> currentPresendingViewObjectStack = new Stack<GameObject> ();

	/// <summary>
	/// Gates the tap handlers. DisableButtonFor and any guide presenting clear it; EnableButton and
	/// guide dismissal set it again.
	/// </summary>
	bool buttonCanResponse = true;

	/// <summary>
	/// Casts without a type check, so the presenting scene FSM must implement IBack.
	/// </summary>
	public void GoBack(){

		if( !this.buttonCanResponse)
			return;

		((IBack)ApplicationSceneManager.Instance.PresentingSceneFSM).OnBackBtnTap ();	
	}

	[SerializeField]
	GameObject dailyRewardPanel;

	[SerializeField]
	GameObject onSaleViewObject;

	[SerializeField]
	GameObject simpleDictionary;

	[SerializeField]
	GameObject settingPage;

	[SerializeField]
	GameObject IAPPage;

	[SerializeField]
	GameObject MainDictionaryPage;

    [SerializeField]
    GameObject BonusWordDictionaryPage;

    [SerializeField]
	GameObject rateView;

	/// <summary>
	/// Pages left unassigned in the inspector are skipped by the null checks in each opener.
	/// </summary>
	public void OpenSettingPage(){ 
		
		if( !this.buttonCanResponse)
			return;

		if (settingPage != null) {
			settingPage.SetActive (true);
		}
	}

	public void OpenIAP(){

		if( !this.buttonCanResponse)
			return;
		
		if (IAPPage != null) {
			// OpenIAP sets this static flag true and ShowIAPViewOnCoinNotEnough sets it false, so
			// it records which path opened the page.
			IAPViewController.showNormalView = true;
			IAPPage.SetActive (true);
		}
	}

	public void InviteFriends(){

		if( !this.buttonCanResponse)
			return;

		// The tap is ignored when the presenting FSM lacks the interface; the handlers below
		// follow the same pattern.
		if (ApplicationSceneManager.Instance.PresentingSceneFSM is IInvite) {
			((IInvite)ApplicationSceneManager.Instance.PresentingSceneFSM).OnInviteBtnTap ();
		}
	}

	public void ShuffleWord()
    {
		if( !this.buttonCanResponse)
			return;

        // The sound plays even if the FSM does not handle shuffle.
        SingleInstance<SoundManager>.Instance.PlayAudioEffect("refresh", false);

        if (ApplicationSceneManager.Instance.PresentingSceneFSM is IShuffle) {
			((IShuffle)ApplicationSceneManager.Instance.PresentingSceneFSM).OnShuffleBtnTap ();
		}
	}

	public void TakeTheHint(){

		if( !this.buttonCanResponse)
			return;
		if (ApplicationSceneManager.Instance.PresentingSceneFSM is IHint) {
			((IHint)ApplicationSceneManager.Instance.PresentingSceneFSM).OnHintBtnTap ();
		}
	}

	public void PlayRewardVideo(){
		
		if( !this.buttonCanResponse)
			return;

		if (ApplicationSceneManager.Instance.PresentingSceneFSM is IVideo) {
			((IVideo)ApplicationSceneManager.Instance.PresentingSceneFSM).OnVideoBtnTap ();
		}
	}

	public void CheckBonusWord(){

		if( !this.buttonCanResponse)
			return;

		if (ApplicationSceneManager.Instance.PresentingSceneFSM is IBonusWords) {
			((IBonusWords)ApplicationSceneManager.Instance.PresentingSceneFSM).OnBonusWordBtnTap ();
		}
	}

	public void OpenDictionary(){
	}

	/// <summary>
	/// Unlike the tap handlers above, this opener and those below do not check buttonCanResponse.
	/// </summary>
	public void OpenSimpleDictionary(){
		if (simpleDictionary != null) {
			simpleDictionary.SetActive (true);
		}
	}
		
	public void disableButtonOnGameComplete(){
		DisableButtonFor (1.25f);
	}

	/// <summary>
	/// Overlapping calls each schedule EnableButton, and the first one to fire re-enables input.
	/// DisableButtonFor(2) followed by DisableButtonFor(0.5) unlocks after 0.5 s.
	/// </summary>
	public void DisableButtonFor(float delay){
		this.buttonCanResponse = false;
		Invoke ("EnableButton", delay);
	}

	private void EnableButton(){
		this.buttonCanResponse = true;
	}



	public void ShowIAPViewOnCoinNotEnough(){
		if (IAPPage != null) {
			IAPViewController.showNormalView = false;
			IAPPage.SetActive (true);
		}
	}

	public void OpenMainDictionary(){
		if (MainDictionaryPage != null) {
			MainDictionaryPage.SetActive (true);
		}
	}

	/// <summary>
	/// Acts as a toggle: when the page is active it pops the stack's top view, which is expected to
	/// be this page.
	/// </summary>
	public void OpenBonusWordDictionary(){ 
		if (this.BonusWordDictionaryPage == null)
			return;

	    if (this.BonusWordDictionaryPage.activeSelf)
	        this.PopViewFromPresendingStack();
	    else
	        this.BonusWordDictionaryPage.SetActive(true);
    }

    /// <summary>
    /// Show skips the animation if the button already entered; Hide always evacuates.
    /// </summary>
    public void ShowBonusWordBtn()
    {
        if (ButtonAnimationController[6].didEnter)
            return;
        ButtonAnimationController[6].Enter();
    }

    public void HideBonusWordBtn()
    {
        ButtonAnimationController[6].Evacuate();
    }


	public void DisplayRateView()
	{
		if (rateView != null) {
			rateView.SetActive (true);
		}
	}


	public Action beforeScreenShot;
	public Action afterScreenShot;
	public Action afterScreenShotFileCreate;

	/// <summary>
	/// Appends each supplied callback to its field. The before- and after-screenshot fields only
	/// accumulate here. The file-created callbacks run immediately and are then cleared, so each
	/// one runs once.
	/// </summary>
	public void HandleSendEmail(Action beforeScreenShot = null,Action afterScreen = null, Action afterFileCreate = null){



		if (beforeScreenShot != null) {
			// this. is needed because the parameter has the same name as the field.
			this.beforeScreenShot += beforeScreenShot;
		}

		if (afterScreen != null) {
			afterScreenShot += afterScreen;
		}

		if (afterFileCreate != null) {
			afterScreenShotFileCreate += afterFileCreate;
		}

		if (afterScreenShotFileCreate != null) {
			afterScreenShotFileCreate ();
			afterScreenShotFileCreate = null;
		}


	}

	[SerializeField]
	RectTransform coinGeneratePlace;

	/// <summary>
	/// Total flight and fade time per coin, in seconds.
	/// </summary>
	float CoinAnimationDuration = .5f;
	[SerializeField]
	GameObject coinPrefab;

	[SerializeField]
	Transform coinTarget;

	/// <summary>
	/// Spawns five coins near coinGeneratePlace and flies each one along a curved path to
	/// coinTarget while it fades in and then out. The start of each coin is staggered by 0.02 s.
	/// </summary>
	public void PlayCoinAnimation(){

		float halfwidth = (coinGeneratePlace.rect.width * .5f);
		float downBound = -halfwidth;

		for (int i = 0, max = 5; i < max; i++) {

			GameObject coinGo = UnityEngine.Object.Instantiate (coinPrefab);
			coinGo.transform.SetParent (this.transform, false);
			coinGo.transform.localPosition = Vector3.zero;
			coinGo.transform.localScale = Vector3.one * UnityEngine.Random.Range (0.7692308f, 0.7769231f);
			RectTransform coinRt = (RectTransform)coinGo.transform;

			UnityEngine.UI.Image img = coinGo.GetComponent<UnityEngine.UI.Image> ();

			// Both offsets use the width range, so a 200-wide place scatters coins within ±100 on
			// x and on y.
			coinRt.anchoredPosition = new Vector2 (coinGeneratePlace.anchoredPosition.x + UnityEngine.Random.Range (downBound, halfwidth), coinGeneratePlace.anchoredPosition.y + UnityEngine.Random.Range (downBound, halfwidth));

			coinGo.SetActive (true);


			Vector3 coinPosition = coinGo.transform.position;
			Vector3 targetPosition = coinTarget.position;

			Vector3 middlePoint = Vector3.zero;

			// Bends the path off the straight line. With coin (0,10) and target (10,0), p1 is
			// (0,0) and p2 is (5,5), so the middle point is (3,3), which bows the curve toward the
			// lower left.
			Vector3 p1 = new Vector3 (Mathf.Min (coinPosition.x, targetPosition.x), Mathf.Min (coinPosition.y, targetPosition.y), coinPosition.z);
			Vector3 p2 = Vector3.Lerp (coinPosition, targetPosition, .5f);

			middlePoint = Vector3.Lerp (p1, p2, .6f);


			Vector3[] wayPoints = GUIBezierPathTool.bezierPathForPoints (new Vector3[]{ coinPosition, middlePoint, targetPosition }, 5);
			Sequence seq = DOTween.Sequence ();
			int j;
			for (j = 0; j < wayPoints.Length; ++j) {
				// Each waypoint gets an equal share, so the whole path takes
				// CoinAnimationDuration.
				seq.Append (coinGo.transform.DOMove (wayPoints [j], CoinAnimationDuration / wayPoints.Length));
			}
			seq.AppendCallback (() => {
				SingleInstance<CoinSoundControl>.Instance.PlayCoinDoneSound ();
				GameObject.Destroy (coinGo, 0.1f);
			});
			// Coins 0–4 start at 0, 0.02, 0.04, 0.06 and 0.08 s, and each coin's sound uses the
			// same delay.
			seq.SetDelay (i * 0.02f);

			SingleInstance<CoinSoundControl>.Instance.PlayCoinSound (i * 0.02f);

			Sequence seq2 = DOTween.Sequence ();
			// Fades to opaque over 80% of the flight and to transparent over the last 20%, so the
			// fade ends when the flight does.
			seq2.Append (img.DOFade (1f, CoinAnimationDuration * .8f));
			seq2.Append (img.DOFade (0f, CoinAnimationDuration * .2f));
			seq2.SetDelay (i * 0.02f);
		}

	}

	public void SendEmail(){

	}
		


	[Header("Banner ad effected view")]
	[SerializeField]
	RectTransform BottomViewRect;

	/// <summary>
	/// Runs when the config becomes ready, when a banner is about to show, and after the remove-ad
	/// purchase. It resizes first, then lifts the area by the banner height minus 32.5, or resets
	/// it to zero when no banner shows.
	/// </summary>
	void handleBannerAdLayout(){
		layoutBottomViewRect ();
		if (SingleInstance<AdController>.Instance.ShouldShowBannerAD) {
			
			BottomViewRect.anchoredPosition = new Vector2 (0, SingleInstance<AdManager> .Instance.UIBannerAdHeight - 32.5f);

		} else {
			BottomViewRect.anchoredPosition = Vector2.zero;
		}

	}

	/// <summary>
	/// Reads the current height before any change. Because currentRatio is capped at 1, the else
	/// branches run only at exactly 1, where they keep the height. Below 1 the height is derived
	/// from the scaled design height; for example, at 0.75 with no banner, (1440 − 140) × 0.5494506
	/// ≈ 714.3.
	/// </summary>
	void layoutBottomViewRect(){

		float originalHeight = BottomViewRect.GetHeight ();

		if (SingleInstance<AdController>.Instance.ShouldShowBannerAD) {

			if (ScaleControl.currentRatio < 1) {
				float width = (ScaleControl.currentRatio* 1920f - 140f - SingleInstance<AdManager> .Instance.UIBannerAdHeight) * 0.5494506f;
				BottomViewRect.SetHeight (width);
				
			} else {
				
				BottomViewRect.SetHeight (originalHeight);

			}
		} else {

			if (ScaleControl.currentRatio < 1) {
				float width = (ScaleControl.currentRatio * 1920f - 140f) * 0.5494506f;
				BottomViewRect.SetHeight (width);

			} else {
				BottomViewRect.SetHeight (originalHeight * ScaleControl.currentRatio);
			}

		}

	}

	public void test_ADHeight_change(){
		handleBannerAdLayout();
	}
		
	/// <summary>
	/// Locks the tap handlers for any guide, whatever its type.
	/// </summary>
	private void onGuideViewPresent(string type){
		this.buttonCanResponse = false;
	}

	private void onGuideViewDismiss(string type){
		if (type.Equals ("FirstEnterGame1")) {

		}

		this.buttonCanResponse = true;
	}

	/// <summary>
	/// For the ShuffleHint guide, gives buttons 4 and 5 their own Canvas with sorting order 12 so
	/// they render independently of their parent canvas. The dismiss handler destroys those
	/// canvases.
	/// </summary>
	void OnShuffleHintGuideViewPresent(string type){

		if (type == null)
			return;

		if (!type.Equals ("ShuffleHint"))
			return;

		Canvas canvasIndicator4 = ButtonAnimationController [4].gameObject.AddComponent<Canvas> ();
		canvasIndicator4.overrideSorting = true;
		canvasIndicator4.sortingOrder = 12;

		Canvas canvasIndicator5 = ButtonAnimationController [5].gameObject.AddComponent<Canvas> ();
		canvasIndicator5.overrideSorting = true;
		canvasIndicator5.sortingOrder = 12;

	}

	void OnShuffleHintGuideViewDismiss(string type){

		if (type == null)
			return;

		if (!type.Equals ("ShuffleHint"))
			return;

		Canvas canvasIndicator4 = ButtonAnimationController [4].gameObject.GetComponent<Canvas> ();
		Destroy (canvasIndicator4);

		Canvas canvasIndicator5 = ButtonAnimationController [5].gameObject.GetComponent<Canvas> ();
		Destroy (canvasIndicator5);

	}
}
