// The start's commands: the player's input (button taps, swipes, touches, drawings), waiting, and
// `show`, which prints what is on screen: the active scene, the active screens and their texts (and
// the music playing).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>The game server's address that WebServiceController is given.</summary>
    public static string ServerUrl = "http://127.0.0.1:8080/";

    /// <summary>Forgets any earlier run and registers the scenes and prefabs.</summary>
    public static void Setup(string serverUrl)
    {
        ServerUrl = serverUrl.EndsWith("/") ? serverUrl : serverUrl + "/";
        EngineHost.Reset();
        // Runtime state the scenes leave empty: a fighter's target and the current enemy.
        EngineHost.LeaveUnset(typeof(Character), "_target");
        EngineHost.LeaveUnset(typeof(CombatGameController), "_currentEnemy", "EnemyDebug");
        Scenes.Register();
        Prefabs.Register();
        DungeonPrefabs.Register();
        EnemyPrefabs.Register();
    }

    /// <summary>Loads the first scene (Login, or a test scene the game never loads) and lets it start.</summary>
    public static void Start(string scene = "Login")
    {
        EngineHost.LoadScene(scene);
        EngineHost.Run(0.5f);
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        try
        {
            switch (words[0])
            {
                case "tap": return Tap(words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null);
                case "swipe": Swipe(words[1]); return "";
                case "touch": Touch(Num(words[1]), Num(words[2])); return "";
                case "draw": Draw(words.Skip(1).Select(p => p.Split(',')).Select(p => new Vector2(Num(p[0]), Num(p[1]))).ToArray()); return "";
                case "wait": EngineHost.Run(Num(words[1])); return "";
                case "show": return Show();
                default: return "unknown command: " + words[0];
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            return "bad command: " + line;
        }
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// A button press: the public method of the active component of that type ("Type[n]" picks the
    /// n-th active one, from 0). A property instead of a method is typed into, as an input field's text.
    /// </summary>
    public static string Tap(string target, string argument)
    {
        string[] parts = target.Split('.');
        if (parts.Length != 2) return "tap <Component>.<Method> [argument]";
        string type = parts[0];
        int index = 0;
        if (type.EndsWith("]"))
        {
            index = int.Parse(type.Substring(type.IndexOf('[') + 1).TrimEnd(']'));
            type = type.Substring(0, type.IndexOf('['));
        }
        MonoBehaviour component = EngineHost.Objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(c => c.GetType().Name == type && c.enabled).Skip(index).FirstOrDefault();
        if (component == null) return "no active " + parts[0];
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (argument == null ? 0 : 1))
            ?? component.GetType().GetProperty(parts[1])?.GetSetMethod();
        if (method == null) return type + " has no public " + parts[1] + (argument == null ? "()" : "(argument)");
        object[] args = method.GetParameters().Length == 0 ? null : new[] { Argument(argument ?? "", method.GetParameters()[0].ParameterType) };
        try { method.Invoke(component, args); }
        catch (TargetInvocationException e) { Debug.LogError(e.InnerException?.ToString()); }
        EngineHost.Step(2);
        return "";
    }

    static object Argument(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(string)) return text;
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static Vector2 Centre => new Vector2(Screen.width / 2f, Screen.height / 2f);

    static Touch At(TouchPhase phase, Vector2 position) => new Touch { phase = phase, position = position };

    /// <summary>
    /// Pointer down reaches the combat's touch area first (its event trigger enables the touch),
    /// then the touches come one frame each.
    /// </summary>
    static void Press(IEnumerable<Touch> frames)
    {
        foreach (UIdetector detector in EngineHost.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<UIdetector>()))
            detector.EnableTouch();
        int count = 0;
        foreach (Touch t in frames)
        {
            EngineHost.QueueInput(new[] { t });
            count++;
        }
        EngineHost.Step(count + 1);
    }

    /// <summary>A swipe of a fifth of the screen from its centre.</summary>
    public static void Swipe(string direction)
    {
        Vector2 d = direction switch
        {
            "up" => new Vector2(0, 1), "down" => new Vector2(0, -1), "left" => new Vector2(-1, 0), "right" => new Vector2(1, 0),
            _ => throw new FormatException(),
        } * (Screen.height / 5f);
        Vector2 c = Centre;
        Press(new[] { At(TouchPhase.Began, c), At(TouchPhase.Moved, c + d * 0.5f), At(TouchPhase.Moved, c + d), At(TouchPhase.Ended, c + d) });
    }

    /// <summary>A tap at a screen point; a collider under it gets OnMouseDown, as Unity's mouse events do.</summary>
    public static void Touch(float x, float y)
    {
        Vector2 p = new Vector2(x, y);
        Camera cam = Camera.main;
        if (cam != null)
        {
            foreach (Collider collider in EngineHost.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).ToList())
            {
                Vector3 at = cam.WorldToScreenPoint(collider.transform.position);
                if (Math.Abs(at.x - x) <= 60 && Math.Abs(at.y - y) <= 60)
                    foreach (MonoBehaviour m in collider.GetComponents<MonoBehaviour>()) EngineHost.Send(m, "OnMouseDown");
            }
        }
        Press(new[] { At(TouchPhase.Began, p), At(TouchPhase.Ended, p) });
    }

    /// <summary>A finger drawn through the points, one frame each.</summary>
    public static void Draw(Vector2[] points)
    {
        var frames = new List<Touch> { At(TouchPhase.Began, points[0]) };
        frames.AddRange(points.Skip(1).Select(p => At(TouchPhase.Moved, p)));
        frames.Add(At(TouchPhase.Ended, points[points.Length - 1]));
        Press(frames);
    }

    /// <summary>What is on screen: the scene, the active screens, and every text shown.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        text.AppendLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        List<GameObject> active = EngineHost.Objects.Where(g => g.activeInHierarchy).ToList();
        List<string> screens = active.Where(IsScreen).Select(Path).Distinct().OrderBy(p => p).ToList();
        text.AppendLine("screens: " + string.Join(", ", screens));
        foreach (GameObject g in active)
        {
            string shown = g.GetComponent<TMP_Text>()?.text ?? g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text;
            if (!string.IsNullOrEmpty(shown)) text.AppendLine("  " + Path(g) + ": " + shown.Replace("\n", " | "));
        }
        foreach (string label in GUI.Labels) text.AppendLine("  label: " + label);
        string music = Music(active);
        if (music != "") text.AppendLine("music: " + music);
        if (DungeonController.instance != null && DungeonController.instance.currentDungeon.roomList?.Length > 0) text.AppendLine(Map());
        foreach (string target in Touchable(active)) text.AppendLine(target);
        if (CombatGameController.instance != null && CombatGameController.instance._currentEnemy is GameObject enemy && enemy != null)
        {
            // What it is doing, as its animation shows it (an attack can be blocked or countered).
            string clip = enemy.GetComponent<Animator>()?.PlayingClip;
            text.AppendLine("enemy: " + enemy.name.Replace("(Clone)", "") + (string.IsNullOrEmpty(clip) ? "" : " " + clip));
        }
        return text.ToString().TrimEnd();
    }

    /// <summary>The music playing (the emitters that play while their object is on) and the buses turned off.</summary>
    static string Music(List<GameObject> active)
    {
        IEnumerable<string> playing = active.SelectMany(g => g.GetComponents<StudioEventEmitter>())
            .Where(e => e.IsPlaying() && e.PlayEvent != EmitterGameEvent.None).Select(e => e.name);
        RuntimeManager.GetBus("bus:/MUSIC").getVolume(out float music);
        RuntimeManager.GetBus("bus:/SFX").getVolume(out float sfx);
        return (string.Join(", ", playing) + (music == 0 ? " (music off)" : "") + (sfx == 0 ? " (sound effects off)" : "")).Trim();
    }

    /// <summary>The minimap: each room shown on it, its kind, whether it is cleared, where the player is, and where it is on the screen.</summary>
    static string Map()
    {
        Dungeon dungeon = DungeonController.instance.currentDungeon;
        var rooms = new List<string>();
        foreach (DungeonRoom room in dungeon.roomList)
        {
            if (room == null || !room.gameObject.activeSelf) continue;
            string kind = room.GetType().Name.Replace("DungeonRoom", "").Replace("Room", "");
            if (kind == "") kind = "Room";
            Vector3 at = room.transform.position;
            rooms.Add(room.id + " " + kind + (room.Clean ? " cleared" : "") + (room.id == dungeon.currentRoomId ? " (here)" : "")
                + " at " + Mathf.RoundToInt(at.x) + "," + Mathf.RoundToInt(at.y));
        }
        return "map: " + string.Join(", ", rooms);
    }

    /// <summary>What a touch can open or use (a collider whose object answers OnMouseDown), and where it shows on screen.</summary>
    static IEnumerable<string> Touchable(List<GameObject> active)
    {
        Camera cam = Camera.main;
        if (cam == null) yield break;
        foreach (GameObject g in active)
        {
            if (g.GetComponent<Collider>() == null || !g.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethod("OnMouseDown",
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)) continue;
            Vector3 at = cam.WorldToScreenPoint(g.transform.position);
            yield return "touchable: " + g.name.Replace("(Clone)", "") + " at " + Mathf.RoundToInt(at.x) + "," + Mathf.RoundToInt(at.y);
        }
    }

    static bool IsScreen(GameObject g)
    {
        string n = g.name;
        return n.Contains("Screen") || n.Contains("PopUp") || n.Contains("Popup") || n.EndsWith("Panel");
    }

    static string Path(GameObject g)
    {
        if (g.transform.parent != null) return Path(g.transform.parent.gameObject) + "/" + g.name;
        GameObject owner = EngineHost.OwnerOf(g);
        return owner == null ? g.name : Path(owner) + "/" + g.name;
    }
}
