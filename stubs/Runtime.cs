// A plain stand-in for the Unity engine, not the engine: time, input fed by the host, the
// log, quitting and the scene build list.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            timeScale = 1f;
        }

        /// <summary>
        /// A frame is 1/60 s of game time, times timeScale.
        /// </summary>
        internal static void Advance()
        {
            deltaTime = timeScale / 60f;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        /// <summary>
        /// The keys behind each button or axis, the positive one first.
        /// </summary>
        static readonly Dictionary<string, string[]> buttons = new Dictionary<string, string[]>
        {
            { "Jump", new[] { "space" } },
            { "Cancel", new[] { "esc" } },
            { "Vertical", new[] { "w", "s" } },
            { "Horizontal", new[] { "d", "a" } },
        };
        public static readonly string[] keys = { "w", "a", "s", "d", "space", "esc" };
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> last = new HashSet<string>();

        internal static void Feed(IEnumerable<string> keys)
        {
            last = held;
            held = new HashSet<string>(keys);
        }

        public static bool GetButton(string buttonName)
        {
            return buttons[buttonName].Any(held.Contains);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttons[buttonName].Any(k => held.Contains(k) && !last.Contains(k));
        }

        public static bool GetButtonUp(string buttonName)
        {
            return buttons[buttonName].Any(k => last.Contains(k) && !held.Contains(k));
        }

        public static float GetAxis(string axisName)
        {
            string[] k = buttons[axisName];
            return (held.Contains(k[0]) ? 1f : 0f) - (held.Contains(k[1]) ? 1f : 0f);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetButtonDown("Cancel");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// One builder a scene, in build order; the host fills it.
        /// </summary>
        public static readonly List<Action> buildList = new List<Action>();
        static int active;
        static int? pending;

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }

        /// <summary>
        /// Every object of the scene goes, then the builder for the index runs.
        /// </summary>
        public static void Load(int sceneBuildIndex)
        {
            pending = null;
            foreach (GameObject go in GameObject.scene.ToList())
            {
                Object.Destroy(go);
            }
            active = sceneBuildIndex;
            buildList[sceneBuildIndex]();
        }

        internal static void LoadPending()
        {
            if (pending.HasValue)
            {
                Load(pending.Value);
            }
        }
    }
}
