using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the player host as a user would, with its own data folder and a movie folder that the
/// saved last folder points the list at: a.mp4 and b.mp4 play, empty.mp4 can't.
/// </summary>
public sealed class Player : IDisposable
{
    readonly string root = Path.Combine(Path.GetTempPath(), "cinema-test-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    PlayerHost host;

    public readonly string Data, Movies;

    public Player()
    {
        Data = Directory.CreateDirectory(Path.Combine(root, "data")).FullName;
        Movies = Directory.CreateDirectory(Path.Combine(root, "movies")).FullName;
        File.WriteAllText(Path.Combine(Movies, "a.mp4"), "movie a");
        File.WriteAllText(Path.Combine(Movies, "b.mp4"), "movie b");
        File.WriteAllText(Path.Combine(Movies, "empty.mp4"), "");
        Save("LastChoosenDirectory2_update123", Movies);
        Application.persistentDataPath = Data;
        Console.SetOut(log);
    }

    /// <summary>A new start of the app on the same folders; waits out the intro.</summary>
    public Player Start(double introWait = 2.5)
    {
        host = new PlayerHost();
        Do("wait " + introWait.ToString(CultureInfo.InvariantCulture));
        return this;
    }

    public string Do(params string[] commands)
    {
        return string.Concat(commands.Select(c => host.Execute(c)));
    }

    public string Log { get { return log.ToString(); } }

    public bool Drawn(string textOrTexture)
    {
        return GUI.calls.Any(c => c.text == textOrTexture);
    }

    /// <summary>Taps the middle of what the last GUI pass drew with this text or picture.</summary>
    public void Tap(string textOrTexture)
    {
        GUI.Call call = GUI.calls.Last(c => c.text == textOrTexture);
        Do(FormattableString.Invariant($"tap {call.rect.x + call.rect.width / 2} {call.rect.y + call.rect.height / 2}"));
    }

    /// <summary>Gaze away, so the menu re-arms, then at the object for that long.</summary>
    public void Gaze(string name, double seconds = 2.5)
    {
        Do("look none", "wait 0.1", "look " + name, "wait " + seconds.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Opens the gaze menu through the Pilot item.</summary>
    public void OpenMenu()
    {
        Gaze("Pilot");
        Assert.True(Obj("ScreenCrash").active);
    }

    /// <summary>From the main menu: the movie list, the file, then the option pictures and Play or Resume.</summary>
    public void Play(string file, params string[] options)
    {
        Tap("chooseMovieTexture");
        Tap(file);
        foreach (string option in options)
            Tap(option);
    }

    public GameObject Obj(string name) { return FrameLoop.Find(name); }

    public T Get<T>(string name) where T : class { return Obj(name).GetComponent<T>(); }

    public MediaPlayerCtrl Video { get { return Get<MediaPlayerCtrl>("VideoPlayer"); } }

    public string Texture(string name) { return Obj(name).renderer.material.mainTexture?.name; }

    public string Url(string file) { return "file://" + Path.Combine(Movies, file); }

    public void Save(string file, params object[] lines)
    {
        File.WriteAllLines(Path.Combine(Data, file), lines.Select(l => l.ToString()));
    }

    public string[] Saved(string file) { return File.ReadAllLines(Path.Combine(Data, file)); }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(root, true);
    }
}
