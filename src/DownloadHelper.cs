using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Downloads a url into a file, one coroutine per url, reporting through a WebloadHandler.
/// </summary>
public class DownloadHelper : MonoSingleton<DownloadHelper>
{
    private Dictionary<string, UnityWebRequest> running = new Dictionary<string, UnityWebRequest>();
    private Dictionary<string, Coroutine> coroutines = new Dictionary<string, Coroutine>();

    /// <summary>
    /// Returns null (nothing started) when the url is already downloading.
    /// </summary>
    public WebloadHandler StartDownload(string url, string savePath)
    {
        if (running.ContainsKey(url))
        {
            return null;
        }
        var req = new UnityWebRequest(url);
        req.downloadHandler = new DownloadHandlerFile(savePath);
        var handler = new WebloadHandler();
        running[url] = req;
        coroutines[url] = StartCoroutine(Download(url, savePath, req, handler));
        return handler;
    }

    public void StopDownload(string url)
    {
        UnityWebRequest req;
        if (running.TryGetValue(url, out req))
        {
            StopCoroutine(coroutines[url]);
            running.Remove(url);
            coroutines.Remove(url);
            req.Abort();
            req.Dispose();
        }
    }

    private IEnumerator Download(string url, string savePath, UnityWebRequest req, WebloadHandler handler)
    {
        req.SendWebRequest();
        // The caller registers its callbacks after StartDownload returns, so the first report
        // comes a frame later.
        yield return null;
        while (!req.isDone)
        {
            handler.OnProgress(req.downloadProgress);
            yield return null;
        }

        running.Remove(url);
        coroutines.Remove(url);
        if (string.IsNullOrEmpty(req.error))
        {
            handler.OnProgress(1f);
            handler.OnTotalLength((int)req.downloadedBytes);
            req.Dispose();
            handler.OnComplete(savePath);
        }
        else
        {
            // The broken file is removed, so a later update check fetches it again.
            string error = "Download failed: " + url + " " + req.error;
            Debug.LogError(error);
            req.Dispose();
            if (File.Exists(savePath))
            {
                File.Delete(savePath);
            }
            handler.OnError(error);
        }
    }
}
