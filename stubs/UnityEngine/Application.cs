using System.Collections.Generic;
// Stands in for UnityEngine.Application and RuntimePlatform; UnityStandIn.Settings holds what the host chooses for them.
using System;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        public static RuntimePlatform platform => Settings.Platform;
        public static string dataPath => Settings.DataPath;
        public static string version => Settings.Version;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() => Engine.Quit();
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    public static class Settings
    {
        public static string DataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');  // folder holding Resources
        public static string PrefsFile;                              // null = PlayerPrefs in memory only
        public static string Version = "1.0";
        public static RuntimePlatform Platform = RuntimePlatform.Android;
        public static System.Collections.Generic.HashSet<(int, int)> IgnoredLayerPairs => Physics2DWorld.IgnoredLayerPairs;   // layer pairs that do not touch

        // Replaces PlayerPrefs with the content of PrefsFile, when it is set and exists.
        public static void LoadPrefs()
        {
            if (!string.IsNullOrEmpty(PrefsFile) && File.Exists(PrefsFile)) PlayerPrefs.Load(PrefsFile);
        }

        // Empties PlayerPrefs in memory (tests).
        public static void Clear() => PlayerPrefs.Values.Clear();

        // Every PlayerPrefs key with its value (the host's `prefs` command).
        public static IReadOnlyDictionary<string, object> AllPrefs() => PlayerPrefs.Values;
    }
}
