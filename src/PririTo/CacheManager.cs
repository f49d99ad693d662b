/*
 * Caches asset bundles loaded from local storage. PreLoadAssetBundle queues each requested name in
 * loadingList and also records it in the scene list. An update callback on SupportBehavior then
 * loads the queue head, one bundle at a time, through the asset manager. The head stays in the
 * queue while it loads and is removed when its bundle arrives, which also clears loadingAsset so
 * the next load can start. Lookups search the scene list before the don't-delete list, and
 * UnLoadCurrentSceneRes disposes the scene bundles together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace PririTo
{
    public class CacheManager : ICacheManager, IMgr
    {
        private IAssetManager assetMgr;
        private List<CachedAssetBundle> loadingList = new List<CachedAssetBundle>();
        public CacheManager(IAssetManager _assetMgr)
        {
            this.assetMgr = _assetMgr;
        }

        /// <summary>
        /// Bundles belonging to the current scene, including ones still queued; its count is the
        /// denominator of loadingProgress.
        /// </summary>
        private List<CachedAssetBundle> currentSceneCachedObjects = new List<CachedAssetBundle>();
        /// <summary>
        /// Searched after the scene list and left untouched by UnLoadCurrentSceneRes.
        /// </summary>
        private List<CachedAssetBundle> dontDeleteCacheObjects = new List<CachedAssetBundle>();

        public void Init()
        {
        }
        public bool CanSkip()
        {
            return false;
        }
        public bool IsInited()
        {
            return assetMgr.IsInited();
        }

        /// <summary>
        /// Only scene bundles are released; the don't-delete list is kept.
        /// </summary>
        public void Dispose()
        {
            UnLoadCurrentSceneRes();
        }

        /// <summary>
        /// isLoadingAsset marks that OnUpdate has been registered for the current batch.
        /// loadingAsset is the bundle in flight, or null when none is.
        /// </summary>
        bool isLoadingAsset = false;
        float loadingProgress = 0;
        CachedAssetBundle loadingAsset;
        /// <summary>
        /// OnUpdate is added only while isLoadingAsset is false. The dictionary's enumeration order
        /// decides the load order across asset types.
        /// </summary>
        public void PreLoadAssetBundle(Dictionary<eAssetType, List<string>> resources)
        {
            foreach (var kv in resources)
            {
                for (int i = 0; i < kv.Value.Count; ++i)
                {
                    var asset = new CachedAssetBundle(kv.Value[i], kv.Key);
                    loadingList.Add(asset);
                    currentSceneCachedObjects.Add(asset);
                    if (!isLoadingAsset)
                    {
                        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
                        isLoadingAsset = true;
                    }
                }
            }

        }

        /// <summary>
        /// Returns null when neither list holds the name.
        /// </summary>
        public UnityEngine.Object GetResource(string name)
        {
            var ab = GetAssetBundleByName(name);
            if (ab != null)
            {
                return ab.GetResource();
            }
            return null;
        }
        private CachedAssetBundle GetAssetBundleInSceneList(string name)
        {
            for (int i = 0; i < currentSceneCachedObjects.Count; ++i)
            {
                if (currentSceneCachedObjects[i].name.Equals(name))
                {
                    return currentSceneCachedObjects[i];
                }
            }
            return null;
        }
        private CachedAssetBundle GetAssetBundleInDontDeleteList(string name)
        {
            for (int i = 0; i < dontDeleteCacheObjects.Count; ++i)
            {
                if (dontDeleteCacheObjects[i].name.Equals(name))
                {
                    return dontDeleteCacheObjects[i];
                }
            }
            return null;
        }
        /// <summary>
        /// When a name exists in both lists, the scene entry wins.
        /// </summary>
        private CachedAssetBundle GetAssetBundleByName(string name)
        {
            if (GetAssetBundleInSceneList(name) != null)
            {
                return GetAssetBundleInSceneList(name);
            }
            else
            {
                return GetAssetBundleInDontDeleteList(name);
            }
        }




        private void OnUpdate()
        {
            CheckLoadingProgress();
        }

        /// <summary>
        /// A new load starts only when nothing is in flight, so loads never overlap. Once the queue
        /// empties, the batch flag is cleared.
        /// </summary>
        private void CheckLoadingProgress()
        {
            if (loadingList.Count > 0 && loadingAsset == null)
            {
                loadingAsset = loadingList[0];
                LoadAssetBundle(loadingAsset);
            }
            else if (loadingList.Count == 0)
            {
                isLoadingAsset = false;
            }
        }

        private void LoadAssetBundle(CachedAssetBundle asset)
        {
            Debug.Log("StartLoad");
            Mgr.assetMgr.LoadAssetBundleFromSD(asset.name, (ab) =>
           {
               Debug.Log("StartFinished");
               asset.ab = ab;
               // A bundle unloaded while it was loading is released as soon as it arrives.
               if (!currentSceneCachedObjects.Contains(asset))
               {
                   asset.Dispose();
               }
               // RemoveAt(0) relies on the finished asset still being at the head;
               // UnLoadCurrentSceneRes keeps it there for this reason.
               loadingList.RemoveAt(0);
               loadingAsset = null;
           }, (p) =>
           {
               // The fraction of finished bundles plus this load's share. For example 4 total, 2
               // left, p=0.5 gives 0.125+0.5=0.625.
               loadingProgress = p / currentSceneCachedObjects.Count + (1f - (float)loadingList.Count / currentSceneCachedObjects.Count);
               Debug.Log("Progress" + loadingProgress);
           });
        }

        /// <summary>
        /// The bundle is taken off its list and disposed.
        /// </summary>
        public void UnLoadResource(string name)
        {
            // The scene list is tried first, so at most one entry from one list is released per
            // call.
            CachedAssetBundle asset = GetAssetBundleInSceneList(name);
            if (asset != null)
            {
                currentSceneCachedObjects.Remove(asset);
                asset.Dispose();
                return;
            }
            asset = GetAssetBundleInDontDeleteList(name);
            if (asset != null)
            {
                dontDeleteCacheObjects.Remove(asset);
                asset.Dispose();
            }
        }

        /// <summary>
        /// Walks backwards and disposes every scene bundle. Queued ones are dropped from the queue;
        /// the one loading is released when it arrives.
        /// </summary>
        public void UnLoadCurrentSceneRes()
        {
            // Every queued bundle except the one in flight is dropped. The one in flight must stay
            // at index 0 for the completion callback's RemoveAt(0). With nothing in flight, the
            // queue is emptied.
            loadingList.RemoveAll(asset => asset != loadingAsset);
            for (int i = currentSceneCachedObjects.Count - 1; i >= 0; --i)
            {
                currentSceneCachedObjects[i].Dispose();
            }
            currentSceneCachedObjects.Clear();
        }

        public bool IsLoadingAsset()
        {
            return isLoadingAsset;
        }

        public float GetLoadingProgress()
        {
            return loadingProgress;
        }
    }

}
