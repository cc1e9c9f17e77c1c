/*
 * Loads every puzzle level at startup. Awake registers this instance as the shared LevelData, then
 * decompresses the levels file and parses it as JSON. Each entry of LevelItems becomes a WordLevel
 * with its WordPuzzleItem placements, appended to allLevelsData in file order.
 */
using System.Collections.Generic;
using Cross.Utils;
using SimpleJSON;

public class LevelData : SingleInstance<LevelData>
{
    /// <summary>
    /// Zero-based, in file order; HomeViewManager reads it at UnlockLevel minus one.
    /// </summary>
    public List<WordLevel> allLevelsData = new List<WordLevel>();

    private void Awake()
    {
        SingleInstance<LevelData>.Instance = this;
        CreaterWordLevelArray();
    }

    private void CreaterWordLevelArray()
    {
        var item = JSON.Parse(getJsonString());
        var jsonList = item["LevelItems"].AsArray;

        for (int i = 0; i < jsonList.Count; i++)
        {
            WordLevel wordLevel = new WordLevel();
            JSONNode jsonNode = jsonList[i];
            // Short keys: o is the order, c the column count, r the row count and p the
            // placements; each placement has p text, r row, c column and d direction.
            wordLevel.order = jsonNode["o"].AsInt;
            wordLevel.columnLength = jsonNode["c"].AsInt;
            wordLevel.rowLength = jsonNode["r"].AsInt;
            wordLevel.words = jsonNode["words"];
            wordLevel.puzzleItems = new WordPuzzleItem[jsonNode["p"].Count];
            for (int ii = 0; ii < jsonNode["p"].Count; ii++)
            {
                JSONNode jsonPuzzleList = jsonNode["p"][ii];
                WordPuzzleItem puzzleItem = new WordPuzzleItem();
                puzzleItem.puzzle = jsonPuzzleList["p"];
                puzzleItem.row = jsonPuzzleList["r"].AsInt;
                puzzleItem.column = jsonPuzzleList["c"].AsInt;
                // PuzzleDirectionTool turns the integer direction into the enum.
                puzzleItem.direction = PuzzleDirectionTool.intToEnum(jsonPuzzleList["d"].AsInt);
                wordLevel.puzzleItems[ii] = puzzleItem;
            }
            allLevelsData.Add(wordLevel);
        }
    }

    private string getJsonString()
    {
        return SafetyUtils.Decompress(BackgroundControl.GetLevelsFile());
    }
}
