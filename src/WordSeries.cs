/*
 * Serializable level data: a grid size, an order and placed words, each with a start row, a start
 * column and a direction.
 */
using System;

[Serializable]
public class WordLevel {
    public string words;
    public int rowLength;
    public int columnLength;
    public int order;
    public WordPuzzleItem[] puzzleItems;
}

[Serializable]
public class WordPuzzleItem {
    public string puzzle;
    public int row;
    public int column;
    public PuzzleDirection direction;
}




public class PuzzleDirectionTool  {

	public static int  enumToInt(PuzzleDirection direction)
	{
		return (int) (direction);
	}

	/// <summary>
	/// Maps 0 to Horizontal and 1 to Vertical. Any other value falls back to Horizontal.
	/// </summary>
	public static PuzzleDirection intToEnum(int directionInt)
	{
		switch(directionInt)
		{
			case 0:
			return PuzzleDirection.Horizontal;
			case 1:
			return PuzzleDirection.Vertical;
		}
		return PuzzleDirection.Horizontal;
	}
}
