using System;
using System.Diagnostics;
using System.IO;
using PririTo;

/// <summary>Runs the real start (host/) with a command script and a save folder of its own, and reads what it saved.</summary>
public static class HostRun
{
    public static string NewSaveFolder() => Directory.CreateTempSubdirectory("colorshoot-").FullName;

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

    /// <summary>A save file (playerinfo, setting, playerrecord) as the game reads it.</summary>
    public static T Save<T>(string saveDir, string file)
    {
        JsonExtension.RegisterImporters();
        return IOHelper.GetData<T>(Path.Combine(saveDir, file + ".sav"));
    }
}
