// Stand-in for UnityEngine asset types: Texture2D, Sprite, TextAsset, Font, AudioClip, AssetBundle (engine stand-in run headless by host/).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum AudioType { WAV = 20 }

    /// <summary>Keeps nothing (no size, no pixels).</summary>
    public class Texture2D : Object
    {
        internal Texture2D() { }
    }

    /// <summary>Keeps only its name.</summary>
    public sealed class Sprite : Object
    {
        internal Sprite() { }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;

        public override string ToString() => text;
    }

    public sealed class Font : Object
    {
        private Font() { }
    }

    /// <summary>Length only; nothing is decoded or played.</summary>
    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        public float length { get; private set; }

        /// <summary>Length = data bytes / byte rate from the WAV header; 1 s when the header can't be read.</summary>
        internal static AudioClip FromWav(byte[] data, string name)
        {
            AudioClip c = new AudioClip { name = name ?? "", length = 1f };
            try
            {
                if (data == null || data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
                {
                    return c;
                }
                int byteRate = 0;
                for (int i = 12; i + 8 <= data.Length;)
                {
                    string id = Encoding.ASCII.GetString(data, i, 4);
                    long size = BitConverter.ToUInt32(data, i + 4);
                    if (id == "fmt " && i + 24 <= data.Length)
                    {
                        byteRate = BitConverter.ToInt32(data, i + 16);
                    }
                    else if (id == "data" && byteRate > 0)
                    {
                        size = Math.Min(size, data.Length - i - 8);
                        c.length = (float)size / byteRate;
                        return c;
                    }
                    i += 8 + (int)size + (int)(size & 1);
                }
            }
            catch (Exception)
            {
            }
            return c;
        }
    }

    /// <summary>Here a bundle is one prefab text file (see the prefab loader); its root is the only asset.</summary>
    public class AssetBundle : Object
    {
        private GameObject m_Root;

        private AssetBundle() { }

        public Object mainAsset => m_Root;

        public static AssetBundle LoadFromMemory(byte[] binary) => Load(binary, "AssetBundle");

        private static AssetBundle Load(byte[] binary, string source)
        {
            try
            {
                string text;
                using (StreamReader r = new StreamReader(new MemoryStream(binary ?? new byte[0]), Encoding.UTF8, true)) text = r.ReadToEnd();
                GameObject root = PrefabLoader.Parse(text, source);
                if (root == null) return null;
                return new AssetBundle { m_Root = root, name = Path.GetFileNameWithoutExtension(source) };
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to load AssetBundle " + source + ": " + e.Message);
                return null;
            }
        }

        /// <summary>The root, when the name (ignoring case, folder and extension) matches it or it is the only asset (always, here).</summary>
        public Object LoadAsset(string name) => m_Root;

        /// <summary>With true the loaded root is destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && m_Root != null)
            {
                Destroy(m_Root);
            }
            m_Root = null;
        }
    }
}
