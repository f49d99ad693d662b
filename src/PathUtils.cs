using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Where assets live. Each asset type has a folder named after it (Prefab, Effect, UI, Texture,
/// Audio, Localization...): Resources/&lt;Type&gt;/&lt;name&gt; in the build,
/// persistentDataPath/Resources/&lt;Type&gt;/&lt;name&gt; on the device, and the same relative
/// path under the web root for updates.
/// </summary>
public static class PathUtils
{
    /// <summary>
    /// Web root of the update server; the environment variable GAME_RESOURCE_WEB_ROOT overrides it.
    /// </summary>
    private const string DEFAULT_WEB_ROOT = "http://127.0.0.1:8080/";

    private static string GetRelativePath(eAssetType type, string name)
    {
        return type.ToString() + "/" + name;
    }

    public static string GetResourceResourcePath(eAssetType type, string name)
    {
        return GetRelativePath(type, name);
    }

    public static string GetResourceLocalPath(eAssetType type, string name)
    {
        return GetResourceLocalPath(GetRelativePath(type, name));
    }

    /// <summary>
    /// "" gives the local resource root itself.
    /// </summary>
    public static string GetResourceLocalPath(string relativePath)
    {
        string root = Application.persistentDataPath + "/Resources";
        return string.IsNullOrEmpty(relativePath) ? root : root + "/" + relativePath.TrimStart('/');
    }

    public static string GetResourceWebPath(eAssetType type, string name)
    {
        return GetResourceWebPath(GetRelativePath(type, name));
    }

    public static string GetResourceWebPath(string relativePath)
    {
        string root = Environment.GetEnvironmentVariable("GAME_RESOURCE_WEB_ROOT");
        if (string.IsNullOrEmpty(root))
        {
            root = DEFAULT_WEB_ROOT;
        }
        return root.TrimEnd('/') + "/" + relativePath.TrimStart('/');
    }

    /// <summary>
    /// Creates the folder that will hold filePath if it is missing.
    /// </summary>
    public static void CheckPath(string filePath)
    {
        string dir = Path.GetDirectoryName(filePath);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }
}
