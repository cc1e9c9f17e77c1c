/*
 * Checks screen navigation, the back key, the daily reward popup driven by an online config, and
 * the settings that persist across launches.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class ScreenTests : World
{
    /// <summary>
    /// The whole popup stack is searched, not just its top entry.
    /// </summary>
    static bool PopupOpen(string name) { return UIViewController.Instance.currentPresendingViewObjectStack.Any(p => p.name == name); }

    [Fact]
    public void ChapterAndLevelScreensGoBackToHome()
    {
        PlayLevels(1);
        Do("tap Next", "tap Chapters");
        Assert.Equal(SceneType.ChapterSelect, Screen);
        Do("tap Chapter 1");
        Assert.Equal(SceneType.LevelSelect, Screen);
        Do("back");
        Assert.Equal(SceneType.ChapterSelect, Screen);
        Do("back");
        Assert.Equal(SceneType.Home, Screen);
        // This is the didEnter flag of each of the seven menu buttons after the chapter and level
        // screens were visited.
        Assert.Equal(new[] { true, true, false, true, false, false, false }, Scenes.Main.MenuButtons.Select(b => b.didEnter));
    }

    [Fact]
    public void BackClosesTheTopPopupFirstAndIsIgnoredRightAfterAScreenChange()
    {
        Launch();
        Do("tap Settings");
        Do("back");
        Assert.False(PopupOpen("SettingPage"));
        Assert.Equal(SceneType.Home, Screen);

        // The Escape press 0.2 s after the switch to play is ignored, so the screen stays
        // GamePlay.
        Scenes.Main.LevelText.GetComponentInParent<UnityEngine.UI.Button>().Click();
        Engine.Run(0.2f);
        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.Equal(SceneType.GamePlay, Screen);
        Engine.Run(1f);
        // Asking for chapter select right after switching home is dropped, so the screen remains
        // Home.
        ApplicationSceneManager.Instance.SwitchToHomeScene();
        ApplicationSceneManager.Instance.SwitchToSelectChapterScene();
        Assert.Equal(SceneType.Home, Screen);
    }

    [Fact]
    public void TheDailyRewardOpensOnTheFirstLaunchOfADayAndCollectPaysTheCoins()
    {
        // A single coins entry with probability 1 makes every box give 40 coins.
        WriteOnlineConfig(c => c["daily_reward"] = JsonNode.Parse("[{\"type\":\"coins\",\"count\":40,\"prob\":1}]"));
        Host.Start();
        Do("wait 2");
        Assert.True(PopupOpen("DailyRewardPanel"));
        Do("tap Box 2", "wait 2", "tap Collect", "wait 2");
        // 200 starting coins + 40 = 240.
        Assert.Equal(240, Coins);

        // A second start on the same day does not open the reward again.
        Host.Start();
        Do("wait 2");
        Assert.False(PopupOpen("DailyRewardPanel"));
    }

    [Fact]
    public void WatchingTheVideoDoublesTheDailyCoins()
    {
        WriteOnlineConfig(c => c["daily_reward"] = JsonNode.Parse("[{\"type\":\"coins\",\"count\":40,\"prob\":1}]"));
        Host.Start();
        Do("wait 2", "tap Watch", "wait 2");
        // Watching the video doubles the reward: 200 + 2·40 = 280.
        Assert.Equal(280, Coins);
    }

    [Fact]
    public void AHalfPriceBoxHalvesTheHintPriceForItsMinutes()
    {
        WriteOnlineConfig(c => c["daily_reward"] = JsonNode.Parse("[{\"type\":\"half_price\",\"count\":30,\"prob\":1}]"));
        Host.Start();
        Do("wait 2", "tap Box 3", "wait 2", "tap Collect", "wait 2");
        // The half-price box sets the multiplier to 0.5, so the bundled hint cost of 60 shows as
        // 30. It pays no coins, so the balance stays at 200.
        Assert.Equal(0.5f, GameData.Instance.HintCostMultiply);
        Assert.Equal("30", Scenes.Main.HintPrice.text);
        Assert.Equal(200, Coins);
    }

    [Fact]
    public void SettingsAreKeptAndTakeEffect()
    {
        Launch();
        var bgm = GameObject.Find("Singleton/BGM").GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        Do("tap Settings", "tap Music", "tap Sound", "tap Notification");
        Assert.False(bgm.isPlaying);
        // With sound off, playing an effect adds no log line.
        int logged = Engine.Log.Count;
        SoundManager.Instance.PlayAudioEffect("gamehint");
        Assert.Equal(logged, Engine.Log.Count);
        Assert.Contains("All notifications cancelled", Engine.Log);

        Do("tap Privacy", "tap Support");
        Assert.Contains("OpenURL " + GameConfig.privacy_policy_url, Engine.Log);
        Assert.Contains(Engine.Log, l => l.StartsWith("startActivity Intent(action=android.intent.action.SEND, type=message/rfc822, EMAIL=player.support@mail.example"));

        // After a relaunch all three switches are still off, and turning music back on restarts
        // the BGM.
        Launch();
        Assert.False(GameSetting.Instance.MusicOn);
        Assert.False(GameSetting.Instance.SoundOn);
        Assert.False(GameSetting.Instance.NotificaitonOn);
        Do("tap Settings", "tap Music");
        Assert.True(GameObject.Find("Singleton/BGM").GetComponent<AudioSource>().isPlaying);
    }
}
