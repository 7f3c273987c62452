// Stand-in for the Unity engine's platform, input, view and resources (not the engine): called
// members only; the host sets the values that the device would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Set by the host.</summary>
    public static class Input
    {
        public static List<Touch> touches = new List<Touch>();
        public static bool[] mouseButtons = new bool[3];
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> buttons = new HashSet<string>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return mouseButtons[button]; }
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 unless the host changes them, unlike Unity, which reports the real
        /// display size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject found = Host.scene.ToList().SelectMany(root => root.transform.allGameObjects())
                    .FirstOrDefault(go => go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null && go.GetComponent<Camera>().enabled);
                return found == null ? null : found.GetComponent<Camera>();
            }
        }

        private float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // The orthographic flag and the rotation are never read here, so every camera maps as
            // an unrotated orthographic one. Unity uses a perspective projection when orthographic
            // is false.
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / halfWidth / 2 + 0.5f, (p.y - c.y) / orthographicSize / 2 + 0.5f, p.z - c.z);
        }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string dataPath = AppContext.BaseDirectory;
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The levels of the build, in order; given by the host.</summary>
        public static List<string> levels = new List<string>();
        public static string loadedLevelName;
        public static int loadedLevel;
        /// <summary>The host's builder of a level, called after the frame in which a script asked for it.</summary>
        public static Action<string> loader;
        internal static string levelToLoad;

        public static void LoadLevel(string name)
        {
            // The level name and index change as soon as a script asks. In Unity they still name
            // the old level until the new one has loaded.
            loadedLevelName = name;
            loadedLevel = levels.IndexOf(name);
            levelToLoad = name;
        }
    }

    /// <summary>Kept in a file under persistentDataPath, so that a second start sees them.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> all()
        {
            if (loadedFrom != file)
            {
                loadedFrom = file;
                values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            }
            return values;
        }

        private static string get(string key) { return all().TryGetValue(key, out string v) ? v : null; }

        private static void set(string key, object value)
        {
            all()[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key) { return get(key) == null ? 0 : int.Parse(get(key), CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return get(key) == null ? 0 : float.Parse(get(key), CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return get(key) ?? ""; }
        public static void SetInt(string key, int value) { set(key, value); }
        public static void SetFloat(string key, float value) { set(key, value); }
        public static void SetString(string key, string value) { set(key, value); }
        public static IEnumerable<string> Lines() { return all().Select(p => p.Key + " = " + p.Value); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            // Play makes no sound in this stub: it only sets the flag and writes a console line,
            // and isPlaying stays true after the clip would have ended.
            isPlaying = true;
            Console.WriteLine("AudioSource plays " + (clip == null ? "nothing" : clip.name));
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public static class Resources
    {
        private static Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>A prefab or other object the host gives for that path; it leaves the scene.</summary>
        public static void Register(string path, Object o)
        {
            registered[path] = o;
            if (o is GameObject) Host.scene.Remove((GameObject)o);
        }

        public static Object Load(string path)
        {
            if (registered.TryGetValue(path, out Object o)) return o;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (file.EndsWith(".wav")) return new AudioClip { name = Path.GetFileName(path) };
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
