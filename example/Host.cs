// The host: plays Unity's part for the game. It builds the scenes (Scenes.cs), steps frames on the
// engine stand-in, runs the player's commands and prints the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    static Dictionary<FieldInfo, object> initialStatics;
    static int printedLog;

    /// <summary>A fresh world: no objects, clock at 0, the game's statics as at program start, then the loading scene.</summary>
    public static void Start()
    {
        ResetWorld();
        Engine.LoadSceneNow("Scene/loading");
        Settle();
    }

    public static void ResetWorld()
    {
        RestoreStatics();
        Engine.Reset();
        Engine.SceneBuilder = Scenes.Build;
        Resources.Provider = Scenes.LoadAsset;
        Engine.OnFrame += Scenes.Observe;
        printedLog = 0;
    }

    /// <summary>The game's static fields go back to their values at program start (collections copied).</summary>
    static void RestoreStatics()
    {
        var types = typeof(GameConfig).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition).ToList();
        types.AddRange(types.Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(SingleInstance<>)).Select(t => t.BaseType).ToList());
        var fields = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<")).ToList();
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (var f in fields) initialStatics[f] = Copy(f.GetValue(null));
        }
        foreach (var kv in initialStatics) kv.Key.SetValue(null, Copy(kv.Value));
    }
    static object Copy(object v)
    {
        if (v is Array a) return a.Clone();
        if (v != null && v.GetType().IsGenericType && (v is IList || v is IDictionary)) return Activator.CreateInstance(v.GetType(), v);
        return v;
    }

    /// <summary>Runs frames until nothing more is due within a second of simulated time (at most maxSeconds).</summary>
    public static void Settle(float maxSeconds = 30f)
    {
        double end = Time.timeAsDouble + maxSeconds;
        for (int i = 0; i < 3; i++) Step();
        while (!Engine.QuitRequested && Time.timeAsDouble < end
            && (Time.frameCount - Engine.SceneLoadFrame < 3 || Engine.Busy(1.0, DG.Tweening.DOTween.AnyFiniteTweenRunning))) Step();
    }
    static WordDictionary waitedFor;
    /// <summary>A frame, after waiting once per WordDictionary for its thread (started in Awake) to fill its tables and the interface text:
    /// a device's frame takes long enough for that, while simulated frames here follow each other at once.</summary>
    static void Step()
    {
        var dictionary = SingleInstance<WordDictionary>.Instance;
        if (dictionary != null && dictionary != waitedFor)
        {
            waitedFor = dictionary;
            System.Threading.SpinWait.SpinUntil(() => GameData.language_need_more_coins != null, 10000);
        }
        Engine.Step();
    }

    /// <summary>Runs one command line.</summary>
    public static void Command(string line)
    {
        var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0].ToLowerInvariant())
        {
            case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "tap": Tap(arg); break;
            case "swipe": Swipe(arg); break;
            case "back": Input.PressKey(KeyCode.Escape); break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); break;
            case "quit": Engine.Broadcast("OnApplicationQuit", null); Engine.QuitRequested = true; return;
            default: Engine.AddLog("unknown command: " + line); return;
        }
        Settle();
    }

    /// <summary>Clicks the active, interactable button of that name (or the button showing a label of that name),
    /// unless it belongs to a menu button that has left the screen.</summary>
    public static void Tap(string name)
    {
        Func<GameObject, bool> named = g => g.activeInHierarchy && string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase);
        var buttons = Engine.AllObjects().Where(named).Select(g => g.GetComponent<Button>() ?? g.GetComponentInParent<Button>())
            .Where(b => b != null && b.interactable && b.isActiveAndEnabled && OnScreen(b.transform));
        var button = buttons.FirstOrDefault();
        if (button == null) { Engine.AddLog("no button " + name + " on screen"); return; }
        UnityEngine.EventSystems.EventSystem.PointerOverUI = true;
        button.Click();
        Engine.Step();
        UnityEngine.EventSystems.EventSystem.PointerOverUI = false;
    }
    static bool OnScreen(Transform t)
    {
        var menu = t.GetComponentInParent<UIViewAnimatableButton>();
        return menu == null || menu.didEnter;
    }

    /// <summary>Presses the first tray letter, drags over the rest and lifts. A repeated letter takes the next
    /// tray cell with that letter; '<' drags back onto the letter before the last.</summary>
    public static void Swipe(string letters)
    {
        var cells = Scenes.Main.TrayLetters == null ? new List<WordGestureReceiver>()
            : Scenes.Main.TrayLetters.GetComponentsInChildren<WordGestureReceiver>().ToList();
        var path = new List<WordGestureReceiver>();
        var selected = new List<WordGestureReceiver>();
        foreach (char ch in letters.ToUpperInvariant())
        {
            if (ch == '<')
            {
                if (selected.Count < 2) continue;
                path.Add(selected[selected.Count - 2]);
                selected.RemoveAt(selected.Count - 1);
                continue;
            }
            var cell = cells.FirstOrDefault(c => !selected.Contains(c) && c.letterText.text == ch.ToString());
            if (cell == null) { Engine.AddLog("no tray letter " + ch); return; }
            selected.Add(cell);
            path.Add(cell);
        }
        if (path.Count == 0) return;
        Input.PressMouse(path[0].transform.position);
        Engine.CallMessage(path[0], "OnMouseDown", null);
        Engine.Step();
        foreach (var cell in path.Skip(1))
        {
            Input.MoveMouse(cell.transform.position);
            Engine.CallMessage(cell, "OnMouseEnter", null);
            Engine.Step();
        }
        Input.ReleaseMouse(path[path.Count - 1].transform.position);
        Engine.Step();
    }

    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine("== scene: " + Engine.LoadedScene + "  (t=" + Time.time.ToString("0.0") + "s)");
        if (Engine.LoadedScene == "Scene/main") Scenes.PrintMain(sb);
        if (Scenes.Seen.Count > 0) sb.AppendLine("  seen: " + string.Join("; ", Scenes.Seen));
        Scenes.Seen.Clear();
        for (; printedLog < Engine.Log.Count; printedLog++) sb.AppendLine("  log: " + Engine.Log[printedLog]);
        if (Engine.ExceptionCount > 0) sb.AppendLine("  exceptions so far: " + Engine.ExceptionCount);
        return sb.ToString();
    }
}
