// Stand-in for UnityEngine Time, Input, Screen, Application, Debug, Handheld and SceneManagement (engine stand-in run headless by host/).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Advanced once per EngineHost.Step by EngineHost.FrameTime (scaled by timeScale).</summary>
    public static class Time
    {
        static float s_timeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedUnscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * s_timeScale;
            time += deltaTime;
            // This tracks unscaledTime exactly, whereas in Unity it moves in whole fixed-timestep
            // steps.
            fixedUnscaledTime = unscaledTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedUnscaledTime = 0f;
            frameCount = 0;
            s_timeScale = 1f;
        }
    }

    /// <summary>Mouse button 0 only, driven by EngineHost.SetMouse.</summary>
    public static class Input
    {
        static bool s_prev, s_cur;
        static Vector3 s_pos;

        public static Vector3 mousePosition { get { return s_pos; } }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_cur;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_cur && !s_prev;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !s_cur && s_prev;
        }

        internal static void Frame(Vector3 pos, bool down, bool reset = false)
        {
            s_prev = reset ? down : s_cur;
            s_cur = down;
            s_pos = pos;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are a fixed portrait size unless the host sets them, while Unity reports the real
        /// display.
        /// </summary>
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41,
    }

    public static class Application
    {
        public static string streamingAssetsPath { get { return Path.Combine(EngineHost.DataPath, "StreamingAssets"); } }
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier { get { return "com.pririto.colorshoot"; } }
        /// <summary>
        /// This is always English here, whereas Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>
        /// This only prints the URL to stdout, while Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// This prints a line instead of vibrating the device as Unity does.
        /// </summary>
        public static void Vibrate()
        {
            Console.Out.WriteLine("Vibrate");
        }
    }

    /// <summary>Writes to stdout; warnings and errors are prefixed "[Warning] " / "[Error] ".</summary>
    public static class Debug
    {
        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("[Warning] " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("[Error] " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("[Error] " + exception);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    /// <summary>Loads complete at the start of the next EngineHost.Step; Single destroys every root not marked DontDestroyOnLoad.</summary>
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return EngineHost.QueueScene(sceneName, mode);
        }
    }
}
