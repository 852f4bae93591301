/*
 * GameRun starts Example.dll with dotnet in a child process whose PLAYERPREFS_DIR is its own
 * temporary folder. It writes the script one command per line, ending with quit, and keeps
 * standard output and error for Shown, Count and the asserts. InProcess sets the same variable for
 * in-process tests, loads the World, Items and Language tables once per process and steps
 * PlayerLoop at 30 frames a second. Test parallelization is off for the assembly, since the
 * variable and the game's singletons are process-wide.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, in a child process with its own save folder.</summary>
public sealed class GameRun
{
    public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "antgame-" + Guid.NewGuid().ToString("N"));
    public string Out { get; private set; }
    public string Err { get; private set; }

    public GameRun Play(string commands, string args = "")
    {
        var info = new ProcessStartInfo("dotnet", "Example.dll " + args)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["PLAYERPREFS_DIR"] = SaveDir;
        using var process = Process.Start(info);
        // Standard error is read in the background while standard output is read to its end, so
        // neither pipe can fill and stall the child.
        var err = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        process.StandardInput.Close();
        Out = process.StandardOutput.ReadToEnd();
        Err = err.Result;
        process.WaitForExit();
        Assert.True(process.ExitCode == 0, Err);
        return this;
    }

    /// <summary>What each show printed for the Text whose path ends so, in order.</summary>
    public List<string> Shown(string pathEnd) => Out.Split('\n')
        .Select(l => l.TrimEnd('\r')).Where(l => l.Contains(": ") && l.Substring(0, l.IndexOf(": ")).EndsWith(pathEnd))
        .Select(l => l.Substring(l.IndexOf(": ") + 2)).ToList();

    public int Count(string line) => Out.Split('\n').Count(l => l.TrimEnd('\r') == line);

    public static double Number(string text) => double.Parse(text.Replace(",", ""), System.Globalization.CultureInfo.InvariantCulture);
}

/// <summary>The game's tables and a fresh save for the tests that call the classes in-process.</summary>
public static class InProcess
{
    static bool loaded;

    public static void FreshSave()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "antgame-" + Guid.NewGuid().ToString("N")));
        if (!loaded)
        {
            loaded = true;
            RefBase.Load("World", RefWorld.cacheMap);
            RefBase.Load("Items", RefItems.cacheMap);
            RefBase.Load("Language", RefLanguage.cacheMap);
        }
    }

    /// <summary>A world's items, with the items manager started once.</summary>
    public static ItemsInfo Items(int worldID)
    {
        if (Singleton<ItemsMgr>.Instance.GetInfo(worldID) == null) Singleton<ItemsMgr>.Instance.Init();
        return Singleton<ItemsMgr>.Instance.GetInfo(worldID);
    }

    public static void Frames(float seconds, Action each = null)
    {
        // The step count is seconds times 30, rounded: 0.1 gives 3 steps, 2.5 gives 75.
        for (int i = 0; i < Math.Round(seconds * 30); i++)
        {
            PlayerLoop.Step(1f / 30);
            each?.Invoke();
        }
    }
}
