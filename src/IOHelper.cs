using System;
using System.IO;
using System.Security.Cryptography;
using LitJson;

namespace PririTo
{
    /// <summary>
    /// Save files as JSON (LitJson), and file hashes for the update check.
    /// </summary>
    public static class IOHelper
    {
        public static bool IsFileExists(string path)
        {
            return File.Exists(path);
        }

        public static void SetData<T>(string path, T data)
        {
            var writer = new JsonWriter { PrettyPrint = true };
            JsonMapper.ToJson(data, writer);
            PathUtils.CheckPath(path);
            File.WriteAllText(path, writer.ToString().TrimStart());
        }

        public static T GetData<T>(string path)
        {
            return JsonMapper.ToObject<T>(File.ReadAllText(path));
        }

        /// <summary>
        /// Lowercase hex MD5 of the file's bytes, as listed in the update file list.
        /// </summary>
        public static string md5file(string path)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
