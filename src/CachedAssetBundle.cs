using UnityEngine;

/// <summary>
/// An asset bundle kept by CacheManager. ab stays null until the bundle has loaded.
/// </summary>
public class CachedAssetBundle
{
    public string name;
    public eAssetType type;
    public AssetBundle ab;

    public CachedAssetBundle(string _name, eAssetType _type)
    {
        name = _name;
        type = _type;
    }

    /// <summary>
    /// The bundle's asset called name, else its main asset; null while still loading.
    /// </summary>
    public Object GetResource()
    {
        if (ab == null)
        {
            return null;
        }
        Object asset = ab.LoadAsset(name);
        return asset != null ? asset : ab.mainAsset;
    }

    /// <summary>
    /// Unloads the bundle; objects already made from it stay.
    /// </summary>
    public void Dispose()
    {
        if (ab != null)
        {
            ab.Unload(false);
            ab = null;
        }
    }
}
