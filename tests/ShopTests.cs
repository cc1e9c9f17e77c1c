/*
 * xUnit tests drive the game through World's helpers and check the shop: hint purchases and what
 * they reveal, the not-enough-coins prompt, the half-price hint timer, store purchases through
 * StandInStore, restore and close, and the rules that open sale offers. Each test gets a fresh
 * World, so PlayerPrefs and saved data set here last only for that test. Calling Launch again
 * mid-test restarts the game on the same saved data.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : World
{
    /// <summary>
    /// Counts only '_' (hidden cells), so the ' ' no-cell positions and '/' row separators in Grid
    /// are never counted.
    /// </summary>
    static int Hidden { get { return Grid.Count(c => c == '_'); } }

    /// <summary>
    /// Finishes level 1 and taps Next into level 2, then sets the balance so each test's coin
    /// arithmetic starts from a known number.
    /// </summary>
    static void AtLevel2(int coins)
    {
        PlayLevels(1);
        Do("tap Next");
        GameData.TrySetCoinBalance(coins);
    }

    [Fact]
    public void AHintSpendsItsPriceRevealsOneCellAndComesBackAfterARestart()
    {
        AtLevel2(500);
        int hidden = Hidden;
        Do("tap Hint");
        float spent = 500 - GameConfig.Instance.HintRequiredCoins;
        // The upper bound allows for the revealed cell completing a star word, which pays a letter
        // reward on top of the hint's cost.
        Assert.InRange(Coins, spent, spent + GameConfig.Instance.StarWordLetterRewardCoins);
        Assert.Equal(hidden - 1, Hidden);
        string grid = Grid;

        // A restart on the same data must rebuild the identical grid string, so the hint's reveal
        // has to have been saved.
        Launch();
        Do("tap Play");
        Assert.Equal(grid, Grid);
    }

    [Fact]
    public void HintsThatFillAWordMatchIt()
    {
        AtLevel2(1000);
        // Bounded by the starting hidden count so the loop ends even if no word ever matches; it
        // stops at the first matched word.
        for (int cells = Hidden; cells > 0 && MatchedWordHandler.Instance.matchedLevelWord.Count == 0; cells--) Do("tap Hint");
        // Single requires exactly one level-2 word to be fully revealed, and it must be the one
        // recorded as matched.
        string filled = LevelWords[1].Single(w => Scenes.Main.Grid.LevelPuzzle_CellDictionary[w].All(c => c.isReveal));
        Assert.Equal(new[] { filled }, MatchedWordHandler.Instance.matchedLevelWord);
    }

    [Fact]
    public void TooFewCoinsRevealNothingAndOpenTheShopAskingForCoins()
    {
        AtLevel2(10);
        int hidden = Hidden;
        Do("tap Hint");
        Assert.Equal(hidden, Hidden);
        Assert.Equal(10, Coins);
        Assert.True(Scenes.Main.NeedMoreCoins.gameObject.activeInHierarchy);
        Assert.Equal("You need more coins", Scenes.Main.NeedMoreCoins.text);
    }

    [Fact]
    public void TheHalfPriceCardSurvivesARestartAndEndsOnTime()
    {
        Launch();
        // The timer started 10 seconds ago with a 60-second length, leaving about 50 seconds; the
        // two-second wait and timing jitter allow 00:49 or 00:50.
        PlayerPrefs.SetString("count_down_for_half_price", DateTime.Now.AddSeconds(-10).Ticks.ToString());
        PlayerPrefs.SetInt("cound_down_time", 60);
        Launch();
        Do("tap Play", "wait 2");
        Assert.Equal("30", Scenes.Main.HintPrice.text);
        Assert.Matches("00:(49|50)", Scenes.Main.HintCountdown.text);

        // 100 seconds ago is past the 60-second length, so the price returns to 60 and the key is
        // removed.
        PlayerPrefs.SetString("count_down_for_half_price", DateTime.Now.AddSeconds(-100).Ticks.ToString());
        Launch();
        Do("tap Play", "wait 2");
        Assert.Equal("60", Scenes.Main.HintPrice.text);
        Assert.False(PlayerPrefs.HasKey("count_down_for_half_price"));
    }

    [Fact]
    public void TheStoreLeavesAPurchaseUnpaid()
    {
        Launch();
        // Without ApproveNextPurchase the store fails the purchase, so the balance stays at the
        // 200 a fresh launch starts with.
        Do("tap Shop", "tap Buy 3");
        Assert.Equal(200, Coins);
        Assert.Equal(0, GameData.Instance.IAPCount);
        Assert.Contains(Engine.Log, l => l.StartsWith("OnPurchaseFailed"));
    }

    [Fact]
    public void AnApprovedPurchasePaysCoinsAndRemovesAdsButTheReceiptCheckSaysNo()
    {
        Launch();
        Do("tap Shop");
        StandInStore.ApproveNextPurchase();
        Do("tap Buy 3", "wait 2");
        Assert.Equal(200 + GUIIAPHandler.iapCoinsNumber[3], Coins);
        Assert.Equal(1, GameData.Instance.IAPCount);
        Assert.True(AdController.Instance.DontShowADEveryAgain);
        // The purchase counts in IAPCount, but RealIAPCount stays 0 because the receipt check
        // rejects it.
        Assert.Equal(0, GameData.Instance.RealIAPCount);
    }

    [Fact]
    public void RestoreOffAppleIsNotSupportedAndClosingOffersTheRewardVideo()
    {
        Launch();
        Do("tap Shop", "tap Restore");
        Assert.Contains(Engine.Log, l => l.Contains("RestorePurchases FAIL. Not supported"));
        Do("tap Close");
        Assert.NotNull(GuideViewController.Instance.rewardVideoPanel);
        Assert.True(GuideViewController.Instance.rewardVideoPanel.activeInHierarchy);
    }

    [Fact]
    public void LowCoinsOnTheConfiguredStreakOfLevelStartsOpenTheOffer()
    {
        PlayLevels(1);
        GameData.TrySetCoinBalance(10);
        // Next starts level 2 and Play starts it a second time; the offer must wait for the third
        // start.
        Do("tap Next", "back", "tap Play", "back");
        Assert.False(Scenes.OnSale.activeSelf);
        Do("tap Play");
        Assert.True(Scenes.OnSale.activeSelf);
    }

    [Fact]
    public void TheLaunchOfferNeedsTheDayTheHourTheChanceLevelTenAndAds()
    {
        Launch();
        var vc = UIViewController.Instance;
        GUI.GuiDateTime.GUIDateTime.Instance.isNewDay = false;
        // DayOfWeek gives Sunday 0, while the config numbers days 1 to 7 with Sunday as 7.
        int today = DateTime.Now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)DateTime.Now.DayOfWeek;
        var offer = new SpecialOfferInLaunchConfig { days = new[] { today }, timespan = new[] { 0, 24 }, prob = 1 };
        GameConfig.Instance.PopupInLaunch = new[] { offer };
        Assert.False(vc.isPopupViewAboutToShow());

        GameData.TrySetLastPlayingLevelOrder(10);
        Assert.True(vc.isPopupViewAboutToShow());
        Assert.True(vc.lastchecksaleflag);

        // today % 7 + 1 is always another day: 7 gives 1, 3 gives 4.
        offer.days = new[] { today % 7 + 1 };
        Assert.False(vc.isPopupViewAboutToShow());
        offer.days = new[] { today };
        // A 0 to 0 span covers no hour of the day.
        offer.timespan = new[] { 0, 0 };
        Assert.False(vc.isPopupViewAboutToShow());
        offer.timespan = new[] { 0, 24 };
        offer.prob = -1;
        Assert.False(vc.isPopupViewAboutToShow());
        offer.prob = 1;
        // After an approved purchase the offer stays closed until isNewDay is set.
        Do("tap Shop");
        StandInStore.ApproveNextPurchase();
        Do("tap Buy 0");
        Assert.False(vc.isPopupViewAboutToShow());

        GUI.GuiDateTime.GUIDateTime.Instance.isNewDay = true;
        Assert.True(vc.isPopupViewAboutToShow());
    }
}
