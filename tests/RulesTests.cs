/*
 * Checks the chapter arithmetic and the combo scoring rules directly, without playing.
 */
using Xunit;

public class RulesTests : World
{
    [Fact]
    public void ChaptersAreFiveLevelsToTenThenTenToFiftyThenTwenty()
    {
        // Chapters are 5 levels up to level 10, 10 levels up to 50, and 20 levels after that.
        // Level 70 ends 51–70, but 60 does not. Level 13 is third in 11–20, and 71 starts a new
        // chapter.
        Assert.True(BackgroundControl.IsChapterLastLevel(5));
        Assert.True(BackgroundControl.IsChapterLastLevel(70));
        Assert.False(BackgroundControl.IsChapterLastLevel(60));
        Assert.Equal(5, BackgroundControl.ChapterLevels(10));
        Assert.Equal(10, BackgroundControl.ChapterLevels(11));
        Assert.Equal(20, BackgroundControl.ChapterLevels(51));
        Assert.Equal(3, BackgroundControl.ChapterLevelPosition(13));
        Assert.Equal(20, BackgroundControl.ChapterLevelPosition(70));
        Assert.Equal(1, BackgroundControl.ChapterLevelPosition(71));
        Assert.Equal(0, BackgroundControl.bgIdxByLevel(5));
        Assert.Equal(6, BackgroundControl.bgIdxByLevel(70));
        Assert.Equal(5, BackgroundControl.bgIdxByLevel(1431));
    }

    [Fact]
    public void CombosAddTheirBrilliancePointsClampedToTheLastEntry()
    {
        Launch();
        // Setting the combo count adds points: 2 combos add 2. Nine combos are clamped to the last
        // entry and add 5, for a total of 7. Zero adds nothing, so the total stays at 7.
        GameData.Instance.PlayingGameCombos = 2;
        Assert.Equal(2, GameData.Instance.PlayingGameBrilliancePoint);
        GameData.Instance.PlayingGameCombos = 9;
        Assert.Equal(2 + 5, GameData.Instance.PlayingGameBrilliancePoint);
        GameData.Instance.PlayingGameCombos = 0;
        Assert.Equal(7, GameData.Instance.PlayingGameBrilliancePoint);
    }
}
