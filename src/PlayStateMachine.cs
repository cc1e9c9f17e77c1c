/*
 * Gameplay scene state that routes button taps. Back returns home, and dictionary and bonus-word
 * taps go to the view controller when it implements the matching interface. Hint reveals a random
 * letter, shuffle reshuffles the play view, and video shows a rewarded ad.
 */
using UnityEngine;

public class PlayStateMachine : UISceneStateMachine, IBack, IDic, IHint, IBonusWords, IShuffle, IVideo
{
	public PlayStateMachine()
	{
		this.type = SceneType.GamePlay;
		this.viewController = SingleInstance<PlayGameViewController>.Instance;
	}
	
	#region IBack implementation
	public void OnBackBtnTap ()
	{
		ApplicationSceneManager.Instance.SwitchToHomeScene();
	}
	#endregion
	#region IDic implementation
	public void OnDictionaryBtnTap ()
	{
		if (this.viewController is IDic) 
		{
			((IDic)this.viewController).OnDictionaryBtnTap();
		}
	}
	#endregion
	#region IBonus
	public void OnBonusWordBtnTap ()
	{
		if (this.viewController is IBonusWords) 
		{
			((IBonusWords)this.viewController).OnBonusWordBtnTap();
		}
	}
	#endregion
	#region IHint implementation
	public void OnHintBtnTap ()
	{
		SingleInstance<LetterGridLayout>.Instance.RandomRevealOneLetter ();
	}
	#endregion
	#region IShuffle implementation
	public void OnShuffleBtnTap ()
	{
		SingleInstance<PlayGameViewController>.Instance.Shuffle ();
	}
	#endregion
	#region IVideo implementation
	public void OnVideoBtnTap ()
	{
		// Calls AdManager directly, without the readiness check that
		// AdController.TryShowRewardVideo makes.
		SingleInstance<AdManager>.Instance.showRewardAd ();
	}
	#endregion
}
