// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): input, time, screen,
// log, resources, player preferences kept in a file, the local social platform and scene loads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { A, D }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public float deltaTime;
    }

    /// <summary>
    /// The host sets what is pressed and touched; a key press lasts one frame.
    /// </summary>
    public static class Input
    {
        public static bool anyKeyDown;
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKey(KeyCode key) { return heldKeys.Contains(key); }
    }

    public static class Time
    {
        public static readonly float deltaTime = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    public static class Physics
    {
        public static Vector3 gravity;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Debug.Log("open url: " + url); }
    }

    /// <summary>
    /// A web request; there is no network here, so nothing is fetched.
    /// </summary>
    public class WWW
    {
        public WWW(string url)
        {
        }
    }

    /// <summary>
    /// Prefabs that the host registered by path; text assets from the Resources folder beside the
    /// program.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab;
            if (Engine.prefabs.TryGetValue(path, out prefab))
            {
                return prefab as T;
            }
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return typeof(T) == typeof(TextAsset) && File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
        }
    }

    /// <summary>
    /// Values kept in a file of key, tab, value lines, so they last from one run to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(key), out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save() { File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value)); }
    }

    /// <summary>
    /// Unity's local social platform: it keeps the scores reported to each board.
    /// </summary>
    public class LocalSocialPlatform
    {
        public readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board))
            {
                scores[board] = new List<long>();
            }
            scores[board].Add(score);
            if (callback != null)
            {
                callback(true);
            }
        }
    }

    public static class Social
    {
        public static LocalSocialPlatform Active = new LocalSocialPlatform();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; private set; }

        public Scene(string name)
        {
            this.name = name;
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene at the end of this frame, as Unity does.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }
    }
}
