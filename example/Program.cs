// The host's part that Unity plays: sets up the stand-in engine, builds each scene by name, loads
// the first one and runs the input script at 30 frames a second.
// Usage: dotnet run --project example -- [--prefs FILE] [--platform Android] [SCRIPT]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "PlayerPrefs.json";
        string script = null;
        RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length)
            {
                prefs = args[++i];
            }
            else if (args[i] == "--platform" && i + 1 < args.Length)
            {
                platform = Enum.Parse<RuntimePlatform>(args[++i], true);
            }
            else
            {
                script = args[i];
            }
        }

        Host.Boot(prefs, platform);
        TextReader input = script == null ? Console.In : new StreamReader(script);
        string line;
        while (!Application.isQuitting && (line = input.ReadLine()) != null)
        {
            try
            {
                Host.Execute(line);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
        }
        return 0;
    }
}
