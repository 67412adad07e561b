using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game booted on a fresh data folder (or a given one), driven by the host's typed commands.
/// </summary>
public sealed class Session : IDisposable
{
    public readonly string folder;
    readonly StringWriter output = new StringWriter();
    readonly Commands commands;

    public Session(string folder = null)
    {
        this.folder = folder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(this.folder);
        Engine.echoLog = false;
        // The ad service's and the permission's host settings are static: each session starts with a
        // ready ad and a user who grants.
        UnityEngine.Advertisements.Advertisement.ready = true;
        UnityEngine.Advertisements.Advertisement.nextResult = UnityEngine.Advertisements.ShowResult.Finished;
        PartaGames.Android.PermissionGranterUnity.answer = true;
        Game.Boot(this.folder);
        commands = new Commands(output);
    }

    /// <summary>Runs the lines and returns what the host printed for them.</summary>
    public string Do(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (var line in lines) commands.Execute(line);
        return output.ToString().Substring(start);
    }

    public void Dispose() => commands.Dispose();
}
