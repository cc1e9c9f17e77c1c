using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Each test starts from a fresh world: its own PlayerPrefs folder, no server, English.</summary>
public abstract class World : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "wordgame-test-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Environment.SetEnvironmentVariable("STANDIN_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("STANDIN_HOSTS", null);
        Environment.SetEnvironmentVariable("STANDIN_LANGUAGE", null);
        Environment.SetEnvironmentVariable("STANDIN_LOCALE", null);
    }

    /// <summary>No test may end with an exception logged by a script.</summary>
    public void Dispose()
    {
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
        Xunit.Assert.Equal(0, Engine.ExceptionCount);
    }

    /// <summary>Puts a downloaded config (the bundled one, changed) where GameConfig reads it first.</summary>
    protected void WriteOnlineConfig(Action<System.Text.Json.Nodes.JsonNode> change)
    {
        var node = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Data/newword.json")));
        change(node);
        Directory.CreateDirectory(DataPath);
        File.WriteAllText(Path.Combine(DataPath, "config_online.json"), node.ToJsonString());
    }

    /// <summary>The words of levels 1 to 5 in Data/usl.</summary>
    protected static readonly string[][] LevelWords =
    {
        new[] { "DOG", "GOD" }, new[] { "ART", "RAT", "TAR" }, new[] { "TEA", "EAT", "ATE" },
        new[] { "STOP", "POTS", "TOP", "SPOT" }, new[] { "NEST", "NET", "TEN", "SENT" },
    };

    /// <summary>Runs the player's commands through the host, as typed in the example.</summary>
    protected static void Do(params string[] commands) { foreach (var c in commands) Host.Command(c); }

    /// <summary>Launches the game and closes the daily reward that a first launch of the day shows.</summary>
    protected static void Launch()
    {
        Host.Start();
        if (UIViewController.Instance.currentPresendingViewObjectStack.Count > 0) Do("back");
    }

    /// <summary>Launches, taps Play and plays levels 1..n (tapping Next after each but the last).</summary>
    protected static void PlayLevels(int n)
    {
        Launch();
        Do("tap Play");
        for (int level = 1; level <= n; level++)
        {
            foreach (var word in LevelWords[level - 1]) Do("swipe " + word);
            if (level < n) Next();
        }
    }

    /// <summary>Taps Next and closes any popup that opens on the next level (the rate popup, the offer).</summary>
    protected static void Next()
    {
        Do("tap Next", "wait 1");
        while (UIViewController.Instance.currentPresendingViewObjectStack.Count > 0) Do("back");
    }

    protected static SceneType Screen { get { return ApplicationSceneManager.Instance.PresentingSceneFSM.type; } }
    protected static float Coins { get { return GameData.Instance.CoinBalance; } }

    /// <summary>The grid's revealed letters, row by row ('_' hidden, ' ' no cell).</summary>
    protected static string Grid
    {
        get
        {
            var level = Scenes.Main.Grid.LevelData;
            return string.Join("/", Enumerable.Range(0, level.rowLength).Select(y => new string(Enumerable.Range(0, level.columnLength).Select(x =>
            {
                GameObject o;
                if (!Scenes.Main.Grid.levelCellDic.TryGetValue(new Coordinate2D { x = x, y = y }, out o)) return ' ';
                var cell = o.GetComponent<GameLetterGridCell>();
                return cell.isReveal ? cell.Letter[0] : '_';
            }).ToArray())));
        }
    }
}
