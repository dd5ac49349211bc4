// Stand-in for the Unity engine's services: Application, Screen, SystemInfo, PlayerPrefs (kept in a
// file), Resources (art is a blank placeholder, prefabs come from the host's table, text assets are
// read from the Resources folder), Input (from the
// host's queue), GUI (labels are held, not drawn), JsonUtility (handed on to Newtonsoft.Json) and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>The settings a player's machine would give: read from the environment, set by tests.</summary>
    public static class Settings
    {
        static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) is string v && v != "" ? v : fallback;
        /// <summary>GAME_OFFLINE=1 makes the network unreachable.</summary>
        public static bool Offline = Env("GAME_OFFLINE", "0") == "1";
        /// <summary>GAME_PREFS: the file PlayerPrefs persist to.</summary>
        public static string PrefsFile = Env("GAME_PREFS", "playerprefs.json");
        /// <summary>GAME_DEVICE_ID: this machine's device identifier.</summary>
        public static string DeviceId = Env("GAME_DEVICE_ID", Environment.MachineName.ToLowerInvariant() + "-device");
        /// <summary>GAME_FACEBOOK_PROFILE: the local test profile Facebook signs in.</summary>
        public static string FacebookProfile = Env("GAME_FACEBOOK_PROFILE", "tester");
        /// <summary>GAME_GOOGLE_PROFILE: the local test profile Google Play Games signs in.</summary>
        public static string GoogleProfile = Env("GAME_GOOGLE_PROFILE", "tester");
        /// <summary>GAME_SIGN_IN: "ok", "cancel" or "fail" for both sign-in stand-ins.</summary>
        public static string SignIn = Env("GAME_SIGN_IN", "ok");
        /// <summary>GAME_SEED: the number Random is seeded with at each start; unset, the clock seeds it.</summary>
        public static int? Seed = int.TryParse(Env("GAME_SEED", ""), out int seed) ? seed : null;
        public static int ScreenWidth = 1080, ScreenHeight = 1920;
        /// <summary>GAME_RESOURCES: the folder text assets (Resources.Load of a TextAsset) are read from.</summary>
        public static string ResourcesPath = Env("GAME_RESOURCES", Path.Combine(AppContext.BaseDirectory, "Resources"));
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static NetworkReachability internetReachability
            => Settings.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        /// <summary>Ends the host: it stops running frames when this is set.</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
    }

    public static class Screen
    {
        public static int width => Settings.ScreenWidth;
        public static int height => Settings.ScreenHeight;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Settings.DeviceId;
    }

    /// <summary>Player preferences, saved to Settings.PrefsFile so that they survive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != Settings.PrefsFile)
                {
                    loadedFrom = Settings.PrefsFile;
                    values = File.Exists(loadedFrom)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static int GetInt(string key, int fallback = 0) => Values.TryGetValue(key, out object v) && v is long or int ? Convert.ToInt32(v) : fallback;
        public static float GetFloat(string key, float fallback = 0) => Values.TryGetValue(key, out object v) && v is double or float ? Convert.ToSingle(v) : fallback;
        public static string GetString(string key, string fallback = "") => Values.TryGetValue(key, out object v) && v is string s ? s : fallback;
        public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = (double)value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void Save() => File.WriteAllText(Settings.PrefsFile, JsonConvert.SerializeObject(Values, Formatting.Indented));
    }

    public static class Resources
    {
        /// <summary>A prefab from the host's table (or a blank one); any other asset is a blank placeholder.</summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return Runtime.LoadPrefab(path);
            if (type == typeof(TextAsset))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Settings.ResourcesPath, path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return Placeholders.Make(path.Split('/').Last(), type, null);
        }
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    }

    /// <summary>A text file from the game's Resources folder.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public int fingerId { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Space = 32, A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    /// <summary>Touches and keys, one frame at a time from the host's queue.</summary>
    public static class Input
    {
        internal class Frame { public Touch[] touches = new Touch[0]; public KeyCode[] keys = new KeyCode[0]; }
        internal static readonly Queue<Frame> queue = new Queue<Frame>();
        internal static Frame current = new Frame();
        internal static void NextFrame() => current = queue.Count > 0 ? queue.Dequeue() : new Frame();
        public static int touchCount => current.touches.Length;
        public static Touch[] touches => current.touches.ToArray();
        public static Touch GetTouch(int index) => current.touches[index];
        public static bool GetKeyDown(KeyCode key) => current.keys.Contains(key);
        public static bool GetKey(KeyCode key) => current.keys.Contains(key);
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState { public Color textColor { get; set; } }

    public class GUIStyle
    {
        public GUIStyleState normal { get; } = new GUIStyleState();
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
    }

    /// <summary>Immediate-mode labels: the ones drawn this frame are held so that a host can show them.</summary>
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        public static IReadOnlyList<string> Labels => labels;
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    /// <summary>Unity's JSON: public and [SerializeField] fields, any constructor; missing objects are created.</summary>
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
                => Serialization.Fields(objectType, false).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            NullValueHandling = NullValueHandling.Ignore,
        };

        public static T FromJson<T>(string json)
        {
            T value = JsonConvert.DeserializeObject<T>(json, settings);
            if (value != null && !typeof(T).IsValueType) Serialization.CreateFields(value);
            return value;
        }
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
    }

    public static class WWW
    {
        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }
}
