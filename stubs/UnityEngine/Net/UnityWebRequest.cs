// Stand-in for UnityEngine.Networking.UnityWebRequest and its async operation (engine stand-in run headless by host/).
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    /// <summary>
    /// Loads http(s):// with HttpClient on a background task, and file:// or a plain local path with a file read.
    /// Completion is published on the main thread from the frame loop, never inside SendWebRequest.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        public const string kHttpVerbGET = "GET";
        private static readonly HttpClient s_Http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly object m_Lock = new object();
        private CancellationTokenSource m_Cancel;
        private UnityWebRequestAsyncOperation m_Op;
        private volatile bool m_Ready;
        private byte[] m_Data;
        private long m_Code;
        private string m_Error;
        private Result m_Result = Result.InProgress;

        public UnityWebRequest(string url)
        {
            this.url = url;
            method = kHttpVerbGET;
        }

        /// <summary>
        /// The upload handler is ignored, so no request body is ever sent. Unity sends the upload
        /// handler's data.
        /// </summary>
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, object uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public string url { get; }
        public string method { get; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public string error => isDone ? m_Error : null;
        public long responseCode => isDone ? m_Code : 0;
        /// <summary>
        /// No partial progress while the request is in flight. It is -1 before sending, 0 until
        /// done, then 1. downloadedBytes below likewise stays 0 until completion, where Unity
        /// counts bytes as they arrive.
        /// </summary>
        public float downloadProgress => isDone ? 1f : m_Op == null ? -1f : 0f;
        public ulong downloadedBytes => isDone && m_Data != null ? (ulong)m_Data.Length : 0UL;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Op != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            }
            m_Op = new UnityWebRequestAsyncOperation();
            m_Cancel = new CancellationTokenSource();
            string u = url ?? "";
            if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                CancellationToken token = m_Cancel.Token;
                Task.Run(() => FetchHttp(u, token));
            }
            else if (u.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || !u.Contains("://"))
            {
                // Local reads finish at once, so the frame they complete on does not depend on timing.
                ReadFile(u);
            }
            else
            {
                Finish(null, 0, "Unsupported Protocol", Result.ConnectionError);
            }
            EngineHost.AddTimer(0f, null, null, Poll);
            return m_Op;
        }

        private void ReadFile(string u)
        {
            string path = u;
            try
            {
                if (u.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    path = new Uri(u).LocalPath;
                }
                Finish(File.ReadAllBytes(path), 200, null, Result.Success);
            }
            catch (Exception)
            {
                Finish(null, 0, "Cannot connect to destination host", Result.ConnectionError);
            }
        }

        private async Task FetchHttp(string u, CancellationToken token)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), u);
                using (HttpResponseMessage res = await s_Http.SendAsync(req, token).ConfigureAwait(false))
                {
                    byte[] body = await res.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    int code = (int)res.StatusCode;
                    if (code >= 400)
                    {
                        Finish(body, code, "HTTP/1.1 " + code + " " + res.ReasonPhrase, Result.ProtocolError);
                    }
                    else
                    {
                        Finish(body, code, null, Result.Success);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Finish(null, 0, token.IsCancellationRequested ? "Request aborted" : "Request timeout", Result.ConnectionError);
            }
            catch (HttpRequestException e)
            {
                SocketError se = (e.InnerException as SocketException)?.SocketErrorCode ?? SocketError.SocketError;
                bool dns = se == SocketError.HostNotFound || se == SocketError.TryAgain || se == SocketError.NoData;
                Finish(null, 0, dns ? "Cannot resolve destination host" : "Cannot connect to destination host", Result.ConnectionError);
            }
            catch (Exception e)
            {
                Finish(null, 0, e.Message, Result.ConnectionError);
            }
        }

        /// <summary>Records the outcome (first one wins); the frame loop publishes it.</summary>
        private void Finish(byte[] data, long code, string err, Result r)
        {
            lock (m_Lock)
            {
                if (m_Ready) return;
                m_Data = data;
                m_Code = code;
                m_Error = err;
                m_Result = r;
                m_Ready = true;
            }
        }

        private void Poll()
        {
            if (!m_Ready)
            {
                EngineHost.AddTimer(0f, null, null, Poll);
                return;
            }
            try
            {
                if (m_Result == Result.Success || m_Result == Result.ProtocolError)
                {
                    downloadHandler?.Receive(m_Data ?? new byte[0]);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            isDone = true;
            m_Op.progress = 1f;
            m_Op.isDone = true;
        }

        public void Abort()
        {
            if (m_Op == null || isDone) return;
            Finish(null, 0, "Request aborted", Result.ConnectionError);
            m_Cancel?.Cancel();
        }

        public void Dispose()
        {
            Abort();
            downloadHandler?.Dispose();
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(true), null);
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, 0u), null);
    }
}
