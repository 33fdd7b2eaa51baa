// Stand-in for the Unity engine's runtime services (Time, Input, Application, Screen, PlayerPrefs,
// Debug, WaitForSeconds, the scene list): only the members the game's scripts call, run by Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape,
        F1,
        F2
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class Coroutine
    {
    }

    /// <summary>
    /// Scaled time: deltaTime is the frame's length times timeScale.
    /// </summary>
    public static class Time
    {
        internal static double Now;

        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }

        internal static void Reset()
        {
            Now = 0;
            timeScale = 1f;
            deltaTime = 0f;
        }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            Now += deltaTime;
        }
    }

    /// <summary>
    /// Axes held at a value; buttons and keys down or up for exactly one frame.
    /// </summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        private static readonly HashSet<string> Held = new HashSet<string>();
        private static HashSet<string> _down = new HashSet<string>();
        private static HashSet<string> _up = new HashSet<string>();
        private static HashSet<string> _nextDown = new HashSet<string>();
        private static HashSet<string> _nextUp = new HashSet<string>();
        private static HashSet<string> _pressed = new HashSet<string>();

        /// <summary>
        /// An axis never set reads 0 here, unlike Unity, which throws for an axis missing from the
        /// input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>
        /// An unknown button reads false here, unlike Unity, which throws for a button that is not
        /// set up.
        /// </summary>
        public static bool GetButton(string buttonName)
        {
            return Held.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return _down.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return _up.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key.ToString());
        }

        internal static void Hold(string name)
        {
            if (Held.Add(name)) _nextDown.Add(name);
        }

        internal static void Release(string name)
        {
            if (Held.Remove(name)) _nextUp.Add(name);
        }

        internal static void Press(string name)
        {
            Held.Add(name);
            _nextDown.Add(name);
            _pressed.Add(name);
        }

        internal static void NextFrame()
        {
            _up = _nextUp;
            _nextUp = new HashSet<string>();
            _down = _nextDown;
            _nextDown = new HashSet<string>();
            foreach (var name in _pressed.Where(n => !_down.Contains(n)).ToList())
            {
                _pressed.Remove(name);
                if (Held.Remove(name)) _up.Add(name);
            }
        }

        internal static void Reset()
        {
            Axes.Clear();
            Held.Clear();
            _down.Clear();
            _up.Clear();
            _nextDown.Clear();
            _nextUp.Clear();
            _pressed.Clear();
        }
    }

    /// <summary>
    /// A phone build: not the editor. Scene loads wait for the end of the frame.
    /// </summary>
    public static class Application
    {
        public static bool runInBackground;

        public static bool isEditor { get { return false; } }
        public static int levelCount { get { return SceneManagement.SceneList.Count; } }
        public static string loadedLevelName { get { return Host.SceneName; } }

        public static void LoadLevel(int index)
        {
            Host.RequestScene(index);
        }

        public static void LoadLevel(string name)
        {
            Host.RequestScene(SceneManagement.SceneList.IndexOf(name));
        }

        public static void Quit()
        {
            Host.Quitting = true;
            Host.Print("quit");
        }
    }

    /// <summary>
    /// Kept in one text file, read at first use and written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string _file;
        private static Dictionary<string, string> _values;

        internal static void Open(string file)
        {
            _file = file;
            _values = null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, string>();
                    if (_file != null && File.Exists(_file))
                    {
                        foreach (var line in File.ReadAllLines(_file).Where(l => l.Contains('\t')))
                        {
                            var tab = line.IndexOf('\t');
                            _values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return _values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) && value.StartsWith("s") ? value.Substring(1) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = "s" + value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            return Values.TryGetValue(key, out value) && value.StartsWith("i") ? int.Parse(value.Substring(1)) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = "i" + value;
        }

        /// <summary>
        /// Nothing is written unless Save is called, unlike Unity, which also saves prefs when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            if (_file == null) return;
            File.WriteAllLines(_file, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Print("log: " + message);
        }

        public static void LogError(object message)
        {
            Host.Print("error: " + message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The scenes the host registers, as a build's scene list: a name and a builder each.
    /// </summary>
    public static class SceneList
    {
        private static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

        public static int Count { get { return Scenes.Count; } }

        public static void Register(string name, Action build)
        {
            Scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void Clear()
        {
            Scenes.Clear();
        }

        internal static string Name(int index)
        {
            return Scenes[index].Key;
        }

        internal static int IndexOf(string name)
        {
            return Scenes.FindIndex(s => s.Key == name);
        }

        internal static void Build(int index)
        {
            Scenes[index].Value();
        }
    }
}
