/// <summary>
/// Implemented by screens that respond to a tap on the shuffle button.
/// </summary>
public interface IShuffle
{
	void OnShuffleBtnTap();
}
