/*
 * Plays levels through command strings and checks the grid, feedback notices, coin rewards, the
 * tray shuffle and the completion screens.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : World
{
    [Fact]
    public void FormingWordsFillsTheGridAndComesBackAfterARestart()
    {
        PlayLevels(1);
        Do("tap Next", "swipe RAT");
        // Rows of Grid are separated by "/". A found letter replaces its "_" cell, and a space
        // marks a position with no cell, as 549 shows with nothing filled.
        Assert.Equal("R  /A__/T _/  _", Grid);

        // Repeating RAT shakes its 3 cells. A two-letter swipe gives the length notice. TRA, with
        // the right letters in a wrong order, gives the wrong feedback.
        Do("swipe RAT");
        Assert.Contains("cells shake (3)", Scenes.Seen);
        Do("swipe RA");
        Assert.Contains("notice \"No word has that many letters\"", Scenes.Seen);
        Do("swipe TRA");
        Assert.Contains("feedback wrong", Scenes.Seen);

        // After relaunching and tapping Play, the same filled grid is restored.
        Launch();
        Do("tap Play");
        Assert.Equal("R  /A__/T _/  _", Grid);
    }

    [Fact]
    public void DraggingBackOntoThePreviousLetterDropsTheLastOne()
    {
        PlayLevels(1);
        // The trailing "<" drags back onto A, so R is dropped and only TA remains. No word has two
        // letters, so nothing is filled.
        Do("tap Next", "swipe TAR<");
        Assert.Equal("_  /___/_ _/  _", Grid);
        Assert.Contains("notice \"No word has that many letters\"", Scenes.Seen);
    }

    [Fact]
    public void ABonusWordCountsOnceAndIsPaidAtCompletion()
    {
        PlayLevels(2);
        Do("tap Next", "swipe ETA", "tap GotIt");
        Assert.Equal("1", Scenes.Main.BonusCount.text);
        Do("swipe ETA");
        Assert.Contains("notice \"Bonus word already found\"", Scenes.Seen);
        Do("tap Bonus", "back", "tap Bonus");
        Assert.Single(UIViewController.Instance.currentPresendingViewObjectStack.Peek().GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "ETA");
        Do("back");

        // The bonus word was found before this point, yet the coin gain counts its reward, so the
        // bonus is paid when the level completes.
        float before = Coins;
        foreach (var word in LevelWords[2]) Do("swipe " + word);
        Assert.Equal(before + 3 * GameConfig.Instance.StarWordLetterRewardCoins + GameConfig.Instance.BonusWordRewardCoins, Coins);
    }

    [Fact]
    public void TheStarWordPaysStarCoinsPerCell()
    {
        Launch();
        Do("tap Play", "swipe DOG");
        // DOG is the star word: 200 starting coins plus the star reward for each of its 3 cells.
        Assert.Equal(200 + 3 * GameConfig.Instance.StarWordLetterRewardCoins, Coins);
    }

    [Fact]
    public void ShuffleMovesTheTrayLettersToAnotherOrder()
    {
        PlayLevels(2);
        Do("tap Next");
        var before = TrayPositions();
        Do("tap Shuffle");
        var after = TrayPositions();
        // The positions must change order while the set of positions stays the same.
        Assert.NotEqual(before, after);
        Assert.Equal(before.OrderBy(p => p), after.OrderBy(p => p));
    }
    static string[] TrayPositions()
    {
        // Positions are rounded to whole numbers and joined as "x,y", so float noise cannot make
        // equal positions differ.
        return Scenes.Main.TrayLetters.GetComponentsInChildren<WordGestureReceiver>()
            .Select(r => ((RectTransform)r.transform).anchoredPosition).Select(p => Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y)).ToArray();
    }

    [Fact]
    public void TheLastWordOpensTheCompleteScreenAndNextPlaysTheNextLevel()
    {
        PlayLevels(1);
        Assert.Equal(SceneType.GameComplete, Screen);
        // After level 1 of a five-level chapter the progress reads "1/5".
        Assert.Equal("1/5", Scenes.Main.Progress.text);
        Assert.True(GameData.Instance.BrilliancePoint > 0);

        Do("tap Next");
        Assert.Equal(SceneType.GamePlay, Screen);
        Assert.Equal("Level 2", Scenes.Main.PlayLevelText.text);
    }

    [Fact]
    public void TheChaptersLastLevelShowsCollectWhichPaysTheChapterReward()
    {
        PlayLevels(5);
        Assert.True(Scenes.Main.Collect.activeSelf);
        float before = Coins;
        Do("tap Collect", "wait 2");
        // Collect pays ChapterRewardCoins, and after the wait level 6 is playing.
        Assert.Equal(before + GameConfig.Instance.ChapterRewardCoins, Coins);
        Assert.Equal("Level 6", Scenes.Main.PlayLevelText.text);
    }
}
