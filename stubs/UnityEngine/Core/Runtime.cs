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
        public static float fixedTime { get; private set; }
        public static float fixedUnscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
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
            realtimeSinceStartup += dt;
            deltaTime = dt * s_timeScale;
            time += deltaTime;
            fixedTime = time;
            fixedUnscaledTime = unscaledTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = fixedUnscaledTime = realtimeSinceStartup = 0f;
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

        public static bool touchSupported { get { return false; } }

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
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
        public static float dpi { get { return 320f; } }
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
        Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
        Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
        Unknown = 42, Hungarian = 18,
    }

    public static class Application
    {
        public static string dataPath { get { return EngineHost.DataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(EngineHost.DataPath, "StreamingAssets"); } }
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier { get { return "com.pririto.colorshoot"; } }
        public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.Out.WriteLine("Vibrate");
        }
    }

    /// <summary>Writes to stdout; warnings and errors are prefixed "[Warning] " / "[Error] ".</summary>
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("[Warning] " + Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("[Error] " + Text(message));
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        /// <summary>Also counted in EngineHost.ExceptionCount.</summary>
        public static void LogException(Exception exception)
        {
            EngineHost.ExceptionCount++;
            Console.Out.WriteLine("[Error] " + exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }

        public bool isLoaded { get { return name != null; } }

        public bool IsValid()
        {
            return name != null;
        }
    }

    /// <summary>Loads complete at the start of the next EngineHost.Step; Single destroys every root not marked DontDestroyOnLoad.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.QueueScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            EngineHost.QueueScene(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return EngineHost.QueueScene(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return EngineHost.QueueScene(sceneName, mode);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineHost.s_activeScene };
        }
    }
}
