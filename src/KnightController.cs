/// <summary>
/// The knight of the sword game.
/// </summary>
public class KnightController : FighterController
{
}
