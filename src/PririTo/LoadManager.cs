/*
 * Starts web downloads and local asset loads through the download and local-load helpers, and
 * reports progress, completion and errors to callers. Web requests are keyed by URL in allWebReqs.
 * A second request for a URL that is already downloading adds its callbacks to the existing NetReq
 * instead of starting another download. The list overloads call the single-item methods and
 * combine per-item progress into one overall value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace PririTo {
    public class LoadManager : ILoadManager, IMgr {
        private Dictionary<string, NetReq> allWebReqs = new Dictionary<string, NetReq> ();

        public LoadManager () {

        }

        public void Init () {

        }

        public bool IsInited () {
            return true;
        }

        public bool CanSkip () {
            return true;
        }

        public void LoadFromWeb (string url, string savePath, Action<float> progressCb, Action<string> callback, Action<string> errCb) {
            PathUtils.CheckPath (savePath);

            Action<string> cb = delegate (string path) {
                allWebReqs[url].OnComplete (path);
                allWebReqs.Remove (url);
            };
            // A failed download is dropped before its callers hear of it, so they can try again.
            Action<string> onError = delegate (string e) {
                NetReq req = allWebReqs[url];
                allWebReqs.Remove (url);
                req.OnError (e);
            };

            if (!allWebReqs.ContainsKey (url)) {
                WebloadHandler handler = DownloadHelper.inst.StartDownload (url, savePath);
                // When the download helper returns null, nothing is recorded and the caller hears
                // of it through errCb.
                if (handler != null) {
                    allWebReqs.Add (url, new NetReq (url, savePath, progressCb, callback, errCb));
                    handler.RegisteProgressBack (allWebReqs[url].OnProgress);
                    handler.RegisteReceiveTotalLengthBack (allWebReqs[url].OnTotal);
                    handler.RegisteCompleteBack (cb);
                    handler.RegisteErrorBack (onError);
                } else {
                    errCb ("Download already running: " + url);
                }
            } else {
                //已经在加载
                //添加回调
                allWebReqs[url].progressCb.Add (progressCb);
                allWebReqs[url].callback.Add (callback);
                allWebReqs[url].errCb.Add (errCb);
            }
        }

        public void LoadFromWeb (List<string> url, List<string> savePath, Action<float> progressCb, Action<List<string>> cb, Action<string> errCb) {
            if (url.Count != savePath.Count) {
                throw new System.Exception ("LoadFromWeb url.Length!=savePath.Length!");
            }

            // finished is shared by all items, so both the completion check and the progress base
            // count the downloads finished so far.
            int finished = 0;
            Action<string> callback = delegate (string name) {
                // The completed path is mapped back to its URL by its index in savePath, so save
                // paths are expected to be distinct.
                allWebReqs.Remove (url[savePath.IndexOf (name)]);
                finished++;
                if (finished >= url.Count) {
                    cb (savePath);
                }
            };

            Action<float> pCb = delegate (float progress) {
                // Each item owns an equal slice of the range 0 to 1. Example: with 4 URLs, 1
                // finished and the current one at 0.5, this reports 1/4 + 0.5/4 = 0.375.
                progressCb ((finished / (float) url.Count) + (progress * 1.0f / url.Count));
            };

            for (int i = 0; i < url.Count; i++) {
                PathUtils.CheckPath (savePath[i]);
                LoadFromWeb (url[i], savePath[i], pCb, callback, errCb);
            }
        }

        public void StopLoadFromWeb (string url) {
            DownloadHelper.inst.StopDownload (url);
            // Dropping the entry means a later request for the same URL starts a new download
            // instead of joining this one.
            allWebReqs.Remove (url);
        }
        public void StopLoadFromWeb (List<string> urls) {
            for (var i = 0; i < urls.Count; i++) {
                StopLoadFromWeb (urls[i]);
            }
        }

        public void LoadFromLocal (string path, eAssetType type, Action<float> progressCb, Action<object> cb, Action<string> errorCb) {
            Debug.Log (path);
            LocalLoadHelper.inst.StartLoad (path, type, cb, progressCb, errorCb);
        }

        public void LoadFromLocal (List<string> path, List<eAssetType> types, Action<float> progressCb, Action<List<object>> cb, Action<string> errCb) {
            // Assets are added as loads complete, so their order follows completion, not the order
            // of path. types is read by the same index as path.
            List<object> assets = new List<object> ();

            int finished = 0;
            for (var i = 0; i < path.Count; i++) {
                LocalLoadHelper.inst.StartLoad (path[i], types[i], ((asset) => {
                    assets.Add (asset);
                    finished++;
                    if (finished >= path.Count && cb != null) {
                        cb (assets);
                    }
                }), ((progress) => {
                    // Progress is split the same way as in the web list overload. Example: with 2
                    // paths, none finished and the first at 0.4, this reports 0 + 0.5 * 0.4 = 0.2.
                    progressCb ((finished / (float) path.Count) + 1.0f / path.Count * progress);
                }), errCb);
            }
        }

        public void StopLoadFromLocal (string path) {
            LocalLoadHelper.inst.StopLocalLoad (path);
        }

        public void StopLoadFromLocal (List<string> paths) {
            for (var i = 0; i < paths.Count; i++) {
                LocalLoadHelper.inst.StopLocalLoad (paths[i]);
            }
        }

        public void Dispose () {
            DownloadHelper.inst.StopAllCoroutines ();
        }
    }
}
