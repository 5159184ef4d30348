// The engine's part: loads the build's scenes, runs the frames and turns each typed command into the
// player's tap, key, drag or contact, then prints what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MadLevelManager;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host {
    const float FrameTime = 1f / 30;
    /// <summary>
    /// Last printed description per object name. Frames prints only objects that are new or changed
    /// against it, and Start clears it so the first output lists every object.
    /// </summary>
    static Dictionary<string, string> screen = new Dictionary<string, string>();

    static void Main() {
        Print(Start());
        string line;
        // Quit is checked before each read, so the loop ends right after the command that called
        // Application.Quit. A failing command prints its message and the next line is read.
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            try { Print(Run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    static void Print(List<string> lines) { lines.ForEach(Console.WriteLine); }

    /// <summary>Starts the game afresh at scene 0.</summary>
    public static List<string> Start() {
        // Invariant culture makes float.Parse and the "0.00" formats use a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Scenes.Register();
        screen.Clear();
        // This only queues scene 0. Frames builds it at the end of its first frame, then runs one
        // more frame so the new scripts Start and Update.
        SceneManager.LoadScene(0);
        return Frames(0);
    }

    public static List<string> Run(string line) {
        // The rest is split into at most three parts, so a tap argument keeps its spaces: "tap
        // Menu SetSound 0.5" gives Menu, SetSound and 0.5.
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1] : "";
        var args = rest.Split(' ', 3);
        switch (words[0]) {
            case "tap":
                Find(args[0]).SendMessage(args[1], args.Length > 2 ? Arg(args[2]) : null);
                return Frames(0);
            case "set":
                Find(args[0]).GetComponent<Slider>().value = float.Parse(args[1]);
                return Frames(0);
            case "key":
                Input.keys.Add(Enum.Parse<KeyCode>(rest));
                return Frames(0);
            case "drag":
                // Button and axis hold for every frame of the drag: "drag 2 0.5" runs 15 frames
                // with Mouse X at 2.
                Input.mouseButtons[0] = true;
                Input.axes["Mouse X"] = float.Parse(args[0]);
                return Frames(float.Parse(args[1]));
            case "wait":
                return Frames(float.Parse(rest));
            case "level":
                MadLevel.LoadLevelByName(rest);
                return Frames(0);
            case "hit":
                return Hit(Find(rest));
        }
        return new List<string> { "commands: tap OBJECT METHOD [ARG], set OBJECT VALUE, key KEY, drag DX SECONDS, wait SECONDS, level NAME, hit OBJECT" };
    }

    /// <summary>An object of the scene by name, shown or not.</summary>
    public static GameObject Find(string name) {
        return Named(name) ?? throw new ArgumentException("no object " + name);
    }

    static GameObject Named(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }

    static object Arg(string text) {
        // The order decides the type: "true" becomes a bool, "1" an int rather than a float, "1.5"
        // a float, and any other text the object of that name, or else the text itself.
        if (bool.TryParse(text, out var flag)) return flag;
        if (int.TryParse(text, out var number)) return number;
        if (float.TryParse(text, out var real)) return real;
        return (object)Named(text) ?? text;
    }

    /// <summary>The active vehicle reaches the object and touches it.</summary>
    static List<string> Hit(GameObject target) {
        // Only shown objects are searched, so this is the first shown vehicle in creation order.
        // With none shown, .gameObject throws.
        var vehicle = ((PlayerController)UnityEngine.Object.FindObjectOfType(typeof(PlayerController))).gameObject;
        vehicle.transform.position = target.transform.position;
        var collider = target.GetComponent<Collider>();
        if (collider.isTrigger) vehicle.SendMessage("OnTriggerEnter", collider);
        else vehicle.SendMessage("OnCollisionEnter", new Collision { gameObject = target });
        return Frames(0);
    }

    /// <summary>Runs the frames at 30 a second, and one more after each scene load, then tells what changed.</summary>
    static List<string> Frames(float seconds) {
        // At least one frame runs: 0.5 s gives 15 frames, and 0 s gives 1.
        for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds * 30)); i < n; i++) {
            int loads = Engine.log.Count(l => l.StartsWith("scene "));
            Engine.Frame(FrameTime);
            // If the last planned frame loaded a scene, one more frame runs, and again for as long
            // as loads keep coming.
            if (i == n - 1 && Engine.log.Count(l => l.StartsWith("scene ")) > loads) n++;
        }
        Input.Release();
        var lines = Engine.log.ToList();
        Engine.log.Clear();
        var now = new Dictionary<string, string>();
        // Objects sharing a name collapse into one entry, and the last one created wins. Objects
        // gone since the last output are not reported.
        foreach (var o in Engine.objects) now[o.name] = Describe(o);
        lines.AddRange(now.Where(e => !screen.TryGetValue(e.Key, out var was) || was != e.Value).Select(e => e.Key + ": " + e.Value));
        screen = now;
        return lines;
    }

    static string Describe(GameObject o) {
        var parts = new List<string> { o.activeInHierarchy ? "shown" : "hidden" };
        if (o.GetComponent<Text>() is Text text) parts.Add('"' + text.text + '"');
        if (o.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp) parts.Add('"' + tmp.text + '"');
        // An image without a sprite shows just its fill, as "fill 0.40" for a bar at 0.4.
        if (o.GetComponent<Image>() is Image image) parts.Add((image.sprite?.name + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00") : "")).Trim());
        if (o.GetComponent<Slider>() is Slider slider) parts.Add("value " + slider.value.ToString("0.00"));
        if (o.GetComponent<PlayerController>() != null && o.activeInHierarchy) parts.Add("at " + o.transform.position);
        return string.Join(" ", parts);
    }
}
