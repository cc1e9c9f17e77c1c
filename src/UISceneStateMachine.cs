/*
 * Base scene state: LeaveTo hides the current view, links both states and enters the target, whose
 * Next shows its view.
 */
using UnityEngine;

public class UISceneStateMachine
{
	public IViewControllerDelegate viewController;
	
	public SceneType type;
	
	public UISceneStateMachine FromState;
	public UISceneStateMachine ToState;
	
	public virtual void EnterFrom(UISceneStateMachine fromState)
	{
		FromState = fromState;
		Next();
	}
	
	/// <summary>
	/// By default the view's ViewWillAppear is invoked by name after 0.1 seconds, so viewController
	/// must be a MonoBehaviour with that method.
	/// </summary>
	public virtual void Next()
	{
		((MonoBehaviour)viewController).Invoke("ViewWillAppear", 0.1f);
	}
	
	public virtual void LeaveTo(UISceneStateMachine toState)
	{
		viewController.ViewWillDisappear();
		ToState = toState;
		toState.EnterFrom(this);
	}
}
