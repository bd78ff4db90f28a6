/*
 * Stand-in for the Unity engine's runtime services (UnityEngine.Time, Input, Touch, KeyCode,
 * Screen, Application, PlayerPrefs, Resources, TextAsset, Debug, AndroidJavaClass and
 * AndroidJavaObject): only the members the game calls. Time and input are fed by StandIn.Engine;
 * what only a device would do (open a URL, quit, start an Android activity) is printed as a line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        static bool down, up, held;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        /// <summary>Stand-in only: the host presses, moves or releases the mouse at a screen point.</summary>
        public static void FeedMouse(Vector2 screen, bool? press)
        {
            mousePosition = screen;
            if (press == true && !held) { down = true; held = true; }
            if (press == false && held) { up = true; held = false; }
        }

        /// <summary>Stand-in only: the host presses a key for one frame.</summary>
        public static void FeedKey(KeyCode key) { keys.Add(key); }

        internal static void EndFrame()
        {
            down = false;
            up = false;
            keys.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            held = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 480;
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30
    }

    public static class Application
    {
        static string dataPath;

        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>A setting: the UNITY_PERSISTENT_DATA_PATH variable, else a folder in the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(Path.GetTempPath(), "game-data");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("[device] open URL " + url); }
        public static void Quit() { Console.WriteLine("[device] quit"); }
    }

    /// <summary>Kept as key=value lines in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }

        /// <summary>Stand-in only: forgets the values read, so the next read comes from the file.</summary>
        public static void Reload() { values = null; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// Prefabs the host registered first, then files under Assets/Resources in the working folder:
    /// a ".asset" file is a ScriptableObject kept as JSON with its type name in "type"; any other
    /// file is a TextAsset.
    /// </summary>
    public static class Resources
    {
        public const string Folder = "Assets/Resources/";

        public static Object Load(string path)
        {
            GameObject prefab = Engine.Prefab(path);
            if (prefab != null) return prefab;
            string dir = Path.GetDirectoryName(Folder + path);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) || Path.GetFileName(f) == Path.GetFileName(path)).OrderBy(f => f.Length).FirstOrDefault();
            if (file == null) return null;
            if (file.EndsWith(".asset"))
            {
                var options = new JsonSerializerOptions { IncludeFields = true };
                JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
                Type type = typeof(Resources).Assembly.GetType(doc.RootElement.GetProperty("type").GetString());
                Object asset = (Object)doc.RootElement.GetProperty("data").Deserialize(type, options);
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return new TextAsset { text = File.ReadAllText(file), name = Path.GetFileName(path) };
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>A Java class seen through the Android bridge; only what a share intent needs.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string)) return (T)(object)(className + "." + fieldName);
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaObject
    {
        internal string className;
        internal readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return (T)(object)this;
        }

        /// <summary>A started activity is printed with the intent's calls.</summary>
        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName);
            if (methodName == "startActivity")
            {
                AndroidJavaObject intent = (AndroidJavaObject)args[0];
                Console.WriteLine("[device] startActivity " + intent.className + " " + string.Join(" ", intent.calls));
            }
        }

        public override string ToString() { return className; }
    }
}
