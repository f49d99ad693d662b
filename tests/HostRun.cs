using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PririTo;

/// <summary>Runs the real start (host/) with a command script and a save folder of its own, and reads what it saved.</summary>
public static class HostRun
{
    /// <summary>One folder for this test run's save folders, removed when the run ends.</summary>
    static readonly string SaveRoot = CreateSaveRoot();

    static string CreateSaveRoot()
    {
        var root = Directory.CreateTempSubdirectory("colorshoot-").FullName;
        AppDomain.CurrentDomain.ProcessExit += (_, _) =>
        {
            try { Directory.Delete(root, true); } catch (IOException) { }
        };
        return root;
    }

    public static string NewSaveFolder() => Directory.CreateDirectory(Path.Combine(SaveRoot, Guid.NewGuid().ToString("N"))).FullName;

    /// <summary>A new save folder holding the three save files as the game writes them: defaults, edited as given.</summary>
    public static string Saved(Action<PlayerInfo> player, Action<PlayerRecordInfo> record = null, Action<SettingInfo> setting = null)
    {
        var saveDir = NewSaveFolder();
        Write(saveDir, player);
        Write(saveDir, record);
        Write(saveDir, setting);
        return saveDir;
    }

    /// <summary>Writes the save file of type T (over any there): defaults, edited as given.</summary>
    public static void Write<T>(string saveDir, Action<T> edit) where T : BaseSaveInfo, new()
    {
        var data = new T();
        data.InitDefault();
        edit?.Invoke(data);
        IOHelper.SetData(Path.Combine(saveDir, FileName<T>()), data);
    }

    public static void SignedInToday(PlayerRecordInfo record) => record.lastSignupDate = TimeUtils.GetDateTimeStr();

    /// <summary>Starts the host, sends the commands and `quit`, and returns all it printed.</summary>
    public static string Run(string saveDir, params string[] commands)
    {
        var host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
        var psi = new ProcessStartInfo("dotnet", $"\"{host}\" --save \"{saveDir}\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        using var p = Process.Start(psi);
        var output = p.StandardOutput.ReadToEndAsync();
        var errors = p.StandardError.ReadToEndAsync();
        foreach (var c in commands)
            p.StandardInput.WriteLine(c);
        p.StandardInput.WriteLine("quit");
        p.StandardInput.Close();
        if (!p.WaitForExit(180000))
        {
            p.Kill(true);
            throw new TimeoutException("host did not finish:\n" + output.Result);
        }
        return output.Result + errors.Result;
    }

    /// <summary>What each `show` printed, in order: its lines, up to the next command.</summary>
    public static string[] Shows(string output) =>
        Regex.Matches(output, @"^> show\n((?:(?!> ).*\n)*)", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

    /// <summary>A save file of type T as the game reads it.</summary>
    public static T Read<T>(string saveDir)
    {
        JsonExtension.RegisterImporters();
        return IOHelper.GetData<T>(Path.Combine(saveDir, FileName<T>()));
    }

    public static PlayerInfo Player(string saveDir) => Read<PlayerInfo>(saveDir);

    public static PlayerRecordInfo Record(string saveDir) => Read<PlayerRecordInfo>(saveDir);

    /// <summary>The game's file name for a save type (SaveFactory's).</summary>
    static string FileName<T>() => Path.GetFileName(new SaveFactory().GetPath<T>());
}
