// What the Unity player does around the game: settings, loading scenes, the first frames and quitting.
using System;
using System.IO;
using UnityEngine;
using UnityStandIn;

namespace Host
{
    public class HostOptions
    {
        public string PrefsFile;        // null: PlayerPrefs stay in memory (tests)
        public string Version = "1.0";  // Application.version
        public string VersionList;      // local file that stands in for the version server
        public bool Offline;            // the game server can't be reached
        public string DataPath;         // folder holding Resources (default: beside the program)
    }

    public static class Player
    {
        public static void Start(string scene, HostOptions options, bool keepPrefs = false)
        {
            Engine.Reset();
            Settings.DataPath = options.DataPath ?? AppContext.BaseDirectory;
            Settings.PrefsFile = options.PrefsFile;
            if (!keepPrefs) Settings.Clear();
            Settings.LoadPrefs();
            // As the device runs the game scenes and the Unity editor runs the level editor.
            Settings.Platform = scene == "EditScene" ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android;
            Settings.Version = options.Version;
            GameServer.Offline = options.Offline;
            string list = options.VersionList == null ? null : Path.GetFullPath(options.VersionList);
            WebRequests.Redirect = url => url.StartsWith("http://version.example/") ? list : null;
            Layers.Apply();
            Engine.SceneLoader = Scenes.Load;
            // A banner tip is printed as it shows, as the log lines are.
            Playback.Played = anim =>
            {
                var tips = anim.GetComponentInParent<BannerTips>();
                if (tips != null && LogBook.Echo) Console.WriteLine("[banner] " + tips.tipsText.text);
            };
            Scenes.Load(scene);
            Engine.Run(0.5f);
        }

        public static void Quit()
        {
            Engine.Quit();
            PlayerPrefs.Save();
        }
    }
}
