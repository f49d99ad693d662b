using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Loads local files through UnityWebRequest in coroutines. On success the request itself goes
/// to the callback, whose reader (AssetManager) takes the content and disposes it; so each call
/// gets its own request, and two loads of one path are not merged into one.
/// </summary>
public class LocalLoadHelper : MonoSingleton<LocalLoadHelper>
{
    private class Load
    {
        public UnityWebRequest req;
        public Coroutine co;
    }

    private Dictionary<string, List<Load>> loads = new Dictionary<string, List<Load>>();

    public void StartLoad(string path, eAssetType type, Action<object> cb, Action<float> progressCb, Action<string> errCb)
    {
        var load = new Load { req = CreateRequest(path.Contains("://") ? path : "file://" + path, type) };
        if (!loads.ContainsKey(path))
        {
            loads[path] = new List<Load>();
        }
        loads[path].Add(load);
        load.co = StartCoroutine(Run(path, load, cb, progressCb, errCb));
    }

    /// <summary>
    /// Aborts every running load of path; none of their callbacks run.
    /// </summary>
    public void StopLocalLoad(string path)
    {
        List<Load> list;
        if (loads.TryGetValue(path, out list))
        {
            loads.Remove(path);
            foreach (var load in list)
            {
                if (load.co != null)
                {
                    StopCoroutine(load.co);
                }
                load.req.Abort();
                load.req.Dispose();
            }
        }
    }

    /// <summary>
    /// The download handler matches what the reader asks for: DownloadHandlerTexture,
    /// AssetBundle or AudioClip .GetContent, else the raw bytes (Text, NormalFile...).
    /// </summary>
    private static UnityWebRequest CreateRequest(string url, eAssetType type)
    {
        switch (type)
        {
            case eAssetType.Texture:
                return UnityWebRequestTexture.GetTexture(url);
            case eAssetType.AssetBundle:
                return UnityWebRequestAssetBundle.GetAssetBundle(url);
            case eAssetType.Audio:
                // The game's audio is WAV.
                return UnityWebRequestMultimedia.GetAudioClip(url, AudioType.WAV);
            default:
                return UnityWebRequest.Get(url);
        }
    }

    private IEnumerator Run(string path, Load load, Action<object> cb, Action<float> progressCb, Action<string> errCb)
    {
        var req = load.req;
        req.SendWebRequest();
        while (!req.isDone)
        {
            if (progressCb != null)
            {
                progressCb(req.downloadProgress);
            }
            yield return null;
        }

        List<Load> list;
        if (loads.TryGetValue(path, out list))
        {
            list.Remove(load);
            if (list.Count == 0)
            {
                loads.Remove(path);
            }
        }

        if (!string.IsNullOrEmpty(req.error))
        {
            string err = path + ": " + req.error;
            req.Dispose();
            if (errCb != null)
            {
                errCb(err);
            }
            yield break;
        }
        if (progressCb != null)
        {
            progressCb(1f);
        }
        if (cb != null)
        {
            cb(req);
        }
    }
}
