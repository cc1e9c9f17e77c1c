/*
 * Chapter-select scene state. Its Next shows the view immediately instead of after the base
 * class's 0.1-second delay, and back returns to home.
 */
using UnityEngine;

public class ChapterStateMachine : UISceneStateMachine, IBack
{
	public ChapterStateMachine()
	{
		this.type = SceneType.ChapterSelect;
		this.viewController = SelectChapterViewController.Instance;
	}
	
	public override void Next()
	{
		this.viewController.ViewWillAppear();
	}
	
	#region IBack implementation
	public void OnBackBtnTap ()
	{
		ApplicationSceneManager.Instance.SwitchToHomeScene();
	}
	#endregion
}
