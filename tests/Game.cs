using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game scene of the start, on a save file of its own, driven frame by frame.</summary>
public sealed class Game : IDisposable
{
    readonly string dir = Directory.CreateTempSubdirectory("dovegame").FullName;
    public Scene scene;
    public Prefs PF => scene.PF;

    /// <summary>Starts on a save that holds the given key, value pairs.</summary>
    public Game(params object[] save)
    {
        Engine.Boot(dir);
        for (int i = 0; i < save.Length; i += 2)
        {
            var key = (string)save[i];
            if (save[i + 1] is int n) ObscuredPrefs.SetInt(key, n);
            else if (save[i + 1] is long l) ObscuredPrefs.SetLong(key, l);
            else ObscuredPrefs.SetBool(key, (bool)save[i + 1]);
        }
        ObscuredPrefs.Save();
        Start();
    }

    public void Start()
    {
        Engine.Boot(dir);
        Time.wallClock = () => Time.unscaledTime;
        scene = Scene.Game();
        Step(0.1f);
    }

    public void Step(float seconds, float dt = 0.05f)
    {
        for (int n = (int)Math.Ceiling(seconds / dt); n > 0; n--) Engine.Frame(dt);
    }

    public void Click(params string[] names)
    {
        foreach (var name in names) Assert.Null(scene.Click(name));
    }

    public void Play(Action[] frames)
    {
        foreach (var frame in frames)
        {
            frame();
            Engine.Frame(1 / 60f);
        }
    }

    public int Doves(string tag) => PF.doveList.FindAll(d => d.tag == tag).Count;
    public static bool Red(UnityEngine.UI.Text text) => text.color.r == 1f && text.color.g == 0f;

    public void Dispose()
    {
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Directory.Delete(dir, true);
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("Exception"));
    }
}
