/*
 * Level-complete scene state. A dictionary tap is forwarded when the view controller implements
 * IDic, and back does nothing, consistent with ApplicationController ignoring escape after a level
 * completes.
 */
using UnityEngine;

public class CompleteGameStateMachine : UISceneStateMachine, IDic, IBack
{
	public CompleteGameStateMachine()
	{
		this.type = SceneType.GameComplete;
		this.viewController = SingleInstance<CompleteLevelViewController>.Instance;
	}

	#region IDic implementation
	public void OnDictionaryBtnTap ()
	{
		if (this.viewController is IDic) 
		{
			((IDic)this.viewController).OnDictionaryBtnTap();
		}
	}
	#endregion
	#region IBack implementation
	public void OnBackBtnTap ()
	{
	}
	#endregion
}
