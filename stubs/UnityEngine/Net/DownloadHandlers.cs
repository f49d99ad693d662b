// Stand-in for UnityEngine.Networking download handlers and UnityEngine.WWW (engine stand-in run headless by host/).
using System;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    /// <summary>Receives the whole body once, on the main thread, when the request completes.</summary>
    public class DownloadHandler : IDisposable
    {
        private byte[] m_Data;

        public byte[] data => m_Data;

        public string text
        {
            get
            {
                if (m_Data == null) return null;
                using (StreamReader r = new StreamReader(new MemoryStream(m_Data), Encoding.UTF8, true)) return r.ReadToEnd();
            }
        }

        internal virtual void Receive(byte[] body)
        {
            m_Data = body;
        }

        public virtual void Dispose() { }

        internal static T Of<T>(UnityWebRequest www) where T : DownloadHandler => www?.downloadHandler as T;
        internal static byte[] DataOf(UnityWebRequest www) => www?.downloadHandler?.data;
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) => www?.downloadHandler?.text;
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D m_Texture;

        /// <summary>
        /// The readable flag is ignored.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        /// <summary>A blank texture.</summary>
        public Texture2D texture => m_Texture ?? (m_Texture = data != null ? new Texture2D() : null);

        public static Texture2D GetContent(UnityWebRequest www)
        {
            DownloadHandlerTexture h = Of<DownloadHandlerTexture>(www);
            if (h != null) return h.texture;
            byte[] d = DataOf(www);
            return d != null ? new Texture2D() : null;
        }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        private readonly string m_Name;
        private AudioClip m_Clip;

        /// <summary>
        /// The audio type is ignored, and the body is always read as a WAV header. Unity picks the
        /// decoder from the audio type.
        /// </summary>
        public DownloadHandlerAudioClip(string url, AudioType audioType) { m_Name = NameOf(url); }
        public AudioClip audioClip => m_Clip ?? (m_Clip = data != null ? AudioClip.FromWav(data, m_Name) : null);

        internal static string NameOf(string url) => string.IsNullOrEmpty(url) ? "" : Path.GetFileNameWithoutExtension(url.Split('?')[0]);

        public static AudioClip GetContent(UnityWebRequest www)
        {
            DownloadHandlerAudioClip h = Of<DownloadHandlerAudioClip>(www);
            if (h != null) return h.audioClip;
            byte[] d = DataOf(www);
            return d != null ? AudioClip.FromWav(d, NameOf(www.url)) : null;
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private AssetBundle m_Bundle;

        /// <summary>
        /// The crc is ignored. Unity checks a non-zero crc against the bundle and fails the load on
        /// a mismatch.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { }
        /// <summary>The bundle parsed from the body (see AssetBundle), once.</summary>
        public AssetBundle assetBundle => m_Bundle ?? (m_Bundle = data != null ? AssetBundle.LoadFromMemory(data) : null);

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            DownloadHandlerAssetBundle h = Of<DownloadHandlerAssetBundle>(www);
            if (h != null) return h.assetBundle;
            byte[] d = DataOf(www);
            return d != null ? AssetBundle.LoadFromMemory(d) : null;
        }
    }

    /// <summary>Writes the body to a file when the request succeeds.</summary>
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string m_Path;

        public DownloadHandlerFile(string path) { m_Path = path; }

        internal override void Receive(byte[] body)
        {
            string dir = Path.GetDirectoryName(m_Path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(m_Path, body);
            base.Receive(body);
        }
    }
}

namespace UnityEngine
{
    /// <summary>Legacy loader over a UnityWebRequest; coroutines yielding it wait until isDone.</summary>
    public class WWW : CustomYieldInstruction
    {
        private readonly UnityWebRequest m_Request;

        public WWW(string url)
        {
            m_Request = UnityWebRequest.Get(url);
            m_Request.SendWebRequest();
        }

        public bool isDone => m_Request.isDone;
        public override bool keepWaiting => !isDone;
        /// <summary>
        /// Jumps from 0 to 1 on completion, with no fractional progress in between.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error => m_Request.error;
        public byte[] bytes => isDone ? m_Request.downloadHandler.data ?? new byte[0] : new byte[0];
    }
}
