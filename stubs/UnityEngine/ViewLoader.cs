// Stands in for Unity's prefab/scene deserialisation: builds a GameObject tree from the team's plain-text view format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace UnityStandIn
{
    public class ViewFormatException : Exception
    {
        public ViewFormatException(string message, Exception inner = null) : base(message, inner) { }
    }

    public static class ViewLoader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        public static GameObject Load(string file, string viewName, bool asAsset = true)
            => Build(File.ReadAllText(file), viewName == null ? file : viewName + " (" + file + ")", asAsset, null);

        // asAsset = true: an asset tree (no lifecycle, not in the scene). false: scene objects; Awake/OnEnable run
        // once the whole tree exists and its values are set.
        public static GameObject Parse(string text, string viewName, bool asAsset = true) => Build(text, viewName, asAsset, null);

        internal static GameObject Build(string text, string label, bool asAsset, Action<GameObject> onRoot)
        {
            bool prev = Engine.CreatingAssets;
            Engine.CreatingAssets = asAsset;
            try
            {
                var stack = new List<(GameObject go, string path)>();
                var byPath = new Dictionary<string, GameObject>();
                var values = new List<(object target, string member, string value, int line)>();
                GameObject root = null;
                bool rootActive = true;
                string[] lines = text.Split('\n');
                for (int n = 1; n <= lines.Length; n++)
                {
                    string raw = lines[n - 1].TrimEnd('\r', ' ', '\t');
                    string body = raw.TrimStart(' ');
                    if (body.Length == 0 || body[0] == '#') continue;
                    try
                    {
                        int indent = raw.Length - body.Length;
                        if (body[0] == '\t' || indent % 2 != 0) throw new FormatException("indent must be a multiple of 2 spaces");
                        int level = indent / 2;
                        var tokens = SplitTop(body[0] == '+' ? body.Substring(1) : body, c => c == ' ' || c == '\t');
                        if (body[0] == '+')
                        {
                            if (level == 0 || level > stack.Count) throw new FormatException("component line without an object above it");
                            var owner = stack[level - 1].go;
                            var type = ResolveComponentType(tokens[0]);
                            var comp = typeof(Transform).IsAssignableFrom(type) && type.IsInstanceOfType(owner.transform)
                                ? owner.transform : owner.AddComponent(type);
                            foreach (var tok in tokens.Skip(1))
                            {
                                var (key, val) = KeyValue(tok);
                                values.Add((comp, key, val, n));
                            }
                            continue;
                        }
                        if (level > stack.Count) throw new FormatException("object indented more than one level below its parent");
                        if (level == 0 && root != null) throw new FormatException("a view has one root object");
                        string name = tokens[0];
                        bool active = !name.StartsWith("-");
                        if (!active) name = name.Substring(1);
                        if (name.StartsWith("\"")) name = Unquote(name);
                        var go = new GameObject(name);
                        if (level == 0)
                        {
                            root = go; rootActive = active;
                            if (!asAsset) go.SetActive(false);   // no Awake until the tree and its values are complete
                        }
                        else go.transform.SetParent(stack[level - 1].go.transform, false);
                        if (!active && level > 0) go.SetActive(false);
                        foreach (var tok in tokens.Skip(1))
                        {
                            var (key, val) = KeyValue(tok);
                            if (key == "tag") go.tag = val.StartsWith("\"") ? Unquote(val) : val;
                            else if (key == "layer") go.layer = int.Parse(val, CultureInfo.InvariantCulture);
                            else throw new FormatException("unknown object attribute '" + key + "'");
                        }
                        stack.RemoveRange(level, stack.Count - level);
                        string path = level == 0 ? "" : stack[level - 1].path == "" ? name : stack[level - 1].path + "/" + name;
                        stack.Add((go, path));
                        if (!byPath.ContainsKey(path)) byPath[path] = go;
                    }
                    catch (Exception e) when (!(e is ViewFormatException))
                    {
                        throw new ViewFormatException(label + ":" + n + ": " + e.Message, e);
                    }
                }
                if (root == null) throw new ViewFormatException(label + ": no object in view");
                onRoot?.Invoke(root);
                foreach (var (target, member, value, line) in values)
                {
                    try { SetMember(target, member, value, byPath); }
                    catch (Exception e) when (!(e is ViewFormatException))
                    {
                        var inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                        throw new ViewFormatException(label + ":" + line + ": " + target.GetType().Name + "." + member + ": " + inner.Message, inner);
                    }
                }
                if (asAsset) { if (!rootActive) root.SetActive(false); }
                else if (rootActive) root.SetActive(true);
                return root;
            }
            finally { Engine.CreatingAssets = prev; }
        }

        static (string, string) KeyValue(string token)
        {
            int eq = token.IndexOf('=');
            if (eq <= 0) throw new FormatException("expected name=value, got '" + token + "'");
            return (token.Substring(0, eq), token.Substring(eq + 1));
        }

        static void SetMember(object target, string member, string value, Dictionary<string, GameObject> byPath)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(member, Members);
                // A game script keeps only what Unity serializes: public fields and [SerializeField] ones.
                bool script = t.Assembly != typeof(ViewLoader).Assembly;
                // A field that Unity would not serialize (a non-public field of a game script
                // without [SerializeField]) stops the load with an error here. Unity never
                // serializes such a field, so it just keeps its default.
                if (f != null && script && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    throw new FormatException("field '" + member + "' of " + t.FullName + " is not serialized (neither public nor [SerializeField])");
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, byPath)); return; }
                if (script) continue;
                var p = t.GetProperty(member, Members);
                if (p != null && p.GetIndexParameters().Length == 0)
                {
                    if (p.SetMethod == null) throw new FormatException("property is read-only");
                    p.SetValue(target, Convert(value, p.PropertyType, byPath));
                    return;
                }
            }
            // A name that matches no field or property fails the load here, whereas Unity drops
            // serialized data whose field no longer exists without raising an error.
            throw new FormatException("no field or property '" + member + "' on " + target.GetType().FullName);
        }

        static object Convert(string raw, Type type, Dictionary<string, GameObject> byPath)
        {
            raw = raw.Trim();
            var under = Nullable.GetUnderlyingType(type);
            if (raw == "null")
            {
                if (type.IsValueType && under == null) throw new FormatException("null for a value of type " + type.Name);
                return null;
            }
            if (under != null) type = under;
            if (raw.StartsWith("\""))
            {
                if (type != typeof(string) && type != typeof(object)) throw new FormatException("a string for a member of type " + type.Name);
                return Unquote(raw);
            }
            if (raw.StartsWith("@")) return Reference(raw.Substring(1), type, byPath);
            if (raw.StartsWith("$"))
            {
                var asset = Resources.Load(raw.Substring(1), type);
                if (asset == null) throw new FormatException("no resource '" + raw.Substring(1) + "' of type " + type.Name);
                return asset;
            }
            if (raw.StartsWith("["))
            {
                if (!raw.EndsWith("]")) throw new FormatException("unclosed list");
                string inner = raw.Substring(1, raw.Length - 2);
                var items = inner.Trim().Length == 0 ? new List<string>() : SplitTop(inner, c => c == ',', keepEmpty: true);
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(type.GetElementType(), items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], type.GetElementType(), byPath), i);
                    return arr;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var item in items) list.Add(Convert(item, type.GetGenericArguments()[0], byPath));
                    return list;
                }
                throw new FormatException("a list for a member of type " + type.Name);
            }
            if (raw.StartsWith("("))
            {
                if (!raw.EndsWith(")")) throw new FormatException("unclosed tuple");
                var nums = raw.Substring(1, raw.Length - 2).Split(',').Select(s => (object)float.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
                var ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == nums.Length && c.GetParameters().All(p => p.ParameterType == typeof(float)));
                if (ctor == null) throw new FormatException("a " + nums.Length + "-tuple does not fit type " + type.Name);
                return ctor.Invoke(nums);
            }
            if (type == typeof(bool))
            {
                if (raw == "true") return true;
                if (raw == "false") return false;
                throw new FormatException("expected true or false");
            }
            if (type.IsEnum) return Enum.Parse(type, raw.Replace('|', ','));
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            if (type == typeof(string)) throw new FormatException("strings are written in double quotes");
            throw new FormatException("cannot read '" + raw + "' as " + type.Name);
        }

        static object Reference(string path, Type type, Dictionary<string, GameObject> byPath)
        {
            if (!byPath.TryGetValue(path, out var go)) throw new FormatException("no object '@" + path + "' in this view");
            if (type.IsAssignableFrom(typeof(GameObject))) return go;
            if (typeof(Component).IsAssignableFrom(type))
            {
                var c = type.IsInstanceOfType(go.transform) ? go.transform : go.GetComponent(type);
                if (c == null) throw new FormatException("'@" + path + "' has no " + type.Name);
                return c;
            }
            throw new FormatException("a reference for a member of type " + type.Name);
        }

        static string Unquote(string s)
        {
            if (s.Length < 2 || !s.EndsWith("\"")) throw new FormatException("unclosed string " + s);
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length - 1)
                {
                    c = s[++i];
                    if (c == 'n') c = '\n';
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        // Splits at separators outside "strings", (tuples) and [lists].
        static List<string> SplitTop(string s, Func<char, bool> isSep, bool keepEmpty = false)
        {
            var parts = new List<string>();
            var sb = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted)
                {
                    sb.Append(c);
                    if (c == '\\' && i + 1 < s.Length) sb.Append(s[++i]);
                    else if (c == '"') quoted = false;
                    continue;
                }
                if (c == '"') quoted = true;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (depth == 0 && isSep(c))
                {
                    if (keepEmpty || sb.Length > 0) parts.Add(sb.ToString().Trim());
                    sb.Clear();
                    continue;
                }
                sb.Append(c);
            }
            if (quoted || depth != 0) throw new FormatException("unbalanced quotes or brackets");
            if (keepEmpty || sb.Length > 0) parts.Add(sb.ToString().Trim());
            return parts;
        }

        static Type ResolveComponentType(string name)
        {
            if (typeCache.TryGetValue(name, out var cached)) return cached;
            var found = FindTypes(name);
            if (found.Count == 0)
            {
                LoadReferencedAssemblies();
                found = FindTypes(name);
            }
            if (found.Count == 0) throw new FormatException("unknown component type '" + name + "'");
            if (found.Count > 1) throw new FormatException("ambiguous component type '" + name + "': " + string.Join(", ", found.Select(t => t.FullName)));
            return typeCache[name] = found[0];
        }

        static List<Type> FindTypes(string name)
        {
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).Where(t => typeof(Component).IsAssignableFrom(t)).ToList();
            var exact = all.Where(t => t.FullName == name).ToList();
            return exact.Count > 0 ? exact : all.Where(t => t.Name == name).Distinct().ToList();
        }

        // The game assembly may not be loaded yet when the first view is read.
        static void LoadReferencedAssemblies()
        {
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies().ToList())
                foreach (var r in a.GetReferencedAssemblies())
                    if (loaded.Add(r.Name))
                        try { Assembly.Load(r); } catch (Exception) { }
        }
    }
}
