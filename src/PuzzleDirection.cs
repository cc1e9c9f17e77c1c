/// <summary>
/// How a word lies on the grid; level data stores 0 for Horizontal and 1 for Vertical.
/// </summary>
public enum PuzzleDirection
{
	Horizontal,
	Vertical
}
