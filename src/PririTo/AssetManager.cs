/*
 * Loads assets either from local storage through the injected ILoadManager or from Unity's
 * Resources folder. LoadFromSD builds the local path for the asset type and name and hands back
 * the raw UnityWebRequest. The typed loaders wrap it: each extracts a Texture2D, AssetBundle,
 * AudioClip or text with the matching download handler, passes it on, and then disposes the
 * request. Readiness is taken entirely from the load manager.
 */
using UnityEngine;
using UnityEngine.Networking;
namespace PririTo
{
    public class AssetManager : IAssetManager, IMgr
    {
        private ILoadManager loadMgr;

        public AssetManager(ILoadManager _loadMgr)
        {
            loadMgr = _loadMgr;
        }
        public void Init()
        {

        }
        public bool IsInited()
        {
            return loadMgr.IsInited();
        }

        public bool CanSkip()
        {
            return false;
        }

        /// <summary>
        /// The result is cast to UnityWebRequest, so the load manager must deliver one for these
        /// types. A null result or a null callback skips the callback, and an error is only logged,
        /// so on failure the caller's callback does not run.
        /// </summary>
        public void LoadFromSD(eAssetType type, string name, System.Action<UnityWebRequest> callback, System.Action<float> progressCb)
        {
            string path = PathUtils.GetResourceLocalPath(type, name);
            loadMgr.LoadFromLocal(path, type, progressCb, (obj) =>
             {
                 if (obj != null && callback != null)
                 {
                     Debug.Log("Loaded!");
                     callback((UnityWebRequest)obj);
                 }
             }, (err) =>
             {
                 Debug.LogError("LoadError!" + err);
             });
        }

        /// <summary>
        /// Each typed loader disposes the request right after its callback returns, so the callback
        /// runs while the request is still valid.
        /// </summary>
        public void LoadTextureFromSD(string name, System.Action<Texture2D> callback, System.Action<float> progressCb)
        {
            LoadFromSD(eAssetType.Texture, name, (www) =>
           {
               callback(DownloadHandlerTexture.GetContent(www));
               www.Dispose();
           }, progressCb);
        }

        /// <summary>
        /// The .ab suffix is added when missing, so "level1" and "level1.ab" load the same file.
        /// </summary>
        public void LoadAssetBundleFromSD(string name, System.Action<AssetBundle> callback, System.Action<float> progressCb)
        {
            if (!name.EndsWith(".ab"))
            {
                name += ".ab";
            }
            LoadFromSD(eAssetType.AssetBundle, name, (www) =>
            {
                callback(DownloadHandlerAssetBundle.GetContent(www));
                www.Dispose();
            }, progressCb);
        }

        public void LoadAudioFromSD(string name, System.Action<AudioClip> callback, System.Action<float> progressCb)
        {
            LoadFromSD(eAssetType.Audio, name, (www) =>
            {
                callback(DownloadHandlerAudioClip.GetContent(www));
                www.Dispose();
            }, progressCb);
        }

        public void LoadTxtFromSD(string name, System.Action<string> callback, System.Action<float> progressCb)
        {
            LoadFromSD(eAssetType.Text, name, (www) =>
           {
               callback(DownloadHandlerBuffer.GetContent(www));
               www.Dispose();
           }, progressCb);
        }

        /// <summary>
        /// Resources.Load returns null when nothing exists at the mapped path or the asset there is
        /// not of type T.
        /// </summary>
        public T LoadFromResource<T>(eAssetType type, string name) where T : UnityEngine.Object
        {
            return Resources.Load<T>(PathUtils.GetResourceResourcePath(type, name));
        }

        public UnityEngine.Object LoadFromResource(eAssetType type, string name)
        {
            return Resources.Load(PathUtils.GetResourceResourcePath(type, name));
        }

        /// <summary>
        /// Only drops the load manager reference.
        /// </summary>
        public virtual void Dispose()
        {
            this.loadMgr = null;
        }
    }
}
