// Stands in for UnityEngine.AndroidJavaObject / AndroidJavaClass: there is no Java VM, so calls are recorded in
// UnityStandIn.AndroidCalls and give default values (an object-typed result is a new recorded proxy object).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>The Java class name, or for a returned object the expression that produced it.</summary>
        public readonly string JavaName;

        public AndroidJavaObject(string className, params object[] args)
        {
            JavaName = className;
            UnityStandIn.AndroidCalls.Record("new " + className, args);
        }
        private protected AndroidJavaObject(string name, bool _) { JavaName = name; }

        public void Call(string methodName, params object[] args) => UnityStandIn.AndroidCalls.Record(JavaName + "." + methodName, args);
        public T Call<T>(string methodName, params object[] args) => Result<T>(JavaName + "." + methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(JavaName + "." + methodName, args);
        public T GetStatic<T>(string fieldName) => Result<T>(JavaName + "." + fieldName, null);

        static T Result<T>(string what, object[] args)
        {
            UnityStandIn.AndroidCalls.Record(what, args);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(what, false);
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}

namespace UnityStandIn
{
    /// <summary>Each Java call the game made, e.g. "com.unity3d.player.UnityPlayer.currentActivity.sendAdShowLog(reward_video_vertical, 123)".</summary>
    public static class AndroidCalls
    {
        public static List<string> Lines = new List<string>();

        internal static void Record(string what, object[] args) =>
            Lines.Add(args == null ? what : what + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");
    }
}
