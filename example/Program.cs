// The start: plays the engine's part and no more. It shows the title scene, then the game scene, runs
// frames in real time (about 60 a second) and reads the player's commands, one a line.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// The scene that commands act on; after any frame in which Engine.level is non-null, it is
    /// replaced by a freshly built game scene.
    /// </summary>
    static Scene scene;
    /// <summary>
    /// Input steps queued by drag, tap and key, with one step played per frame, so that a press, a
    /// move and a release land on separate frames.
    /// </summary>
    static readonly Queue<Action> frames = new Queue<Action>();
    /// <summary>
    /// Clock time, in seconds, before which no new command is read. The wait command sets it, and
    /// frames keep running meanwhile.
    /// </summary>
    static double waitUntil;

    static void Main()
    {
        var data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "DoveGame");
        Engine.Boot(data);
        Console.WriteLine("save file: " + Path.Combine(data, "save.dat"));
        scene = Scene.Title();
        // Console.ReadLine blocks, so lines are read on a background thread and frames keep
        // running while no input comes. CompleteAdding at the end of input lets the loop below
        // stop. IsBackground keeps a blocked read from holding the process open after quit.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        double last = 0;
        while (!Engine.quit)
        {
            double now = clock.Elapsed.TotalSeconds;
            // A new command is read only once the previous command's queued steps have all played
            // and any wait has passed, so each command acts on the state the previous one left.
            if (frames.Count == 0 && now >= waitUntil)
            {
                // The line is split into at most three words, so the last word keeps its spaces.
                // For example, "type CouponInput ab cd" gives type, CouponInput and "ab cd".
                if (lines.TryTake(out var line)) Run(line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries), now);
                else if (lines.IsCompleted) break;
            }
            if (frames.Count > 0) frames.Dequeue()();
            // The frame gets the seconds since the previous frame. The first frame gets the whole
            // time since the clock started, because last begins at 0.
            Engine.Frame((float)(now - last));
            last = now;
            if (Engine.level != null) scene = Scene.Game();
            foreach (var message in Engine.log) Console.WriteLine(message);
            Engine.log.Clear();
            // Sleeps for what is left of a 1/60 s frame counted from now, and never for less than
            // zero. For example, if now is 2.000 and the work ends at 2.010, it sleeps (2.01667 −
            // 2.010) × 1000, which truncates to 6 ms.
            Thread.Sleep(Math.Max(0, (int)((now + 1.0 / 60 - clock.Elapsed.TotalSeconds) * 1000)));
        }
        Console.WriteLine("bye");
    }

    static void Run(string[] words, double now)
    {
        if (words.Length == 0) return;
        string Arg(int i) => words.Length > i ? words[i] : "";
        // The key is the command plus its argument count. For example, "drag 0 3" becomes drag/2.
        // Because of the split limit, the count is 0, 1 or 2.
        switch (words[0] + "/" + (words.Length - 1))
        {
            // The two words are joined without a space, so "click Item 3" presses the button named
            // Item3.
            case "click/1": case "click/2": Say(scene.Click(Arg(1) + Arg(2))); break;
            case "type/2": Say(scene.Type(words[1], words[2])); break;
            case "drag/2":
                // The count is 0 when no game scene is loaded, so every index is refused there.
                int count = scene.PF?.doveList.Count ?? 0;
                if (int.TryParse(words[1], out int i) && int.TryParse(words[2], out int j) && i >= 0 && j >= 0 && i < count && j < count)
                    foreach (var frame in scene.Drag(i, j)) frames.Enqueue(frame);
                else Say("no such doves");
                break;
            case "tap/2":
                if (float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y) && scene.PF != null)
                    foreach (var frame in scene.Tap(x, y)) frames.Enqueue(frame);
                else Say("tap X Y, on the game screen");
                break;
            case "key/1":
                if (words[1] == "escape") frames.Enqueue(() => Input.Press(KeyCode.Escape));
                else Say("key escape");
                break;
            case "wait/1":
                if (double.TryParse(words[1], out double seconds)) waitUntil = now + seconds;
                else Say("wait SECONDS");
                break;
            case "show/0": Show(); break;
            case "show/1": Say(Show(words[1])); break;
            case "buttons/0":
                // Lists only the buttons that Scene.Click would accept as shown. A button that
                // cannot be pressed is marked (off).
                foreach (var b in scene.buttons.Where(b => b.Value.gameObject.activeInHierarchy && b.Value.GetComponent<Image>()?.raycastTarget != false))
                    Console.WriteLine(b.Key + (b.Value.interactable ? "" : " (off)"));
                break;
            case "quit/0": Engine.quit = true; break;
            default: Say("commands: click NAME [arg], type NAME TEXT, drag I J, tap X Y, key escape, wait SECONDS, show [COMPONENT], buttons, quit"); break;
        }
    }

    static void Say(string message)
    {
        if (message != null) Console.WriteLine(message);
    }

    /// <summary>
    /// Any text with full red and no green is marked red, whatever its blue.
    /// </summary>
    static string Shown(Text t) => t.text + (t.color.r == 1f && t.color.g == 0f ? " (red)" : "");

    static void Show()
    {
        // The title scene has no Prefs, so only the fade alpha is printed for it.
        if (scene.title != null)
        {
            Console.WriteLine($"title: fade {GUI.color.a:0.00}");
            return;
        }
        var PF = scene.PF;
        Console.WriteLine($"feathers {Shown(PF.coinText)}  dia {Shown(PF.diaText)}  food {Shown(PF.foodText)}  doves {Shown(PF.doveCountTxt)}");
        if (PF.secondText.gameObject.activeSelf) Console.WriteLine(PF.secondText.text);
        for (int i = 0; i < PF.doveList.Count; i++)
        {
            var dove = PF.doveList[i];
            // Prints each dove's tag, its 2D position, and the sprite name of its dove_0 child,
            // which Scene.BuildGame gives every dove prefab.
            Console.WriteLine($"  {i}: {dove.tag} at {(Vector2)dove.transform.position} {dove.GetComponent<DoveEat>().dove_0.GetComponent<SpriteRenderer>().sprite.name}");
        }
        Console.WriteLine(PF.eggPrefab.activeSelf ? $"egg at {(Vector2)PF.eggTr.position}, {PF.eggPrefab.GetComponent<SpriteRenderer>().sprite?.name}" : "no egg");
        Console.WriteLine("shown: " + string.Join(", ", scene.panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        var music = PF.SM.GetComponent<AudioSource>();
        Console.WriteLine($"music {music.clip.name} {(music.isPlaying ? "playing" : "paused")}, effects {(PF.SM.SFXAS.mute ? "muted" : "on")}, last {PF.SM.SFXAS.lastShot?.name}" + (Time.timeScale == 0 ? ", time stopped" : ""));
    }

    // a behaviour's texts, buttons, images, objects and numbers
    static string Show(string name)
    {
        // The keys are the type names that Scene.Add registered, for example Prefs or GoldItem.
        if (!scene.behaviours.TryGetValue(name, out var b)) return "no component " + name + "; there are " + string.Join(", ", scene.behaviours.Keys);
        Console.WriteLine($"{b.gameObject.name} {(b.gameObject.activeInHierarchy ? "shown" : "hidden")} at {b.transform.position}, rotation {b.transform.eulerAngles}");
        // DeclaredOnly keeps the listing to the behaviour's own class and leaves out inherited
        // fields.
        foreach (var field in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            var value = field.GetValue(b);
            // Inside an array a string becomes null, and so does any value Describe cannot show.
            // Either one hides the whole field, and an empty array is skipped because of Any.
            var items = value is Array a ? a.Cast<object>().Select(v => v is string ? null : Describe(v)) : new[] { Describe(value) };
            if (items.All(s => s != null) && items.Any()) Console.WriteLine($"  {field.Name}: {string.Join(" | ", items)}");
        }
        return null;
    }

    /// <summary>
    /// Returns null for every type it cannot print, which keeps that field out of the listing.
    /// Obscured numbers print the value they hold.
    /// </summary>
    static string Describe(object value) => value switch
    {
        Text t => $"\"{Shown(t).Replace("\n", "\\n")}\"",
        Button b => b.interactable ? "on" : "off",
        Image i => (i.sprite != null ? i.sprite.name : i.color.ToString()) + (i.fillAmount < 1f ? $" filled {i.fillAmount:0.00}" : ""),
        GameObject o => o.name + (o.activeInHierarchy ? " shown" : " hidden"),
        RectTransform r => $"{r.sizeDelta.x:0}x{r.sizeDelta.y:0}",
        string s => s,
        null => null,
        _ when value.GetType().IsPrimitive || value.GetType().Namespace == "CodeStage.AntiCheat.ObscuredTypes" => value.ToString(),
        _ => null,
    };
}
