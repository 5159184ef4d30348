// Stand-in for the Unity engine's services and plain components (UnityEngine): PlayerPrefs in memory,
// input state set by the host, and sounds, URLs, logs and quitting recorded in Engine.log.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public static class PlayerPrefs {
    static Dictionary<string, object> values = new Dictionary<string, object>();
    public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) ? (int)v : defaultValue; }
    public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) ? (float)v : defaultValue; }
    public static void SetInt(string key, int value) { values[key] = value; }
    public static void SetFloat(string key, float value) { values[key] = value; }
    public static void DeleteAll() { values.Clear(); }
}

public enum KeyCode { Escape }

public static class Input {
    public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
    public static bool[] mouseButtons = new bool[3];
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    public static bool GetMouseButton(int button) { return mouseButtons[button]; }
    /// <summary>
    /// An axis that was never set gives 0 here, while Unity throws for an axis name that is not set
    /// up.
    /// </summary>
    public static float GetAxis(string axis) { return axes.GetValueOrDefault(axis); }
    public static void Release() { keys.Clear(); Array.Clear(mouseButtons); axes.Clear(); }
}

public static class Application {
    public static int loadedLevel { get { return Engine.sceneIndex; } }
    public static void OpenURL(string url) { Engine.log.Add("url " + url); }
    public static void Quit() { Engine.quit = true; Engine.log.Add("quit"); }
}

public static class Debug {
    public static void Log(object message) { Engine.log.Add("log " + message); }
    public static void LogError(object message) { Engine.log.Add("error " + message); }
}

public class Sprite : Object { }

public class AudioClip : Object { }

public class AudioSource : Behaviour {
    public float volume = 1;
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Engine.log.Add("sound " + clip.name); }
}

public static class AudioListener {
    public static float volume = 1;
}

public class Camera : Behaviour {
    public float fieldOfView = 60;
    /// <summary>
    /// In this stub, a disabled Camera still counts, and only the first shown object with the tag
    /// is checked. Unity's Camera.main takes the first enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
}

public class Animator : Behaviour { }

public class Rigidbody : Component {
    public bool isKinematic;
}

public class Collider : Component {
    public bool isTrigger;
}

public class Collision {
    public GameObject gameObject;
}

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
public class HideInInspector : Attribute { }
}
