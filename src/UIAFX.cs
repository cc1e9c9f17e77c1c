/// <summary>
/// The sound a UI button plays when tapped (SoundManager.PlayUISoundEffect).
/// </summary>
public enum UIAFX
{
	ui_click,
	close_click,
	buy_click,
	next_click,
	play_click
}
