// Stands in for UnityEngine.Debug (console logging); UnityStandIn.LogBook keeps the lines for the host and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => UnityStandIn.LogBook.Add(Text(message));
        public static void LogWarning(object message) => UnityStandIn.LogBook.Add("Warning: " + Text(message));
        public static void LogError(object message) => UnityStandIn.LogBook.Add("Error: " + Text(message));

        // Unity prints a null message as "Null".
        static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}

namespace UnityStandIn
{
    /// <summary>Every Debug.Log* line in order; warnings and errors start with "Warning: " / "Error: ".</summary>
    public static class LogBook
    {
        public static List<string> Lines = new List<string>();
        /// <summary>Also write each line to standard output as it happens.</summary>
        public static bool Echo = true;

        internal static void Add(string line)
        {
            Lines.Add(line);
            if (Echo) Console.Out.WriteLine(line);
        }
    }
}
