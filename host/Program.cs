using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: boots the game on a data folder (--data dir, env GAME_DATA, or ./.data) and runs
/// one typed command per line from standard input until "quit" or the end of input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA");
        for (int i = 0; i < args.Length - 1; i++)
            if (args[i] == "--data") data = args[i + 1];
        if (string.IsNullOrEmpty(data)) data = "./.data";
        Directory.CreateDirectory(data);

        var stdout = Console.Out;
        // The command loop prints the engine's log lines itself.
        Engine.echoLog = false;
        using (var commands = new Commands(stdout))
        {
            commands.Execute("restart \"" + Path.GetFullPath(data) + "\"");
            if (!Console.IsInputRedirected)
                stdout.WriteLine("type `help` for the commands");
            string line;
            while (!commands.quit && (line = Console.In.ReadLine()) != null)
                commands.Execute(line);
        }
        stdout.Flush();
        return 0;
    }
}
