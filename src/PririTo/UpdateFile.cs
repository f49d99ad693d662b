/*
 * Replaces one local file with a fresh download: it deletes the file at localPath if present, then
 * has the load manager fetch webPath into localPath and calls callback on success, passing
 * progress and errors straight to the given callbacks.
 */
using System;
using System.IO;
using UnityEngine;

namespace PririTo {
    public class UpdateFile {

        private string localPath;
        private string webPath;
        private ILoadManager loadMgr;


        public UpdateFile(ILoadManager _loadMgr, string _localPath, string _webPath) {
            this.localPath = _localPath;
            this.webPath = _webPath;
            this.loadMgr = _loadMgr;
        }

        public void UpdateLocalFile(Action callback, Action<float> progressCb, Action<string> errCb) {

            FileInfo fileInfo = new FileInfo(this.localPath);
            if (!fileInfo.Exists) {
                Debug.Log("not found!!!!");
            } else {
                File.Delete(this.localPath);
            }

            this.loadMgr.LoadFromWeb(this.webPath, this.localPath, progressCb, (p) => {
                Debug.Log("文件已更新：" + this.webPath + "--更新到" + p);
                callback.Invoke();
            }, errCb);
        }
    }
}
