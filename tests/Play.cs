using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game in a fresh save folder, with the engine's and the game's statics reset,
/// and plays it through the example's own commands, on the engine's clock.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "jetpack-tests-" + Guid.NewGuid());

    protected Play()
    {
        Game.RealTime = false;
        SoundManager.IsSound = SoundManager.IsMusic = true;
        Static.IsTilt = false;
        LanguageManager.Instance.ChangeLanguage("en");
        Start();
    }

    public void Dispose() => Directory.Delete(Folder, true);

    protected void Start(RuntimePlatform platform = RuntimePlatform.WindowsEditor) => Game.Start(platform, Folder);

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Game.Do(command);
    }

    protected static T Get<T>(string name) => Game.Find(name).GetComponent<T>();
    protected static bool Active(string name) => Game.Find(name).activeSelf;
    protected static string Text(string name) => Get<Text>(name)?.text ?? Get<TMP_Text>(name).text;
    protected static SavedItems Db => Get<JetpackXmlManager>("DataLoader").JetpackDB;
    protected string SaveFile => Path.Combine(Folder, "Assets", "StreamingAssets", "Data.Db");
    /// <summary>Plutonium, lives and spins after each slot's prize, from none, one life and two spins.</summary>
    protected static readonly Dictionary<string, (int, int, int)> Prizes = new Dictionary<string, (int, int, int)>
    {
        ["SpinPU7"] = (7, 1, 2), ["SpinPU10"] = (10, 1, 2), ["SpinPU15"] = (15, 1, 2), ["SpinPU20"] = (20, 1, 2), ["SpinPU50"] = (50, 1, 2),
        ["SpinLife+1"] = (0, 2, 2), ["SpinLife+2"] = (0, 3, 2), ["SpinLife+3"] = (0, 4, 2), ["SpinLife+5"] = (0, 5, 2), ["Spin+2"] = (0, 1, 3),
    };

    /// <summary>The tag of the slot under the pointer.</summary>
    protected static string Prize => Game.Find("Wheel").transform.Cast<Transform>().OrderBy(slot => Math.Abs(slot.position.x) + Math.Abs(slot.position.y - 100)).First().gameObject.tag;

    protected static string Log(params string[] commands)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { Do(commands); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
