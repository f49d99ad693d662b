/*
 * Brings local resource files in line with a server manifest. CheckAllLocalFiles downloads
 * file.txt, reads it back, and makes an UpdateFile for each entry whose local file is missing or
 * whose MD5 differs, skipping entries that resolve outside the resource folder.
 * CheckAndUpdateFiles then starts all those downloads together and calls finishCb after the last
 * one, or at once when nothing needs updating.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace PririTo {
    public class UpdateManager : IUpdateManager, IMgr {
        /// <summary>
        /// Manifest name, fetched and stored under the UpdateFile asset type paths.
        /// </summary>
        public const string FILE_NAME = "file.txt";

        private ILoadManager loadMgr;

        public UpdateManager(ILoadManager _loadMgr) {
            this.loadMgr = _loadMgr;
        }

        public void Init() { }

        /// <summary>
        /// Init does nothing, so this manager is skippable and always reports ready.
        /// </summary>
        public bool CanSkip() {
            return true;
        }

        public bool IsInited() {
            return true;
        }

        public void Dispose() {
            this.loadMgr = null;
        }

        /// <summary>
        /// Downloads run together; completions are counted, not tracked per file, so finishCb fires
        /// once when the count reaches the total.
        /// </summary>
        public void CheckAndUpdateFiles(Action finishCb, Action<float> progressCb, Action<string> errorCb) {
            this.CheckAllLocalFiles((files) => {
                if (files.Count == 0) {
                    finishCb.Invoke();
                    return;
                }

                int fileCount = files.Count;
                int fileUpdated = 0;
                foreach (var f in files) {
                    f.UpdateLocalFile(() => {
                        if (++fileUpdated == fileCount) {
                            finishCb.Invoke();

                        }
                    }, s=> {
                        // Overall progress is finished files plus this file's share: with 4 files,
                        // 1 done and the current one at 0.5 gives 1/4 + 0.5/4 = 0.375.
                        progressCb((float)fileUpdated / fileCount + s / fileCount);
                    }, errorCb);
                }
            }, errorCb);
        }

        /// <summary>
        /// 检查加入所有文件更新镜像
        /// </summary>
        public void CheckAllLocalFiles(Action<List<UpdateFile>> finishCb, Action<string> errorCb) {
            var localFilePath = PathUtils.GetResourceLocalPath(eAssetType.UpdateFile, FILE_NAME);
            var webFilePath = PathUtils.GetResourceWebPath(eAssetType.UpdateFile, FILE_NAME);

            // Manifest download progress is ignored; the saved path p is then read back locally as
            // a normal file.
            this.loadMgr.LoadFromWeb(webFilePath, localFilePath, (progress) => {

            }, (p) => {
                this.loadMgr.LoadFromLocal(p, eAssetType.NormalFile, (progress) => {

                }, (r) => {
                    // The result is cast to UnityWebRequest, decoded as UTF-8 and split on LF; the
                    // MD5 field is trimmed, which also drops a CR left from CRLF lines.
                    var strs = Encoding.UTF8.GetString(((UnityWebRequest)r).downloadHandler.data).Split('\n');

                    // Appended to each download URL as a query value so each check requests a
                    // distinct URL.
                    var timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");

                    List<UpdateFile> files = new List<UpdateFile>();
                    var resourceRoot = GetResourceRoot();
                    for (int i = 0; i < strs.Length; i++) {
                        // Blank lines, such as the one after a final newline, are skipped. Field 1
                        // holds the relative path and field 2 the MD5.
                        if (!string.IsNullOrEmpty(strs[i])) {
                            var fields = strs[i].Split('|');
                            var path = fields[1];
                            var file = PathUtils.GetResourceLocalPath(path);
                            // An entry whose full path leaves the resource root, such as one
                            // climbing out with .., is skipped before any folder is created or
                            // download queued.
                            if (!IsUnderRoot(file, resourceRoot)) {
                                Debug.LogWarning("skip update entry outside resource folder: " + path);
                                continue;
                            }
                            var w_file = PathUtils.GetResourceWebPath(path);
                            var fileDir = Path.GetDirectoryName(file);

                            if (!Directory.Exists(fileDir)) {
                                Directory.CreateDirectory(fileDir);
                            }

                            var web = w_file + "?v=" + timestamp;

                            //如果对应资源文件没有或者md5值不同就需要下载 
                            bool createNew = !File.Exists(file);
                            // The MD5 of an existing file is only computed here and compared
                            // ordinally, so its letter case must match the manifest.
                            if (!createNew) {
                                var listedMd5 = fields[2].Trim();
                                var md5 = IOHelper.md5file(file);
                                Debug.Log(listedMd5 + "-----------" + md5 + "-----------" + fields[1]);
                                createNew = !listedMd5.Equals(md5);
                            }

                            if(createNew) {
                                files.Add(new UpdateFile(this.loadMgr, file, web));
                            }
                        }
                    }

                    // An empty list means everything is current, which CheckAndUpdateFiles treats
                    // as done.
                    if (finishCb != null) {
                        finishCb(files);
                    }
                }, errorCb);
            }, errorCb);
        }

        /// <summary>
        /// Trims trailing separators and adds exactly one, so res and res/ both become res/, and a
        /// sibling such as res2 cannot pass the prefix test.
        /// </summary>
        private static string GetResourceRoot() {
            var root = Path.GetFullPath(PathUtils.GetResourceLocalPath(string.Empty));
            return root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// GetFullPath resolves . and .. segments first; the ordinal prefix test is case-sensitive.
        /// </summary>
        private static bool IsUnderRoot(string file, string root) {
            var full = Path.GetFullPath(file);
            return full.StartsWith(root, StringComparison.Ordinal);
        }
    }
}
