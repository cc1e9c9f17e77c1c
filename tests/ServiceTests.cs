/*
 * Checks sync against a local HTTP server whose address is passed through STANDIN_HOSTS, a launch
 * whose sync answer is not JSON, the banner and interstitial rules, the reward video, the
 * remove-ads purchase, and the reminder notifications.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Ads, notifications, and sync with the stand-in server.</summary>
public class ServiceTests : World
{
    static int FreePort()
    {
        // Port 0 lets the OS pick a free loopback port. The port is read and the listener stopped
        // so the server can bind it.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    [Fact]
    public void WithTheServerUpTheOnlineConfigIsSavedAndUsedAndSyncIsStoredAndPulledBack()
    {
        using (var server = new StandInServer(FreePort()))
        {
            Environment.SetEnvironmentVariable("STANDIN_HOSTS", server.HostsSetting);
            Launch();
            // The online config is saved under DataPath, and its hint cost of 80 replaces the
            // bundled 60.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(DataPath, "config_online.json")));
            Assert.Equal(80f, GameConfig.Instance.HintRequiredCoins);

            int syncs() => server.Requests.Count(r => r == "/cgi-bin/cgi_newword");
            int before = syncs();
            Do("tap Play", "swipe DOG", "swipe GOD", "tap Next");
            // Playing two words and tapping Next sends two sync requests, and the stored record
            // shows level 2 and an update.
            Assert.Equal(before + 2, syncs());
            string stored = server.StoredInfo(GameData.GetDeviceId());
            Assert.Contains("\"level\":2,", stored);
            Assert.Contains("\"coins\":206,", stored);
            Assert.Contains("\"type\":\"update\"", stored);

            // A fresh start pulls the stored info back with one more sync request.
            Host.Start();
            Assert.Equal(before + 3, syncs());
        }
    }

    [Fact]
    public void APullAnsweredWithPlainTextLeavesTheLaunchGoing()
    {
        int port = FreePort();
        using (var listener = new HttpListener())
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The background loop answers every request with an HTML page. Once the listener is
            // disposed, GetContext throws and the loop ends in the catch.
            System.Threading.Tasks.Task.Run(() =>
            {
                var page = System.Text.Encoding.UTF8.GetBytes("<html>down for maintenance</html>");
                try { for (;;) { var c = listener.GetContext(); c.Response.OutputStream.Write(page, 0, page.Length); c.Response.Close(); } }
                catch (Exception) { }
            });
            Environment.SetEnvironmentVariable("STANDIN_HOSTS", "sync.example=127.0.0.1:" + port);
            Launch();
            Assert.Equal(SceneType.Home, Screen);
        }
    }

    [Fact]
    public void TheBannerShowsPastItsLevelAndLiftsTheTray()
    {
        PlayLevels(3);
        Do("tap Next", "wait 4");
        Assert.True(AdController.Instance.ShouldShowBannerAD);
        Assert.Contains("Ad SDK stand-in: banner loaded", Engine.Log);
        var tray = GameObject.Find("UICanvas/PlayView/LetterTray").transform as RectTransform;
        // The tray is lifted to the banner height minus 32.5.
        Assert.Equal(AdManager.Instance.UIBannerAdHeight - 32.5f, tray.anchoredPosition.y, 3);
    }

    [Fact]
    public void InterstitialsFollowTheLevelAndEveryLevelRules()
    {
        PlayLevels(2);
        Do("wait 2");
        // No interstitial has shown after level 2. One shows after level 3, and after level 4 the
        // count is still one.
        Assert.Equal(0, GameData.GetFulladCnt());
        Do("tap Next");
        foreach (var w in LevelWords[2]) Do("swipe " + w);
        Do("wait 2");
        Assert.Equal(1, GameData.GetFulladCnt());
        Do("tap Next");
        foreach (var w in LevelWords[3]) Do("swipe " + w);
        Do("wait 2");
        Assert.Equal(1, GameData.GetFulladCnt());
    }

    [Fact]
    public void ResumeShowsThePauseAdButNotTheFirstTimeNorOnTheAdsOwnResume()
    {
        Launch();
        // The first pause/resume shows no ad. Each later pair shows one, with the count going 0,
        // 1, 2.
        Do("pause", "resume");
        Assert.Equal(0, GameData.GetFulladCnt());
        Do("pause", "resume");
        Assert.Equal(1, GameData.GetFulladCnt());
        Assert.Contains("PauseAd:true", Engine.Log);
        Do("pause", "resume");
        Assert.Equal(2, GameData.GetFulladCnt());
    }

    [Fact]
    public void TheRewardVideoPaysItsCoinsInPlay()
    {
        PlayLevels(1);
        Do("tap Next", "wait 3");
        Assert.True(GameObject.Find("VideoIcon") != null);
        float before = Coins;
        Do("tap VideoIcon", "wait 2");
        Assert.Equal(before + GameConfig.Instance.VideoRewardCoins, Coins);
        Do("tap VideoIcon", "wait 2");
        Assert.Equal(before + 2 * GameConfig.Instance.VideoRewardCoins, Coins);
    }

    [Fact]
    public void RemovingAdsStopsBannerAndInterstitials()
    {
        PlayLevels(3);
        Do("tap GotIt", "tap Shop");
        // Without this approval the store reports PaymentDeclined, and ads would not be removed.
        StandInStore.ApproveNextPurchase();
        Do("tap Buy 0", "wait 2");
        Assert.Contains("Ad SDK stand-in: banner hidden", Engine.Log);
        Assert.False(AdController.Instance.ShouldShowBannerAD);
        Assert.False(AdController.Instance.ShouldShowInterstitalAD);
        Do("pause", "resume", "pause", "resume");
        // The count stays 1 after two more pause/resume pairs, so interstitials stop once ads are
        // removed.
        Assert.Equal(1, GameData.GetFulladCnt());
    }

    [Fact]
    public void PauseSchedulesRemindersWithAnUnmatchedWordAndResumeCancelsThem()
    {
        PlayLevels(1);
        Do("tap Next", "swipe RAT", "pause");
        // Pausing schedules three reminders. The second names one of the level's unmatched words.
        Assert.Equal(3, NotificationManager.Scheduled.Count);
        Assert.Matches("^Can you find the word (ART|TAR)\\?$", NotificationManager.Scheduled[1].Message);
        Do("resume");
        Assert.Empty(NotificationManager.Scheduled);

        // With notifications switched off, pausing schedules none.
        GameSetting.Instance.NotificaitonOn = false;
        Do("pause");
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void InterstitialsWaitOutTheTimeRestrictionAndRemindersSkipTheLastFiveLevels()
    {
        Launch();
        GameData.TrySetLastPlayingLevelOrder(30);
        Assert.True(AdController.Instance.ShouldShowInterstitalAD);
        // The last interstitial time is stored as a DateTime.ToBinary string. Ten seconds ago
        // blocks an interstitial, and 100 seconds ago allows one.
        PlayerPrefs.SetString("last_Show_Interstital_Time_Key", System.DateTime.Now.AddSeconds(-10).ToBinary().ToString());
        Assert.False(AdController.Instance.ShouldShowInterstitalAD);
        PlayerPrefs.SetString("last_Show_Interstital_Time_Key", System.DateTime.Now.AddSeconds(-100).ToBinary().ToString());
        Assert.True(AdController.Instance.ShouldShowInterstitalAD);

        // At five levels before the last, SendNotice schedules nothing. At six levels before the
        // last it schedules one reminder.
        GameData.TrySetLastPlayingLevelOrder(LevelData.Instance.allLevelsData.Count - 5);
        AccessAndroidNotification.Instance.SendNotice();
        Assert.Empty(NotificationManager.Scheduled);
        GameData.TrySetLastPlayingLevelOrder(LevelData.Instance.allLevelsData.Count - 6);
        AccessAndroidNotification.Instance.SendNotice();
        Assert.Single(NotificationManager.Scheduled);
    }
}
