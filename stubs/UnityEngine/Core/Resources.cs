// Stand-in for UnityEngine.Resources: files under EngineHost.DataPath/Resources, one shared dormant asset per path (engine stand-in run headless by host/).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly HashSet<string> s_loading = new HashSet<string>();
        static Dictionary<string, string> s_index;   // lower-case "dir/name.ext" -> file, for case-insensitive lookup

        static readonly string[] s_prefab = { ".prefab" }, s_image = { ".png", ".jpg" }, s_text = { ".txt", ".bytes", ".json" },
            s_audio = { ".wav" }, s_any = { ".prefab", ".txt", ".bytes", ".json", ".png", ".jpg", ".wav" };

        internal static void ClearCache()
        {
            s_cache.Clear();
            s_index = null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>.prefab → GameObject, .txt/.bytes/.json → TextAsset, .png/.jpg → Sprite, .wav → AudioClip; missing or wrong type → null.</summary>
        public static Object Load(string path, Type type)
        {
            string[] exts = type == typeof(GameObject) ? s_prefab : typeof(Sprite).IsAssignableFrom(type) ? s_image
                : typeof(TextAsset).IsAssignableFrom(type) ? s_text : typeof(AudioClip).IsAssignableFrom(type) ? s_audio : s_any;
            string file = Locate(path, exts);
            if (file == null)
                return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            Object a = Cached(file, () => LoadFile(file, ext, name));
            return a != null && type.IsInstanceOfType(a) ? a : null;
        }

        static Object Cached(string key, Func<Object> load)
        {
            if (s_cache.TryGetValue(key, out Object a) && a != null)
                return a;
            if (!s_loading.Add(key))
                throw new InvalidOperationException("Resources: " + key + " refers to itself");
            try
            {
                a = load();
            }
            finally
            {
                s_loading.Remove(key);
            }
            s_cache[key] = a;
            return a;
        }

        /// <summary>
        /// An image file gives an empty Sprite whose pixels are never read. Load(path) with no type
        /// returns that Sprite, where Unity returns the imported Texture2D by default.
        /// </summary>
        static Object LoadFile(string file, string ext, string name)
        {
            Object a;
            if (ext == ".prefab")
                a = PrefabLoader.Load(file);
            else if (ext == ".png" || ext == ".jpg")
                a = new Sprite();
            else if (ext == ".wav")
                a = AudioClip.FromWav(File.ReadAllBytes(file), name);
            else
                a = new TextAsset(File.ReadAllText(file));
            a.name = name;
            return a;
        }

        static string Locate(string path, string[] exts)
        {
            string root = Path.Combine(EngineHost.DataPath, "Resources");
            foreach (string e in exts)
            {
                string f = Path.Combine(root, path + e);
                if (File.Exists(f))
                    return f;
            }
            if (s_index == null)
            {
                s_index = new Dictionary<string, string>();
                if (Directory.Exists(root))
                    foreach (string f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                        s_index[Path.GetRelativePath(root, f).Replace('\\', '/').ToLowerInvariant()] = f;
            }
            foreach (string e in exts)
                if (s_index.TryGetValue((path + e).ToLowerInvariant(), out string f) && File.Exists(f))
                    return f;
            return null;
        }
    }
}
