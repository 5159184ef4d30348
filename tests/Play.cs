using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine.UI;

/// <summary>Starts the game afresh for each test, plays typed commands and reads the screen.</summary>
public abstract class Play {
    protected readonly List<string> launch = Host.Start();

    protected static List<string> Do(params string[] commands) { return commands.SelectMany(Host.Run).ToList(); }
    protected static bool Shown(string name) { return Host.Find(name).activeInHierarchy; }
    protected static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }
    protected static string Text(string name) { return Get<TextMeshProUGUI>(name)?.text ?? Get<Text>(name).text; }
}
