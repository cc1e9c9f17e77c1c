/*
 * Level-select scene state; back goes to chapter select, whose back in turn goes home.
 */
using UnityEngine;

public class LevelStateMachine : UISceneStateMachine, IBack
{
	public LevelStateMachine()
	{
		this.type = SceneType.LevelSelect;
		this.viewController = SelectLevelViewController.Instance;
	}
	
	#region IBack implementation
	public void OnBackBtnTap ()
	{
		ApplicationSceneManager.Instance.SwitchToSelectChapterScene();
	}
	#endregion
}
