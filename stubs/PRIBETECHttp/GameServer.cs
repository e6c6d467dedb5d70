// Stand-in for the game's server behind PRIBETECHttp: answers the server-time request from this machine's clock.
using System;

namespace UnityStandIn
{
    public static class GameServer
    {
        /// <summary>When true the server is unreachable: every request fails (host setting / test call).</summary>
        public static bool Offline;

        /// <summary>The server's clock; tests may replace it to move time.</summary>
        public static Func<DateTimeOffset> Clock = () => DateTimeOffset.UtcNow;

        /// <summary>Handles a POST; returns the response body, or null when the server cannot be reached.</summary>
        public static string Post(string path, object body)
        {
            if (Offline) return null;
            switch (path)
            {
                case "/userapp/v1.Time/checkTime":
                    return "{\"code\":1,\"data\":{\"time\":" + Clock().ToUnixTimeSeconds() + "}}";
                default:
                    return "{\"code\":0,\"msg\":\"not found\"}";
            }
        }
    }
}
