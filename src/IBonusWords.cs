/// <summary>
/// Implemented by screens that respond to a tap on the bonus-words button.
/// </summary>
public interface IBonusWords
{
	void OnBonusWordBtnTap();
}
