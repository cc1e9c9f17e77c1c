/// <summary>
/// Implemented by screens that respond to a tap on the hint button.
/// </summary>
public interface IHint
{
	void OnHintBtnTap();
}
