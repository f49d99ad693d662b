/*
 * Runs UpdateManager, WebManager and CacheManager against an HttpListener on loopback that serves
 * the temp folder web and logs every path requested, while EngineHost's persistent data path
 * points at a temp save folder. The constructor starts the server on a free port and sets
 * GAME_RESOURCE_WEB_ROOT to its address. Dispose closes the server, restores the variable and
 * deletes both folders. Each test places files with Write or Publish, starts the async work with
 * callbacks, then pumps engine frames with RunUntil until a callback or condition fires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PririTo;
using UnityEngine;
using Xunit;

/// <summary>Hot update (UpdateManager) and WebManager against a resource server on 127.0.0.1 serving a temp folder.</summary>
[Collection("game")]
public class UpdateTests : IDisposable
{
    const string RootVar = "GAME_RESOURCE_WEB_ROOT";
    readonly string web = Directory.CreateTempSubdirectory("colorshoot-web-").FullName;
    readonly string save = HostRun.NewSaveFolder();
    /// <summary>
    /// Kept so that Dispose can put back whatever value the variable held before.
    /// </summary>
    readonly string oldRoot = Environment.GetEnvironmentVariable(RootVar);
    readonly HttpListener server = new HttpListener();
    /// <summary>
    /// Serve adds to this from a pool thread, under a lock.
    /// </summary>
    readonly List<string> requested = new List<string>();
    readonly string root;

    public UpdateTests()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = save;
        // Binding port 0 lets the OS assign a free port; the probe is stopped so the HttpListener
        // can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        server.Prefixes.Add(root);
        server.Start();
        // Started without awaiting; the loop ends when Dispose closes the listener.
        Task.Run(Serve);
        Environment.SetEnvironmentVariable(RootVar, root);
    }

    async Task Serve()
    {
        while (server.IsListening)
        {
            HttpListenerContext c;
            // GetContextAsync throws once the listener is closed, and that ends the loop.
            try { c = await server.GetContextAsync(); } catch { return; }
            // The unescaped path, without its leading slash, is logged as requested and looked up
            // under web.
            var rel = Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/');
            lock (requested) requested.Add(rel);
            var file = Path.Combine(web, rel);
            if (File.Exists(file))
                await c.Response.OutputStream.WriteAsync(File.ReadAllBytes(file));
            else
                c.Response.StatusCode = 404;
            // Closing the response sends it, for the 404 case as well.
            c.Response.Close();
        }
    }

    public void Dispose()
    {
        server.Close();
        EngineHost.Reset();
        Environment.SetEnvironmentVariable(RootVar, oldRoot);
        Directory.Delete(web, true);
        Directory.Delete(save, true);
    }

    static void Write(string dir, string rel, string text)
    {
        var path = Path.Combine(dir, rel);
        // Parent folders are created first, so nested paths such as Audio/Sub work.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    /// <summary>
    /// Downloaded files land under the save folder's Resources.
    /// </summary>
    string Local(string rel) => Path.Combine(save, "Resources", rel);

    /// <summary>Puts the files on the server and lists them in UpdateFile/file.txt with the md5 given (or their own).</summary>
    void Publish(params (string rel, string text, string md5)[] files)
    {
        var list = "";
        foreach (var f in files)
        {
            // A null text publishes only the list entry, so fetching that file gets a 404.
            if (f.text != null)
                Write(web, f.rel, f.text);
            // Each entry is "1|path|md5" ending in CRLF. A null md5 means the hash of the file's
            // own text.
            list += "1|" + f.rel + "|" + (f.md5 ?? Md5(f.text)) + "\r\n";
        }
        Write(web, "UpdateFile/file.txt", list);
    }

    /// <summary>
    /// Lowercase hex MD5 of the UTF-8 bytes.
    /// </summary>
    static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

    static void RunUntil(Func<bool> done)
    {
        // At most 2000 frames about 2 ms apart. Run(0.2f) is called even if done() was true from
        // the start.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            EngineHost.Step();
            Thread.Sleep(2);
        }
        EngineHost.Run(0.2f);
    }

    (int finished, List<float> progress, List<string> errors) Update(UpdateManager update)
    {
        int finished = 0;
        var progress = new List<float>();
        var errors = new List<string>();
        update.CheckAndUpdateFiles(() => finished++, progress.Add, errors.Add);
        // Stops at the first completion or first error, so a failure leaves finished at 0.
        RunUntil(() => finished > 0 || errors.Count > 0);
        return (finished, progress, errors);
    }

    [Fact]
    public void HotUpdateDownloadsMissingAndChangedFilesOnly()
    {
        // The local changed.txt differs from the published hash and must be fetched. same.txt
        // matches and must not be. "../outside.txt" points out of the folder and must be neither
        // requested nor written.
        Write(save, "Resources/Prefab/changed.txt", "v1");
        Write(save, "Resources/Prefab/same.txt", "same");
        Publish(("Prefab/new.txt", "new", null), ("Audio/Sub/new2.txt", "new2", null),
            ("Prefab/changed.txt", "v2", null), ("Prefab/same.txt", "same", null), ("../outside.txt", "evil", null));

        var (finished, progress, errors) = Update(new UpdateManager(new LoadManager()));

        Assert.Empty(errors);
        Assert.Equal(1, finished);
        Assert.Equal("new", File.ReadAllText(Local("Prefab/new.txt")));
        Assert.Equal("new2", File.ReadAllText(Local("Audio/Sub/new2.txt")));
        Assert.Equal("v2", File.ReadAllText(Local("Prefab/changed.txt")));
        Assert.DoesNotContain("Prefab/same.txt", requested);
        Assert.DoesNotContain(requested, r => r.Contains("outside"));
        Assert.False(File.Exists(Path.Combine(save, "outside.txt")));
        // Three downloads: progress climbs to 1 and never past it.
        Assert.All(progress, p => Assert.InRange(p, 0f, 1f));
        Assert.Equal(1f, progress[progress.Count - 1], 3);
    }

    [Fact]
    public void FailedDownloadReportsItsErrorAndCanBeRetried()
    {
        // The listed file is not on the server, so the download gets a 404.
        Publish(("Prefab/gone.txt", null, "0123"));
        var update = new UpdateManager(new LoadManager());

        var (finished, _, errors) = Update(update);
        Assert.Equal(0, finished);
        Assert.Contains("404", Assert.Single(errors));
        Assert.False(File.Exists(Local("Prefab/gone.txt")));

        // The same UpdateManager is reused, so after a failure it still checks and downloads
        // again.
        Publish(("Prefab/gone.txt", "back", null));
        (finished, _, errors) = Update(update);
        Assert.Empty(errors);
        Assert.Equal(1, finished);
        Assert.Equal("back", File.ReadAllText(Local("Prefab/gone.txt")));
    }

    [Fact]
    public void WebRequestCallsBackWithTheTextOrTheError()
    {
        Write(web, "hello.txt", "hi");
        var webMgr = new WebManager();
        string text = null, err = null, text2 = null, err2 = null;
        // Both requests are in flight at once. Each one must call only its own success or error
        // callback.
        webMgr.SendWebRequest(root + "hello.txt", t => text = t, e => err = e);
        webMgr.SendWebRequest(root + "missing.txt", t => text2 = t, e => err2 = e);
        RunUntil(() => text != null && err2 != null);
        Assert.Equal(("hi", null), (text, err));
        Assert.Null(text2);
        Assert.Contains("404", err2);
    }

    [Fact]
    public void CertificateForAnotherHostIsRejected()
    {
        using var key = ECDsa.Create();
        // A self-signed certificate for another host. With a name-mismatch error the validation
        // callback has to return false.
        using var cert = new CertificateRequest("CN=other.example", key, HashAlgorithmName.SHA256)
            .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        Assert.False(new WebManager().RemoteCertificateValidationCallback(null, cert, new X509Chain(), SslPolicyErrors.RemoteCertificateNameMismatch));
    }

    [Fact]
    public void PreloadProgressRisesToOneAcrossTheBundles()
    {
        var names = new List<string> { "a", "b", "c", "d" };
        // Four bundle files under Resources/AssetBundle, each holding the text "Cube".
        foreach (var n in names)
            Write(save, "Resources/AssetBundle/" + n + ".ab", "Cube");
        // CacheManager goes through the global Mgr.assetMgr, which is cleared again afterwards.
        Mgr.assetMgr = new AssetManager(new LoadManager());
        var cache = new CacheManager(Mgr.assetMgr);
        cache.PreLoadAssetBundle(new Dictionary<eAssetType, List<string>> { { eAssetType.Prefab, names } });
        var progress = new List<float>();
        // Progress is sampled once per frame until loading stops.
        RunUntil(() => { progress.Add(cache.GetLoadingProgress()); return !cache.IsLoadingAsset(); });
        Mgr.assetMgr = null;
        Assert.All(progress, p => Assert.InRange(p, 0f, 1f));
        Assert.Equal(1f, cache.GetLoadingProgress(), 3);
        Assert.NotNull(cache.GetResource("d"));
    }
}
