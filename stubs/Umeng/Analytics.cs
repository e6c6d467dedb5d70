// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): every call is recorded, nothing is sent.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        protected static void Record(string call) => UnityStandIn.UmengRecord.Calls.Add(call);

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Record($"StartWithAppKeyAndChannelId({appKey},{channelId})");
        public static void Event(string eventId) => Record($"Event({eventId})");
        public static void Event(string eventId, string label) => Record($"Event({eventId},{label})");
        public static void onPause() => Record("onPause()");
        public static void onResume() => Record("onResume()");
        public static void onKillProcess() => Record("onKillProcess()");
    }

    /// <summary>Game analytics (levels, profile) on top of Analytics.</summary>
    public class GA : Analytics
    {
        public static void StartLevel(string level) => Record($"StartLevel({level})");
        public static void FinishLevel(string level) => Record($"FinishLevel({level})");
        public static void FailLevel(string level) => Record($"FailLevel({level})");
        public static void ProfileSignIn(string userId) => Record($"ProfileSignIn({userId})");
    }
}

namespace UnityStandIn
{
    /// <summary>The Umeng calls made so far, e.g. "Event(hecheng_002,12)".</summary>
    public static class UmengRecord
    {
        public static readonly List<string> Calls = new List<string>();
    }
}
