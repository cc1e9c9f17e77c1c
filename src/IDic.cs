/// <summary>
/// Implemented by screens that respond to a tap on the dictionary button.
/// </summary>
public interface IDic
{
	void OnDictionaryBtnTap();
}
