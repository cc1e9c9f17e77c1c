/// <summary>
/// Implemented by views that can be told to close themselves.
/// </summary>
public interface ICloseView
{
	void CloseView();
}
