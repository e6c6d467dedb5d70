// The typed input of the host, one command a line (README lists them). Tests drive the game through the same class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Host
{
    /// <summary>
    /// Turns typed lines into input for the running game. Execute splits a line into words and
    /// dispatches on the first one. The click, drag, type, key and tilt commands each change
    /// pointer, field, key or accelerometer state and then call Engine.Step so the game reacts.
    /// Objects are named by path through Find, which refuses missing objects and, for pointer
    /// actions, hidden ones. The show and prefs commands only read state and write a text dump to
    /// the writer given at construction.
    /// </summary>
    public class Commands
    {
        readonly TextWriter output;

        public Commands(TextWriter output) { this.output = output; }

        /// <summary>Runs one command line; false when it asks to quit.</summary>
        public bool Execute(string line)
        {
            var words = Split(line);
            // Blank lines and comment lines starting with # do nothing and keep the session going.
            if (words.Count == 0 || words[0].StartsWith("#")) return true;
            // A missing word surfaces as ArgumentOutOfRangeException from the list indexer, a bad
            // number as FormatException from F, and an unknown object or key as ArgumentException.
            // Each of these is printed and the session continues, while other exceptions
            // propagate.
            try
            {
                switch (words[0])
                {
                    case "click": Click(words); break;
                    case "drag":
                        Pointer.Drag(Find(words[1], true), new Vector2(F(words[2]), F(words[3])), new Vector2(F(words[4]), F(words[5])));
                        Engine.Step();
                        break;
                    case "type":
                        // The rest of the line is rejoined with single spaces, so "type Box a   b"
                        // sets "a b" unless the text is quoted. With no text the field is cleared,
                        // and hidden fields can be typed into.
                        Find(words[1]).GetComponent<InputField>().text = words.Count > 2 ? string.Join(" ", words.Skip(2)) : "";
                        Engine.Step();
                        break;
                    case "key": Key(words); break;
                    case "tilt":
                        HostInput.Acceleration = new Vector3(F(words[1]), F(words[2]), 0);
                        Engine.Step();
                        break;
                    case "wait": Engine.Run(F(words[1])); break;
                    case "show": output.Write(Screen(words.Count > 1 ? Find(words[1]) : null)); break;
                    case "prefs": output.Write(Prefs()); break;
                    // This is the only case that returns false, which ends the caller's reading
                    // loop.
                    case "quit": return false;
                    default: output.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is ArgumentOutOfRangeException || e is FormatException)
            {
                output.WriteLine(e.Message);
            }
            return true;
        }

        /// <summary>
        /// click takes either a screen point or an object path, the path optionally followed by a
        /// point, with ctrl and shift allowed anywhere. For example, "click ctrl 100 200" gives
        /// mods [ctrl] and clicks whatever HitTest finds at (100,200). Modifiers stay held through
        /// both the click and the step.
        /// </summary>
        void Click(List<string> words)
        {
            var mods = words.Where(w => w == "ctrl" || w == "shift").ToList();
            var rest = words.Skip(1).Where(w => !mods.Contains(w)).ToList();
            GameObject target;
            Vector2? at = null;
            // A first word that parses as a number, with a second word present, means a point. If
            // nothing follows the modifiers, rest[0] in the else branch throws and the error is
            // printed.
            if (rest.Count >= 2 && float.TryParse(rest[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            {
                at = new Vector2(F(rest[0]), F(rest[1]));
                target = Pointer.HitTest(at.Value) ?? throw new ArgumentException("nothing at " + rest[0] + " " + rest[1]);
            }
            else
            {
                target = Find(rest[0], true);
                if (rest.Count >= 3) at = new Vector2(F(rest[1]), F(rest[2]));
            }
            Hold(mods, true);
            Pointer.Click(target, at);
            Engine.Step();
            Hold(mods, false);
        }

        void Key(List<string> words)
        {
            // Words are joined and then resplit on +, so "key ctrl+z" and "key ctrl z" both give
            // [ctrl, z].
            var parts = string.Join("+", words.Skip(1)).Split('+', StringSplitOptions.RemoveEmptyEntries).ToList();
            var mods = parts.Where(p => p == "ctrl" || p == "shift").ToList();
            Hold(mods, true);
            // Every other key is pressed before a single step. Except also drops repeats, so "key
            // a+a" presses a only once.
            foreach (var p in parts.Except(mods)) HostInput.PressKey(KeyName(p));
            Engine.Step();
            Hold(mods, false);
        }

        static void Hold(List<string> mods, bool down)
        {
            foreach (var m in mods) HostInput.Hold(m == "ctrl" ? KeyCode.LeftControl : KeyCode.LeftShift, down);
        }

        /// <summary>
        /// Brackets are mapped by hand, and a single digit becomes its Alpha code ("5" gives
        /// Alpha5). Anything else must match a KeyCode name, ignoring case.
        /// </summary>
        static KeyCode KeyName(string name)
        {
            switch (name)
            {
                case "[": return KeyCode.LeftBracket;
                case "]": return KeyCode.RightBracket;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
            if (Enum.TryParse(name, true, out KeyCode k)) return k;
            throw new ArgumentException("unknown key: " + name);
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        // A hidden object can't be touched; show and type reach hidden ones too.
        static GameObject Find(string path, bool touched = false)
        {
            var go = Engine.FindPath(path);
            if (go == null) throw new ArgumentException("no object at " + path);
            if (touched && !go.activeInHierarchy) throw new ArgumentException("hidden: " + path);
            return go;
        }

        /// <summary>
        /// Splits on whitespace outside double quotes; the quote marks themselves are dropped, and
        /// an unclosed quote runs to the end of the line. The input x "a  b" "" gives [x, a  b,
        /// ""], because a quote alone marks a word as present.
        /// </summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line.Trim())
            {
                if (c == '"') { quoted = !quoted; any = true; continue; }
                if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any) words.Add(sb.ToString());
                    sb.Clear(); any = false; continue;
                }
                sb.Append(c); any = true;
            }
            if (any) words.Add(sb.ToString());
            return words;
        }

        /// <summary>The active objects under root (or every scene root) with their texts, sprites and buttons, the
        /// positions of world objects and the camera's size.</summary>
        public static string Screen(GameObject root)
        {
            var sb = new StringBuilder();
            // A named root is printed even when it is inactive; without one, inactive scene roots
            // are skipped.
            if (root != null) Print(root.transform, 0, sb);
            else foreach (var r in Engine.SceneRoots()) if (r.activeSelf) Print(r.transform, 0, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Writes one line per object, indented two spaces a level. Each line holds the name, a
        /// world position rounded to two decimals unless the object is a UI object, then one tag
        /// per recognised component, as in "playercq @(1.25,-3) &lt;ring&gt;". Inactive children
        /// are skipped together with their whole subtree.
        /// </summary>
        static void Print(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            if (!(t is RectTransform)) sb.Append(FormattableString.Invariant($" @({t.position.x:0.##},{t.position.y:0.##})"));
            foreach (var c in t.GetComponents<Component>())
            {
                // Text shows only when it is enabled and non-empty, with newlines escaped. A
                // disabled Button shows nothing.
                switch (c)
                {
                    case Text text when text.enabled && !string.IsNullOrEmpty(text.text): sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"'); break;
                    case InputField f: sb.Append(" [input \"").Append(f.text).Append("\"]"); break;
                    case Toggle tg: sb.Append(tg.isOn ? " [on]" : " [off]"); break;
                    case Button b when b.enabled: sb.Append(b.interactable ? " [button]" : " [button off]"); break;
                    case Image img when img.enabled && img.sprite != null: sb.Append(" <").Append(img.sprite.name).Append('>'); break;
                    case Camera cam: sb.Append(FormattableString.Invariant($" size {cam.orthographicSize:0.##}")); break;
                    case SpriteRenderer sr when sr.enabled && sr.sprite != null: sb.Append(" <").Append(sr.sprite.name).Append('>'); break;
                }
            }
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                var child = t.GetChild(i);
                if (child.gameObject.activeSelf) Print(child, depth + 1, sb);
            }
        }

        static string Prefs()
        {
            var sb = new StringBuilder();
            // Ordinal key order and invariant formatting keep the dump the same across runs and
            // locales.
            foreach (var kv in Settings.AllPrefs().OrderBy(k => k.Key, StringComparer.Ordinal))
                sb.Append(kv.Key).Append(" = ").Append(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)).Append('\n');
            return sb.ToString();
        }
    }
}
