// Stand-in for the Unity engine: the player loop (frames, keys, Invoke on game time, focus) and
// the services src/ calls (Debug, PlayerPrefs, Application, Time, SceneManager). Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// What Unity does between the game's calls; the example drives it.
    /// </summary>
    public static class EngineLoop
    {
        private class Invocation
        {
            public MonoBehaviour Target;
            public string MethodName;
            public double Due;
            public float RepeatRate;
        }

        private static readonly List<Invocation> invocations = new List<Invocation>();
        internal static readonly List<KeyCode> releasedKeys = new List<KeyCode>();
        private static double time;

        /// <summary>
        /// One frame: the keys released in it, Update on each live, active behaviour, then the
        /// Invokes that fall due while game time moves on by <paramref name="seconds"/>.
        /// </summary>
        public static void Frame(float seconds, params KeyCode[] released)
        {
            releasedKeys.AddRange(released);
            // Unity calls Start once before a behaviour's first Update; this stub never calls
            // Start.
            foreach (MonoBehaviour behaviour in LiveBehaviours().Where(b => b.enabled && b.gameObject.activeSelf))
            {
                behaviour.Call("Update");
            }
            releasedKeys.Clear();

            double end = time + seconds;
            Invocation next;
            while ((next = invocations.Where(i => i.Due <= end).OrderBy(i => i.Due).FirstOrDefault()) != null)
            {
                time = next.Due;
                if (next.RepeatRate > 0)
                {
                    next.Due += next.RepeatRate;
                }
                else
                {
                    invocations.Remove(next);
                }
                next.Target.Call(next.MethodName);
            }
            time = end;
        }

        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                behaviour.Call("OnApplicationFocus", focus);
            }
        }

        internal static void Schedule(MonoBehaviour target, string methodName, float delay, float repeatRate)
        {
            invocations.Add(new Invocation { Target = target, MethodName = methodName, Due = time + delay, RepeatRate = repeatRate });
        }

        internal static void Cancel(MonoBehaviour target, string methodName)
        {
            invocations.RemoveAll(i => i.Target == target && i.MethodName == methodName);
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            return GameObject.All.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            return EngineLoop.releasedKeys.Contains(key);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Frame ignores timeScale. In Unity, Invoke and InvokeRepeating follow scaled time, so a
        /// timeScale of 0 holds them.
        /// </summary>
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept in a small file in the working directory, so a second start remembers the first.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        public static int GetInt(string key, int defaultValue)
        {
            return Load().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value.ToString();
            File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
        }

        private static Dictionary<string, string> Load()
        {
            return File.Exists(FileName)
                ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_NETWORK") == "off"
                    ? NetworkReachability.NotReachable
                    : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        public static void Quit()
        {
            Console.WriteLine("[Unity] Application.Quit");
            Environment.Exit(0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static Scene activeScene;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>
        /// Unity loads the scene on the next frame and destroys the current scene's objects unless
        /// they are kept by DontDestroyOnLoad. This stub only records the build index, so every
        /// object lives on.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Console.WriteLine("[Unity] LoadScene(" + sceneBuildIndex + ")");
            activeScene.buildIndex = sceneBuildIndex;
        }
    }
}
