/// <summary>
/// A screen controller that a UISceneStateMachine shows and hides.
/// </summary>
public interface IViewControllerDelegate
{
	void ViewWillAppear();
	void ViewWillDisappear();
}
