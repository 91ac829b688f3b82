using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as host/ does on a fresh save folder and runs its frames
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test gets its own temp save folder, so saves never carry over between tests; Dispose
    /// removes it with everything in it.
    /// </summary>
    protected readonly string Save = Path.Combine(Path.GetTempPath(), "huangcun-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Errors and exceptions logged since the last launch
    /// </summary>
    protected readonly List<string> Errors = new List<string>();

    /// <summary>
    /// Starts the game as a new process would; with firstGame false the save says the game was started before
    /// </summary>
    protected void Launch(bool firstGame = true)
    {
        // An existing Setting file is kept as it is; only a missing one is written, with FirstGame
        // set to "1".
        if (!firstGame && !File.Exists(Path.Combine(Save, "Setting")))
        {
            Directory.CreateDirectory(Save);
            Dictionary<string, string> setting = new Dictionary<string, string> { { "FirstGame", "1" } };
            File.WriteAllText(Path.Combine(Save, "Setting"), JsonUtility.ToJson(new SerializationDictionary<string, string>(setting)));
        }
        // These statics keep their values across launches in one process, so they are reset before
        // every boot.
        GameDataManager.DeleteMissionDic();
        GameDataManager.SaveTime = GameDataManager.OtherOpen = GameDataManager.HasEndGame = AdManager.IsBuyAd = false;
        Errors.Clear();
        Boot.Start(Save);
        Application.logMessageReceived += (condition, stack, type) =>
        {
            // Warnings and plain logs are ignored; only errors and exceptions reach Errors.
            if (type == LogType.Error || type == LogType.Exception)
            {
                Errors.Add(condition);
            }
        };
        Run(0.5f);
    }

    /// <summary>
    /// Runs frames of 1/30 s for the given game time
    /// </summary>
    protected static void Run(float seconds)
    {
        // The float sum decides the frame count near the limit: Run(0.1f) runs about three frames,
        // Run(35) about 1050.
        for (float t = 0; t < seconds; t += 1 / 30f)
        {
            EngineHost.Frame(1 / 30f);
        }
    }

    /// <summary>
    /// The value saved under key in a save file of the settings' or a mission's shape, or null
    /// </summary>
    protected string Saved(string file, string key)
    {
        string value;
        // A missing key leaves value null; a missing file throws from File.ReadAllText.
        JsonUtility.FromJson<SerializationDictionary<string, string>>(File.ReadAllText(Path.Combine(Save, file))).ToDictionary().TryGetValue(key, out value);
        return value;
    }

    protected static T Window<T>(WindowName name) where T : WindowBase
    {
        return WindowManager.Instance.GetWindow<T>(name);
    }

    public void Dispose()
    {
        if (Directory.Exists(Save))
        {
            Directory.Delete(Save, true);
        }
    }
}
