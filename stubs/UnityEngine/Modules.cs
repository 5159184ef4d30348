// Stand-in for the Unity engine's modules (UnityEngine.UI, .SceneManagement, .EventSystems,
// .Advertisements): UI holders, scene loading through Engine.scenes, and the pointer-over-UI state.
using System;

namespace UnityEngine.UI {
public class Text : Behaviour { public string text = ""; }

public class Image : Behaviour {
    public Sprite sprite;
    public float fillAmount = 1;
}

public class Slider : Behaviour {
    float current;
    /// <summary>The callback that the scene wires to the slider's change.</summary>
    public Action onValueChanged;
    public float value {
        get { return current; }
        set { if (current == value) return; current = value; onValueChanged?.Invoke(); }
    }
}
}

namespace UnityEngine.SceneManagement {
public static class SceneManager {
    /// <summary>Swaps scenes at the end of the frame.</summary>
    public static void LoadScene(string sceneName) { LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName)); }
    public static void LoadScene(int sceneBuildIndex) {
        if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count) throw new ArgumentException("Scene is not in the build");
        Engine.pendingScene = sceneBuildIndex;
    }
}
}

namespace UnityEngine.EventSystems {
public class EventSystem {
    public static EventSystem current = new EventSystem();
    /// <summary>Set by the host while the pointer is over a UI element.</summary>
    public bool pointerOverUI;
    public bool IsPointerOverGameObject() { return pointerOverUI; }
}
}

namespace UnityEngine.Advertisements { }
