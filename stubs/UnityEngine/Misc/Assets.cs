// Stand-in for UnityEngine asset types: Texture, Texture2D, Sprite, TextAsset, Font, AudioClip, AssetBundle (engine stand-in run headless by host/).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, WAV = 20 }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    /// <summary>Size only; no pixels are kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

        /// <summary>A texture sized from a PNG or JPEG header (8 x 8 when the header can't be read).</summary>
        internal static Texture2D FromImage(byte[] data, string name)
        {
            Texture2D t = new Texture2D(8, 8);
            t.name = name ?? "";
            t.ReadSize(data);
            return t;
        }

        internal bool ReadSize(byte[] d)
        {
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
            {
                m_Width = BE(d, 16, 4);
                m_Height = BE(d, 20, 4);
                return true;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    byte m = d[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        m_Height = BE(d, i + 5, 2);
                        m_Width = BE(d, i + 7, 2);
                        return true;
                    }
                    i += 2 + BE(d, i + 2, 2);
                }
            }
            return false;
        }

        private static int BE(byte[] d, int at, int n)
        {
            int v = 0;
            for (int k = 0; k < n; k++) v = (v << 8) | d[at + k];
            return v;
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In pixels from the rect's bottom-left corner, like Unity.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public class TextAsset : Object
    {
        private string m_Text;
        private byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        /// <summary>The bytes decoded as UTF-8 (a byte-order mark is honoured and dropped).</summary>
        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    using (StreamReader r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) m_Text = r.ReadToEnd();
                }
                return m_Text;
            }
        }

        public override string ToString() => text;
    }

    public sealed class Font : Object
    {
        public Font() { }
    }

    /// <summary>Length and format only; nothing is decoded or played.</summary>
    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }

        /// <summary>Length = data bytes / byte rate from the WAV header; 1 s when the header can't be read.</summary>
        internal static AudioClip FromWav(byte[] data, string name)
        {
            AudioClip c = Create(name ?? "", 44100, 1, 44100, false);
            try
            {
                if (data == null || data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
                {
                    return c;
                }
                int ch = 0, rate = 0, byteRate = 0, align = 0;
                for (int i = 12; i + 8 <= data.Length;)
                {
                    string id = Encoding.ASCII.GetString(data, i, 4);
                    long size = BitConverter.ToUInt32(data, i + 4);
                    if (id == "fmt " && i + 24 <= data.Length)
                    {
                        ch = BitConverter.ToUInt16(data, i + 10);
                        rate = BitConverter.ToInt32(data, i + 12);
                        byteRate = BitConverter.ToInt32(data, i + 16);
                        align = BitConverter.ToUInt16(data, i + 20);
                    }
                    else if (id == "data" && byteRate > 0)
                    {
                        size = Math.Min(size, data.Length - i - 8);
                        c.channels = ch;
                        c.frequency = rate;
                        c.samples = align > 0 ? (int)(size / align) : 0;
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
