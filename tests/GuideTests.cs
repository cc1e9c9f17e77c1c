/*
 * Checks the one-time guide panels. Each test drives the game with command strings through the
 * World base class and reads which guides are open under Guide/GuideCanvas. A guide must appear at
 * its trigger and must be absent the next time that trigger fires or the game is launched again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GuideTests : World
{
    static string[] Guides
    {
        // The "(Clone)" suffix is stripped so that an instantiated prefab named
        // "FirstEnterGame(Clone)" compares equal to "FirstEnterGame".
        get { return GameObject.Find("Guide/GuideCanvas").GetComponentsInChildren<GuideViewScript>().Select(g => g.name.Replace("(Clone)", "")).ToArray(); }
    }

    [Fact]
    public void TheFirstPlayAsksForTheFirstThenTheSecondWordAndRefusesOthers()
    {
        Launch();
        Do("tap Play");
        Assert.Equal(new[] { "FirstEnterGame" }, Guides);
        Assert.Equal("DOG", PickupedLetterHandler.Instance.RequestMatchWord);

        // GOD has the right letters but is in the wrong order while DOG is requested. The wrong
        // feedback is recorded and no level word is matched.
        Do("swipe GOD");
        Assert.Contains("feedback wrong", Scenes.Seen);
        Assert.Empty(MatchedWordHandler.Instance.matchedLevelWord);

        Do("swipe DOG");
        Assert.Equal(new[] { "FirstEnterGame_2" }, Guides);
        Assert.Equal("GOD", PickupedLetterHandler.Instance.RequestMatchWord);
        float coins = GameData.Instance.CoinBalance;
        // While the second guide asks for GOD, a hint tap leaves the coin balance unchanged, so
        // that hint is free.
        Do("tap Hint");
        Assert.Equal(coins, GameData.Instance.CoinBalance);
        Do("swipe GOD");
        Assert.Empty(Guides);
        Assert.Equal("", PickupedLetterHandler.Instance.RequestMatchWord);

        // A second launch followed by Play opens no guide, so completing the first-play guides
        // persists across launches.
        Launch();
        Do("tap Play");
        Assert.Empty(Guides);
    }

    [Fact]
    public void TheBonusWordGuideShowsOnceWithTheBonusButtonRaised()
    {
        PlayLevels(2);
        Do("tap Next", "swipe ETA");
        Assert.Equal(new[] { "BonusWordFirstFoundGuide" }, Guides);
        // Button index 6 gets its own Canvas while the bonus guide shows, and tapping GotIt
        // removes it again.
        Assert.NotNull(Scenes.Main.MenuButtons[6].GetComponent<Canvas>());
        Do("tap GotIt");
        Assert.Null(Scenes.Main.MenuButtons[6].GetComponent<Canvas>());
        foreach (var w in LevelWords[2]) Do("swipe " + w);
        Do("tap GotIt");
        Next();
        Do("swipe OPT");
        Assert.DoesNotContain("BonusWordFirstFoundGuide", Guides);
        Assert.Equal("1", Scenes.Main.BonusCount.text);
    }

    [Fact]
    public void TheFirstClosedInterstitialOffersRemovingAdsOnce()
    {
        Launch();
        Do("pause", "resume", "pause", "resume", "wait 2");
        Assert.Equal(new[] { "RemoveAdPanel" }, Guides);
        Do("tap GotIt", "pause", "resume", "wait 2");
        Assert.Empty(Guides);
    }

    [Fact]
    public void TheFinishedChapterGuideShowsOnceAndIsSkippedPastLevelFive()
    {
        Launch();
        GUIEventHandler.Instance.FinishSeriesAtChapterSelectPage();
        Do("wait 1");
        Assert.Equal(new[] { "FirstCompleteOneSeries" }, Guides);
        Do("tap GotIt");
        GUIEventHandler.Instance.FinishSeriesAtChapterSelectPage();
        Do("wait 1");
        Assert.Empty(Guides);

        // Deleting the key makes the guide eligible again. At level 6 it still stays closed, yet
        // the key is written back.
        PlayerPrefs.DeleteKey("first_FinishSeries_AtChapterSelectPage");
        GameData.TrySetLastPlayingLevelOrder(6);
        GUIEventHandler.Instance.FinishSeriesAtChapterSelectPage();
        Do("wait 1");
        Assert.Empty(Guides);
        Assert.True(PlayerPrefs.HasKey("first_FinishSeries_AtChapterSelectPage"));
    }
}
