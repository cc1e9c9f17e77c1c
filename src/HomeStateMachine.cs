/*
 * Home scene state. Back schedules the Android notification when the config is ready and then
 * quits, but it is ignored while a scene change is in progress. Invite does nothing.
 */
using UnityEngine;

public class HomeStateMachine : UISceneStateMachine, IInvite, IBack
{
	public HomeStateMachine()
	{
		this.type = SceneType.Home;
		this.viewController = SingleInstance<HomeViewController>.Instance;
	}

	#region IInvite implementation
	public void OnInviteBtnTap()
	{
	}
	#endregion
    #region IBack implementation

	public void OnBackBtnTap()
	{
		if (ApplicationSceneManager.Instance.isChangingScene)
		{
			return;
		}
        
        Debug.LogError("(BACKCLOSE)");
        if (SingleInstance<GameConfig>.Instance.Ready)
        {
			AccessAndroidNotification.Instance.SendNotice ();
        }
		Application.Quit();
	}
	#endregion
}
