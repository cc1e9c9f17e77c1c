/*
 * Checks the home screen's label and coin count on launch, and the back-key path from play to home
 * and then to quitting. Quitting schedules a daily reminder.
 */
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

public class HomeTests : World
{
    [Fact]
    public void FreshLaunchShowsHomeWithPlayAndStartingCoins()
    {
        Launch();

        Assert.Equal(SceneType.Home, ApplicationSceneManager.Instance.PresentingSceneFSM.type);
        Assert.Equal("Play", Scenes.Main.LevelText.text);
        // A fresh launch starts with 200 coins, and other tests count their rewards from this
        // figure.
        Assert.Equal("200", Scenes.Main.CoinText.text);
    }

    [Fact]
    public void AfterALevelIsStartedHomeShowsTheLevelAndBackQuitsWithAReminder()
    {
        Launch();
        Host.Command("tap Play");
        Host.Command("back");
        Assert.Equal("Level 1", Scenes.Main.LevelText.text);

        Host.Command("back");

        Assert.True(Engine.QuitRequested);
        Assert.Contains(NotificationManager.Scheduled, n => n.Message == "Your daily puzzle is waiting!");
    }

    [Fact]
    public void AtTheLastLevelHomeSaysComingSoonAndTheLastLevelIsRestored()
    {
        Launch();
        int last = LevelData.Instance.allLevelsData.Count;
        // Saving the last level's order and launching again makes the label read "Coming soon",
        // while the current level stays on that last level.
        GameData.Instance.LastPlayingLevelOrder = last;
        Launch();
        Assert.Equal("Coming soon", Scenes.Main.LevelText.text);
        Assert.Equal(last, GameInfoHolder.Instance.currentLevel.order);
    }
}
