// Stand-in for the level select library (MadLevelManager): a configuration of groups and levels that
// the host fills, loading levels by name or as the next by order in the current level's group, and
// completion flags kept in PlayerPrefs. Extensions are not supported.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MadLevelManager {
public static class MadLevel {
    public enum Type { Level, Other }

    public static MadLevelConfiguration activeConfiguration = new MadLevelConfiguration();
    public static string currentLevelName, currentGroupName, arguments;
    /// <summary>
    /// Extension state is fixed in this stub: hasExtension and CanContinue are always false and
    /// Continue does nothing, while the library reports and follows the current level's extension
    /// scenes.
    /// </summary>
    public static bool hasExtension { get { return false; } }
    public static bool CanContinue() { return false; }
    public static void Continue() { }

    public static void LoadLevelByName(string levelName) {
        var level = activeConfiguration.FindLevelByName(levelName);
        currentLevelName = level.name;
        currentGroupName = activeConfiguration.groups.First(g => g.id == level.groupId).name;
        arguments = level.arguments;
        SceneManager.LoadScene(level.sceneName);
    }

    public static bool HasNextInGroup(Type type) { return NextInGroup(type) != null; }
    public static void LoadNextInGroup(Type type) { LoadLevelByName(NextInGroup(type).name); }

    static MadLevelConfiguration.Level NextInGroup(Type type) {
        var current = activeConfiguration.FindLevelByName(currentLevelName);
        return activeConfiguration.levels.Where(l => l.groupId == current.groupId && l.type == type && l.order > current.order)
            .OrderBy(l => l.order).FirstOrDefault();
    }
}

public class MadLevelConfiguration {
    public List<Group> groups = new List<Group>();
    public List<Level> levels = new List<Level>();

    public Level FindLevelByName(string levelName) { return levels.FirstOrDefault(l => l.name == levelName); }
    public Group FindGroupByName(string groupName) { return groups.FirstOrDefault(g => g.name == groupName); }

    public class Group { public int id; public string name; }

    public class Level {
        public string name, sceneName, arguments;
        public MadLevel.Type type;
        public int groupId, order;
    }
}

public static class MadLevelProfile {
    public static void SetCompleted(string levelName, bool completed) { PlayerPrefs.SetInt("completed." + levelName, completed ? 1 : 0); }
    public static bool IsLevelCompleted(string levelName) { return PlayerPrefs.GetInt("completed." + levelName) == 1; }
}
}
