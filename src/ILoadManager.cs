/*
 * Contract for downloading from the web to a save path, or loading local paths as typed assets,
 * singly or in batches; each load reports progress, success or an error string through callbacks
 * and can be stopped by the same URL or path.
 */
using System;
using System.Collections.Generic;

public interface ILoadManager : IMgr {
    void LoadFromWeb(string url, string savePath, Action<float> progressCb, Action<string> cb, Action<string> errCb);
    void LoadFromWeb(List<string> url, List<string> savePath, Action<float> progressCb, Action<List<string>> cb, Action<string> errCb);
    void StopLoadFromWeb(string url);
    void StopLoadFromWeb(List<string> url);


    void LoadFromLocal(string path, eAssetType type, Action<float> progressCb, Action<object> cb, Action<string> errCb);
    void LoadFromLocal(List<string> paths, List<eAssetType> types, Action<float> progressCb, Action<List<object>> cb, Action<string> errCb);
    void StopLoadFromLocal(string url);
    void StopLoadFromLocal(List<string> url);
}
