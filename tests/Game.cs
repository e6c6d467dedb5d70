// Test support: a fresh start of the game process (statics back to their first values, PlayerPrefs empty) and the
// host's own scene code and input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Host;
using UnityStandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Game
    {
        /// <summary>As a new process: every static field of the game back to its first value, no saves, no scene.</summary>
        public static void Restart()
        {
            Engine.Reset();
            Settings.Clear();
            LogBook.Lines.Clear();
            LogBook.Echo = false;
            GameServer.Offline = false;
            GameServer.Clock = () => DateTimeOffset.UtcNow;
            Settings.DataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
            foreach (Type t in typeof(UiMainNormal).Assembly.GetTypes())
            {
                if (t.ContainsGenericParameters) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer != null) RunInitializer(t.TypeInitializer);
            }
            ResetSingletons();
        }

        // Reflection's Invoke does not run a type initializer again once it has run; a call from IL does.
        static void RunInitializer(ConstructorInfo cctor)
        {
            var dm = new DynamicMethod("reinit", null, Type.EmptyTypes, cctor.Module, true);
            ILGenerator il = dm.GetILGenerator();
            il.Emit(OpCodes.Call, cctor);
            il.Emit(OpCodes.Ret);
            dm.Invoke(null, null);
        }

        // CSingleton<T> is generic: its closed types hold their own instance.
        static void ResetSingletons()
        {
            foreach (Type t in typeof(UiMainNormal).Assembly.GetTypes())
                for (Type b = t.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(CoffeeBean.CSingleton<>))
                        foreach (FieldInfo f in b.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
        }

        /// <summary>Restarts, then starts the scene the way the host does (PlayerPrefs in memory), with the given saves.</summary>
        public static Commands Start(string scene = "FightNormal", HostOptions options = null, params (string key, object value)[] prefs)
        {
            Restart();
            foreach (var (key, value) in prefs)
            {
                switch (value)
                {
                    case int i: UnityEngine.PlayerPrefs.SetInt(key, i); break;
                    case float f: UnityEngine.PlayerPrefs.SetFloat(key, f); break;
                    default: UnityEngine.PlayerPrefs.SetString(key, (string)value); break;
                }
            }
            options ??= new HostOptions();
            options.PrefsFile = null;
            Player.Start(scene, options, keepPrefs: true);
            return new Commands(TextWriter.Null);
        }

        public static string Screen() => Commands.Screen(null);

        public static bool Logged(string text) => LogBook.Lines.Any(l => l.Contains(text));

        public static string Text(string path) => Engine.FindPath(path)?.GetComponent<UnityEngine.UI.Text>().text;
        public static bool Shown(string path) => Engine.FindPath(path)?.activeInHierarchy == true;
        public static string Banner => Text("bannerTips(Clone)/tips/text");
    }
}
