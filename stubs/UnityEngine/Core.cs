// Stand-in for the Unity engine's objects and frame loop (UnityEngine). The host builds each scene's
// objects, registers the scenes in Engine.scenes and calls Engine.Frame; Awake, OnEnable, Start,
// Update, OnDisable and coroutines are called as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
    public static List<GameObject> objects = new List<GameObject>();
    public static List<(string name, Action build)> scenes = new List<(string, Action)>();
    /// <summary>What the player hears or what leaves the game: sounds, URLs, scene loads, logs, quit.</summary>
    public static List<string> log = new List<string>();
    public static bool quit;
    internal static bool building;
    internal static int sceneIndex = -1, pendingScene = -1;
    static List<(MonoBehaviour owner, IEnumerator routine, float wait)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();

    public static void Reset() {
        Unload();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Input.Release();
        AudioListener.volume = 1;
        EventSystems.EventSystem.current = new EventSystems.EventSystem();
        log.Clear();
        quit = false;
        pendingScene = -1;
    }

    public static void Frame(float seconds) {
        Time.deltaTime = Time.smoothDeltaTime = seconds * Time.timeScale;
        foreach (var b in Live().Where(b => !b.started)) { b.started = true; b.Call("Start"); }
        foreach (var b in Live().Where(b => b.started)) b.Call("Update");
        foreach (var c in coroutines.ToArray()) {
            coroutines.Remove(c);
            if (c.owner.destroyed) continue;
            if (c.wait - Time.deltaTime > 0) coroutines.Add((c.owner, c.routine, c.wait - Time.deltaTime));
            else Step(c.owner, c.routine);
        }
        if (pendingScene >= 0) Load();
    }

    static IEnumerable<MonoBehaviour> Live() {
        return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray())
            .Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);
    }

    internal static void Step(MonoBehaviour owner, IEnumerator routine) {
        if (routine.MoveNext()) coroutines.Add((owner, routine, (routine.Current as WaitForSeconds)?.seconds ?? 0));
    }

    internal static void Wake(MonoBehaviour b) {
        if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
        if (b.enabled) b.Call("OnEnable");
    }

    static void Unload() {
        foreach (var o in objects.Where(o => o.activeInHierarchy).ToArray())
            foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => b.enabled)) b.Call("OnDisable");
        foreach (var o in objects) { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); }
        objects.Clear();
        coroutines.Clear();
    }

    static void Load() {
        sceneIndex = pendingScene;
        pendingScene = -1;
        Unload();
        building = true;
        scenes[sceneIndex].build();
        building = false;
        foreach (var o in objects.Where(o => o.activeInHierarchy).ToArray())
            foreach (var b in o.components.OfType<MonoBehaviour>()) Wake(b);
        log.Add("scene " + scenes[sceneIndex].name);
    }
}

public class Object {
    public string name;
    internal bool destroyed;

    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) {
        return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
    }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public override bool Equals(object o) { return base.Equals(o); }
    public override int GetHashCode() { return base.GetHashCode(); }

    public static Object FindObjectOfType(Type type) {
        return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
    }
}

public class GameObject : Object {
    public string tag = "Untagged";
    public readonly Transform transform;
    internal List<Component> components = new List<Component>();
    bool active = true;

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public void SetActive(bool value) {
        bool was = activeInHierarchy;
        active = value;
        if (Engine.building || was == activeInHierarchy) return;
        // Only this object's own scripts are woken or get OnDisable in this stub. Unity also
        // passes activation changes to the scripts of children whose own flag is set.
        foreach (var b in components.OfType<MonoBehaviour>().ToArray()) {
            if (value) Engine.Wake(b);
            else if (b.enabled) b.Call("OnDisable");
        }
    }

    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this, name = name };
        components.Add(c);
        if (!Engine.building && c is MonoBehaviour b && activeInHierarchy) Engine.Wake(b);
        return c;
    }

    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

    public T GetComponentInChildren<T>() where T : Component {
        return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public bool CompareTag(string tag) { return this.tag == tag; }

    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag); }

    /// <summary>Calls the method on every script of this object, with the argument if it takes one.</summary>
    public void SendMessage(string method, object value = null) {
        // A method that no script has is skipped silently here, while Unity's SendMessage by
        // default logs an error when nothing receives it.
        foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Call(method, value);
    }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform { get { return gameObject.transform; } }
    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    internal bool awoken, started;

    internal void Call(string method, object value = null) {
        var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
    }

    /// <summary>Runs to the first yield at once; the rest runs after Update in later frames.</summary>
    public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }

    public static void print(object message) { Debug.Log(message); }
}

public class WaitForSeconds {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Transform : Component {
    /// <summary>
    /// Position is a plain field in this stub: moving a parent does not move its children. In
    /// Unity, a child's world position follows its parent.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    internal Transform parent;
    internal List<Transform> children = new List<Transform>();

    public void SetParent(Transform parent) {
        this.parent = parent;
        // The transform is not taken out of its old parent's children here, and a null parent
        // throws. Unity moves the child and accepts null to unparent.
        parent.children.Add(this);
    }

    /// <summary>Turns in local space.</summary>
    public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }

    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
        var turn = Quaternion.AngleAxis(angle, axis);
        position = point + turn * (position - point);
        rotation = turn * rotation;
    }
}

public static class Time {
    public static float deltaTime, smoothDeltaTime, timeScale = 1;
}
}
