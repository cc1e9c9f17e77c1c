/// <summary>
/// The skeleton of the sword game.
/// </summary>
public class SkeletonController : FighterController
{
}
