/*
 * Starts from the loading scene and checks that the bundled config is read, with a hint cost of 60
 * and four notifications, and that the main scene is then loaded.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : World
{
    [Fact]
    public void LoadingSceneReadsTheBundledConfigAndLoadsMain()
    {
        Host.Start();

        Assert.Equal("Scene/main", Engine.LoadedScene);
        Assert.True(GameConfig.Instance.Ready);
        Assert.Equal(60f, GameConfig.Instance.HintRequiredCoins);
        Assert.Equal(4, GameConfig.Instance.Notifications.Length);
    }
}
