// The start: plays the Unity player's part. It builds the scene's root objects, runs frames and feeds typed input.
using System;
using System.IO;
using UnityStandIn;

namespace Host
{
    /// <summary>
    /// Reads the scene name and options from the arguments and starts the player. It then hands
    /// each line of standard input to Commands until input ends or quit is typed, and finally calls
    /// Player.Quit, which saves the prefs.
    /// </summary>
    public static class Program
    {
        public const string Usage =
            "usage: Host [FightNormal|FightEndless|EditScene] [--prefs FILE] [--version V] [--version-list FILE] [--offline] [--data DIR]";

        public static int Main(string[] args)
        {
            string scene = "FightNormal";
            var options = new HostOptions { PrefsFile = "playerprefs.txt" };
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // A flag given last without its value makes args[++i] throw.
                    case "--prefs": options.PrefsFile = args[++i]; break;
                    case "--version": options.Version = args[++i]; break;
                    case "--version-list": options.VersionList = args[++i]; break;
                    case "--offline": options.Offline = true; break;
                    case "--data": options.DataPath = args[++i]; break;
                    case "-h": case "--help": Console.WriteLine(Usage); return 0;
                    default:
                        // An unknown dash word or scene name prints the usage to standard error
                        // and exits with 2. A later scene name overrides an earlier one.
                        if (args[i].StartsWith("-") || !Scenes.Names.Contains(args[i])) { Console.Error.WriteLine(Usage); return 2; }
                        scene = args[i]; break;
                }
            }
            Player.Start(scene, options);
            var commands = new Commands(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!commands.Execute(line)) break;
            }
            Player.Quit();
            return 0;
        }
    }
}
