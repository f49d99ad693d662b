/*
 * Holds the state of one pending load so that several callers can share it. Each request keeps
 * lists of progress, completion and error callbacks. The lists start with the first caller's
 * callbacks and grow as later callers are added. Each On method passes its value to every list
 * entry in order. LocalReq carries a path and object-typed completion callbacks; NetReq carries a
 * URL, a local path and string completion callbacks.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace PririTo {
    public class LocalReq {
        public string path;
        public List<Action<float>> progressCb;
        public List<Action<object>> callback;
        public List<Action<string>> errCb;

        public LocalReq (string _path, Action<float> _progressCb, Action<object> _callback, Action<string> _errCb) {
            path = _path;
            // Each list starts with the given callback even when it is null; the On methods below
            // skip null entries.
            progressCb = new List<Action<float>> { _progressCb };
            callback = new List<Action<object>> { _callback };
            errCb = new List<Action<string>> { _errCb };
        }

        public void OnProgress (float p) {
            for (int i = 0; i < progressCb.Count; i++) {
                if(progressCb[i]!=null)
                    progressCb[i].Invoke (p);
            }
        }
        public void OnComplete (string p) {
            for (int i = 0; i < callback.Count; i++) {
                if (callback[i]!=null)
                    callback[i].Invoke (p);
            }
        }
        public void OnError (string e) {
            for (int i = 0; i < errCb.Count; i++) {
                if(errCb[i]!=null)
                    errCb[i].Invoke (e);
            }
        }
    }

    public class NetReq {
        public string url;
        public string localPath;
        public List<Action<float>> progressCb;
        public List<Action<string>> callback;
        public List<Action<string>> errCb;

        public NetReq (string _url, string _localPath, Action<float> _progressCb, Action<string> _callback, Action<string> _errCb) {
            url = _url;
            localPath = _localPath;
            // NetReq's On methods invoke every entry without a null check, so every callback added
            // here or later must be non-null.
            progressCb = new List<Action<float>> { _progressCb };
            callback = new List<Action<string>> { _callback };
            errCb = new List<Action<string>> { _errCb };
        }

        public void OnProgress (float p) {
            for (int i = 0; i < progressCb.Count; i++) {
                progressCb[i].Invoke (p);
            }
        }
        public void OnTotal (int p) {

        }
        public void OnComplete (string p) {
            for (int i = 0; i < callback.Count; i++) {
                callback[i].Invoke (p);
            }
        }
        public void OnError (string e) {
            for (int i = 0; i < errCb.Count; i++) {
                errCb[i].Invoke (e);
            }
        }
    }

}
