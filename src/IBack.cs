/// <summary>
/// Implemented by screens that respond to a tap on the back button.
/// </summary>
public interface IBack
{
	void OnBackBtnTap();
}
