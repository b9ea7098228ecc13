/*
 * Drives the game from text commands. Start points Application at the save folders, registers the
 * scenes, loads MainMenu and runs one frame; Main then reads lines until input ends or "quit"
 * arrives. Do works in four steps: it snapshots a one-line description of every object, acts on
 * the command, runs a zero-length frame, and returns only the lines that differ from the snapshot.
 * State lists objects by walking each root and its children through Tree, and Describe turns each
 * into text, so the output shows what components display rather than their private fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part on the stand-in from stubs/. It loads MainMenu, runs the engine's
/// frames, and takes the player's commands, one a line, from standard input.
/// </summary>
public static class Game
{
    /// <summary>
    /// Wait advances the engine in steps of this size, so "wait 1" runs 50 frames.
    /// </summary>
    const float FrameTime = 0.02f;
    /// <summary>wait sleeps in real time, so that the save's DateTime clocks move too.</summary>
    public static bool RealTime = true;

    /// <summary>
    /// An optional first argument must be a RuntimePlatform member name, or Enum.Parse throws; the
    /// save folder is "save" under the current directory.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.WindowsEditor, Path.GetFullPath("save"));
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + "; commands: click, enable, disable, set, push, wait, load, show, quit");
        string line;
        // End of input (null) also ends the loop, and a blank line prints nothing because Do
        // returns an empty list for it.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            foreach (string change in Do(line)) Console.WriteLine(change);
    }

    /// <summary>The platform that the stand-in reports, and the folder that holds the save.</summary>
    public static void Start(RuntimePlatform platform, string folder)
    {
        // These are set before the first scene loads, so scripts that read the paths in Awake or
        // Start already see them.
        Application.platform = platform;
        Application.dataPath = Path.Combine(folder, "Assets");
        Application.persistentDataPath = Path.Combine(folder, "persistent");
        // CreateDirectory does nothing when the folder already exists, so repeated starts on the
        // same save folder are fine.
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "StreamingAssets"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // One frame with zero delta time, as Do runs after each command, so the first command
        // meets a scene that has already run once.
        Engine.Frame(0);
    }

    /// <summary>Runs one command and a frame, and returns what it changed (show: the state).</summary>
    public static List<string> Do(string line)
    {
        // Runs of spaces count as one: w[0] is the verb and w[1] is usually the object name.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return new List<string>();
        // For wait and load, w[1] is a number or a scene name and the looked-up target is ignored.
        GameObject target = w.Length > 1 ? Find(w[1]) : null;
        // show runs no frame and reports no change: with no name it lists the whole scene, and an
        // unknown name is reported.
        if (w[0] == "show") return w.Length > 1 && target == null ? new List<string> { "no object " + w[1] } : State(target);
        string scene = SceneManager.GetActiveScene().name;
        // Taken before the command acts, so the final diff contains only what the command and its
        // frame changed.
        List<string> before = State();
        try
        {
            // Checked in order: wait and load need one argument; any other verb must be one of the
            // five and name an existing object; click sends w[2] as a message with an optional
            // w[3] argument; push sets only the vertical velocity and needs a Rigidbody2D;
            // anything else that fails these gets "cannot". Numbers parse with the invariant
            // culture, so "0.5" works under any locale.
            if (w[0] == "wait" && w.Length > 1) Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
            else if (w[0] == "load" && w.Length > 1) SceneManager.LoadScene(w[1]);
            else if (!new[] { "click", "enable", "disable", "set", "push" }.Contains(w[0]) || w.Length < 2) return new List<string> { "unknown command: " + line };
            else if (target == null) return new List<string> { "no object " + w[1] };
            else if (w[0] == "click" && w.Length > 2) target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
            else if (w[0] == "enable" || w[0] == "disable") target.SetActive(w[0] == "enable");
            else if (w[0] == "set" && w.Length > 2) Set(target, w[2]);
            else if (w[0] == "push" && w.Length > 2 && target.GetComponent<Rigidbody2D>() != null)
                target.GetComponent<Rigidbody2D>().velocity = new Vector2(0, float.Parse(w[2], CultureInfo.InvariantCulture));
            else return new List<string> { "cannot " + line };
        }
        catch (FormatException)
        {
            // float.Parse, bool.Parse and Set's own throw for a control that is neither slider nor
            // toggle all end here, and no frame is run.
            return new List<string> { "not a value: " + line };
        }
        // Lets the scripts react to the change before the new state is read.
        Engine.Frame(0);
        // After a scene change every object is new, so a diff would list everything; instead it
        // reports the scene name and the DataLoader line that shows the save.
        if (SceneManager.GetActiveScene().name != scene)
            return new List<string> { "scene " + SceneManager.GetActiveScene().name }.Concat(State().Where(l => l.StartsWith("DataLoader"))).ToList();
        // Except is a set difference: lines unchanged since before are dropped, and objects that
        // vanished are not reported. Example: if the Plutonium text goes from "10" to "40", only
        // the "40" line comes back.
        return State().Except(before).Select(l => "  " + l).ToList();
    }

    /// <summary>
    /// Writes the value directly, then, if Scenes registered a handler under the control's name,
    /// sends that method to the handler's object, so the script reacts as it would to
    /// onValueChanged.
    /// </summary>
    static void Set(GameObject control, string value)
    {
        // A Slider wins when an object has both a slider and a toggle.
        if (control.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (control.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
        else throw new FormatException();
        if (Scenes.OnValueChanged.TryGetValue(control.name, out var handler)) handler.target.SendMessage(handler.method);
    }

    /// <summary>
    /// Rounds to whole frames with Math.Round's default to-even rule: 0.05 s gives 2.5, which
    /// becomes 2 frames; 0.03 s gives 1.5, which also becomes 2. Anything under 0.01 s runs no
    /// frame.
    /// </summary>
    static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Engine.Frame(FrameTime);
            // 20 ms of sleep per frame keeps the wall clock in step with game time; setting
            // RealTime false skips it.
            if (RealTime) Thread.Sleep((int)(FrameTime * 1000));
        }
    }

    /// <summary>An object of the scene by name, active or not.</summary>
    public static GameObject Find(string name) => SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(Tree).FirstOrDefault(o => o.name == name);

    /// <summary>
    /// Depth-first, parent before children, and inactive objects are included.
    /// </summary>
    static IEnumerable<GameObject> Tree(GameObject o) => new[] { o }.Concat(o.transform.Cast<Transform>().SelectMany(child => Tree(child.gameObject)));

    /// <summary>A line an object: its path, active flag and what its components show.</summary>
    static List<string> State(GameObject root = null) =>
        (root == null ? SceneManager.GetActiveScene().GetRootGameObjects() : new[] { root }).SelectMany(Tree).Select(Describe).ToList();

    /// <summary>
    /// Builds "Root/Child/Name: part, part"; the path comes from walking up the parents.
    /// </summary>
    static string Describe(GameObject o)
    {
        var parts = new List<string>();
        string path = o.name;
        for (Transform t = o.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
        if (!o.activeSelf) parts.Add("off");
        if (o.GetComponent<Text>() is Text text) parts.Add("\"" + text.text + "\"" + Tint(text.color));
        if (o.GetComponent<TMP_Text>() is TMP_Text tmp) parts.Add("\"" + tmp.text + "\"" + Tint(tmp.color));
        if (o.GetComponent<Button>() is Button button && !button.interactable) parts.Add("not interactable");
        // "0.##" prints 0.5 as "0.5" and 1 as "1".
        if (o.GetComponent<Image>() is Image image) parts.Add("fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + Tint(image.color));
        if (o.GetComponent<Slider>() is Slider slider) parts.Add("value " + slider.value);
        if (o.GetComponent<Toggle>() is Toggle toggle) parts.Add("isOn " + toggle.isOn);
        // Only a non-zero z angle is shown, taken modulo 360 and rounded to whole degrees.
        if (o.transform.localEulerAngles.z % 360 != 0) parts.Add("angle " + (o.transform.localEulerAngles.z % 360).ToString("0", CultureInfo.InvariantCulture));
        if (o.GetComponent<SpriteRenderer>() is SpriteRenderer renderer && renderer.sprite != null) parts.Add("sprite " + renderer.sprite.name);
        if (o.GetComponent<ParticleSystem>() is ParticleSystem particles) parts.Add(particles.isPlaying ? "playing" : "stopped");
        if (o.tag != "Untagged") parts.Add("tag " + o.tag);
        // Position is shown only for objects with a collider; adding 0.0 turns a rounded -0 into
        // +0, so -0.3 prints as "0" rather than "-0".
        if (o.GetComponent<Collider2D>() != null) parts.Add(string.Format(CultureInfo.InvariantCulture, "at ({0:0}, {1:0})", Math.Round(o.transform.position.x) + 0.0, Math.Round(o.transform.position.y) + 0.0));
        // Only the vertical speed is printed.
        if (o.GetComponent<Rigidbody2D>() is Rigidbody2D body) parts.Add("speed " + body.velocity.y + (body.isKinematic ? ", kinematic" : ""));
        // ?. prints an empty name when a mixer has no current snapshot.
        if (o.GetComponent<SoundManager>() is SoundManager sound) parts.Add("mix " + sound.UiShot.audioMixer.snapshot?.name + ", music " + sound.MusicOn.audioMixer.snapshot?.name);
        // The cast truncates, so 12.9 s shows as 12.
        if (o.GetComponent<Static>() is Static clock) parts.Add("play time " + (int)clock.PlayTime);
        if (o.GetComponent<JetpackXmlManager>() is JetpackXmlManager save && save.JetpackDB != null) parts.Add(Describe(save.JetpackDB));
        return path + (parts.Count > 0 ? ": " + string.Join(", ", parts) : "");
    }

    /// <summary>
    /// Colours are compared by their text, and white prints nothing.
    /// </summary>
    static string Tint(Color color) => color.ToString() == Color.white.ToString() ? "" : " " + color;

    /// <summary>
    /// Owned jetpacks are listed by index: if entries 0 and 3 have PurchaseStat set, it prints "[0
    /// 3]".
    /// </summary>
    static string Describe(SavedItems db) =>
        "plutonium " + db.Energy.Plotonium + ", lives " + db.Lives.NumberOfLives + ", spins " + db.Spins + ", ad spins " + db.Settings.SpinVideoAdsLeft +
        ", jetpack " + db.InUse + " of owned [" + string.Join(" ", db.list.Select((j, i) => j.PurchaseStat ? i : -1).Where(i => i >= 0)) + "]" +
        ", language " + db.Settings.Language + ", best altitude " + db.Score.BestAltitude + ", stars [" + string.Join(" ", db.Level.Select(l => l.StarScore)) + "]" +
        ", plays " + db.Settings.NumberOfPlays + ", tilt " + db.Settings.IsTilt;
}
