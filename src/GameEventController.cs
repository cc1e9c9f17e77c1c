/*
 * Acts as a central event hub: each public delegate field is a hook that other components
 * subscribe to, and each matching method raises it after a null check, because invoking a delegate
 * with no subscribers throws NullReferenceException. Start wires handlers from other singletons
 * onto these hooks, so those singletons must have set Instance in their own Awake before this
 * Start runs. Gesture input drives the anchor-point events, the word handlers drive the reveal and
 * completion events, and level flow drives the before-next-level and level-completed events.
 */
using UnityEngine;

public class GameEventController : SingleInstance<GameEventController> {
	
	public System.Action onWordCollectCompleted;
	public System.Action<int> onPickupStarWord;
	public System.Action onWordReveal;
	public System.Action onBonusWordReveal;
	public System.Action onLevelCompleted;
	public System.Action onBeforeGotoNextLevel;
	public System.Action afterAddWordAnimation;
	public System.Action<WordGestureReceiver> onAddWord;
	public System.Action onFingerLeftScreen;
	public System.Action onCleanAllSelectWord;
	
	public System.Action<int> onRemoveSelectWordAtIndex;
	public System.Action<Vector3 ,bool > onAddAnchorPoint;
	public System.Action<Vector3 > onUpdateLastAnchorPoint;
	public System.Action<bool> onRemoveAnchorPoint;
	
	public System.Action OnFailToHint;
	public System.Action onPlayerUseHint;


	public System.Action onOneWordToGo;

	
	void Awake(){
		SingleInstance<GameEventController>.Instance = this;
	}

	
	void Start(){

		// Both resets also run before every level change, so the next level starts with no matched
		// or bonus words whatever path led there.
		GameEventController.Instance.onBeforeGotoNextLevel += GameData.Instance.ResetMatchedWord;
		GameEventController.Instance.onBeforeGotoNextLevel += GameData.Instance.ResetDictionaryBonus;
		// Multicast handlers run in subscription order, so on onLevelCompleted
		// saveCompletedLevelInfo records the finished level and advances the saved order before
		// the matched and bonus words are reset.
		GameEventController.Instance.onLevelCompleted += GameInfoHolder.Instance.saveCompletedLevelInfo;
		GameEventController.Instance.onLevelCompleted += GameData.Instance.ResetMatchedWord;
		GameEventController.Instance.onLevelCompleted += GameData.Instance.ResetDictionaryBonus;
		
		GameEventController.Instance.onBonusWordReveal += UIViewController.Instance.ShowBonusWordBtn;
	
		GameEventController.Instance.OnFailToHint += UIViewController.Instance.ShowIAPViewOnCoinNotEnough;

		// onBonusWordReveal now holds three handlers that run in this order: the bonus button is
		// shown, then told about the new word, then the guide view reacts.
		GameEventController.Instance.onBonusWordReveal += BonusWordBtn.Instance.FoundNewBonusWord;
		GameEventController.Instance.onBonusWordReveal += GuideViewController.Instance.onBonusWordReveal;
		
		GameEventController.Instance.onWordCollectCompleted +=  UIViewController.Instance.disableButtonOnGameComplete;
		
		GameEventController.Instance.onPlayerUseHint += GameData.Instance.OnHintSuccess;
		GameEventController.Instance.onPlayerUseHint += FlurryManager.Instance.ReportHintUse;
		
		GameEventController.Instance.onWordCollectCompleted += ApplicationSceneManager.Instance.OnLevelCompleted;
		
	}
	
	public void WordCollectCompleted(){
		if(onWordCollectCompleted != null)
			onWordCollectCompleted();
	}
	
	public void PickupStarWord(int wordLength){
		if(onPickupStarWord != null)
			onPickupStarWord(wordLength);
	}
	
	public void WordReveal(){
		if(onWordReveal != null)
			onWordReveal();
	}
	
	public void BonusWordReveal(){
		if(onBonusWordReveal != null)
			onBonusWordReveal();
	}
	
	public void LevelCompleted(){
		if(onLevelCompleted != null)
			onLevelCompleted();
	}
	
	public void BeforeGoToNextLevel(){
		if(onBeforeGotoNextLevel != null)
			onBeforeGotoNextLevel();
	}

	public void OnAddWordAnimationComplete(float delay)
	{
		this.InvokeAfterAddWordAnimation();
	}

	void InvokeAfterAddWordAnimation(){
		if(afterAddWordAnimation != null)
			afterAddWordAnimation();
	}

	
	public void AddWord(WordGestureReceiver wordReceiver){
		if(onAddWord != null)
			onAddWord(wordReceiver);
	}

	/// <summary>
	/// Raises onFingerLeftScreen first and only then onCleanAllSelectWord, so finger-left handlers
	/// run before the selection listeners are told to clear.
	/// </summary>
	public void FingerLeftScreen(){
		
		if(onFingerLeftScreen != null)
			onFingerLeftScreen();
		
		CleanAllAnchorPoints();
		
	}
	
	public void CleanAllAnchorPoints(){
		if(onCleanAllSelectWord != null)
			onCleanAllSelectWord();
	}


	public void RemoveAnchorPointAtIndex(int idx){
		if(onRemoveSelectWordAtIndex != null)
			onRemoveSelectWordAtIndex(idx);
	}
	
	/// <summary>
	/// GestureController passes true for a new press; callers that omit the flag pass false.
	/// </summary>
	public void AddAnchorPoint(Vector3 anchorPoint , bool isMousePosition = false ){
		if(onAddAnchorPoint != null)
			onAddAnchorPoint(anchorPoint , isMousePosition );
	}

	public void UpdateLastAnchorPoint(Vector3 newPoint){
		if(onUpdateLastAnchorPoint != null)
			onUpdateLastAnchorPoint(newPoint);
	}
	
	public void RemoveAnchorPoint(bool atLastIndex = false){
		if(onRemoveAnchorPoint != null)
			onRemoveAnchorPoint(atLastIndex);
	}

	public void FailToHint(){
		if(OnFailToHint != null)
			OnFailToHint();
	}

	public void PlayerUseHint(){
		if(onPlayerUseHint != null)
			onPlayerUseHint();
	}

	public void OneWordToGo(){
		if(onOneWordToGo != null)
			onOneWordToGo();
	}
	
}
