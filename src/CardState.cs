/// <summary>
/// Where a card of the card game lies.
/// </summary>
public enum CardState
{
	drawpile,
	tableau,
	target,
	discard
}
