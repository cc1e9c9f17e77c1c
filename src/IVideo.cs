/// <summary>
/// Implemented by screens that respond to a tap on the video button.
/// </summary>
public interface IVideo
{
	void OnVideoBtnTap();
}
