// Stands in for UnityEngine.Resources and the asset types it hands out (TextAsset, Sprite, Texture, Texture2D, AudioClip).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    // Art is a blank placeholder named after its path.
    public class Texture : Object { }
    public class Texture2D : Texture { }
    /// <summary>
    /// These carry no pixels, size or rect, unlike Unity's textures and sprites.
    /// </summary>
    public class Sprite : Object { }
    public class AudioClip : Object { }

    // Looks up <DataPath>/Resources/<path>.view | .txt/.csv/.json/.bytes | .png.
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".csv", ".json", ".bytes" };
        static readonly Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            string file = Path.Combine(Settings.DataPath ?? AppContext.BaseDirectory, "Resources", path);

            bool component = typeof(Component).IsAssignableFrom(type);
            if ((component || type.IsAssignableFrom(typeof(GameObject))) && File.Exists(file + ".view"))
            {
                var root = LoadView(path, file + ".view");
                return component ? root.GetComponent(type) : root;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in TextExtensions)
                    if (File.Exists(file + ext))
                        return Cached(path, typeof(TextAsset), () => new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) });
            if (!component && File.Exists(file + ".png"))
            {
                // Any requested type with a parameterless constructor is made from a .png, so
                // Load<AudioClip> of an image returns a blank AudioClip where Unity gives null.
                var made = type == typeof(Object) || type == typeof(Texture) ? typeof(Texture2D) : type;
                if (made.IsAbstract || made.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
                return Cached(path, made, () =>
                {
                    var o = (Object)Activator.CreateInstance(made, true);
                    o.name = Path.GetFileName(path);
                    return o;
                });
            }
            return null;
        }

        static Object Cached(string path, Type type, Func<Object> make)
        {
            if (!assets.TryGetValue((path, type), out var o) || o == null) assets[(path, type)] = o = make();
            return o;
        }

        // Views are parsed once per path; the root is cached before its values are set, so views may refer to each other.
        static GameObject LoadView(string path, string file)
        {
            if (views.TryGetValue(path, out var root) && root != null) return root;
            return ViewLoader.Build(File.ReadAllText(file), file, true, r => views[path] = r);
        }
    }
}
