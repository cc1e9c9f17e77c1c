/*
 * IAP scene state that sets only its type: it has no view controller, and back does nothing.
 */
using UnityEngine;

public class IAPStateMachine : UISceneStateMachine, IBack
{
	public IAPStateMachine()
	{
		this.type = SceneType.IAP;
	}
	#region IBack implementation
	public void OnBackBtnTap ()
	{
	}
	#endregion
}
