/*
 * Contract for preloading asset bundles grouped by asset type, getting or unloading loaded
 * resources by name, and reporting loading progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface ICacheManager : IMgr {
    void PreLoadAssetBundle(Dictionary<eAssetType, List<string>> resources);
    UnityEngine.Object GetResource(string name);
    void UnLoadResource(string name);
    bool IsLoadingAsset();
    float GetLoadingProgress();
}
