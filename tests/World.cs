using System;
using System.IO;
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
    }

    public void Dispose()
    {
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
