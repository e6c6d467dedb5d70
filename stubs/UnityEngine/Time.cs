// Stand-in for UnityEngine.Time: a fixed frame step driven by UnityStandIn.Engine, scaled by timeScale.
using UnityStandIn;

namespace UnityEngine
{
    public sealed class Time
    {
        internal static double timeD, unscaledD, levelLoadD;   // doubles so long runs do not drift
        internal static float delta, unscaledDelta, fixedDelta = -1, scale = 1;
        internal static int frames;
        internal static bool inFixed;

        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float fixedDeltaTime { get => fixedDelta > 0 ? fixedDelta : Engine.FrameTime; set => fixedDelta = value; }
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledD;
        /// <summary>
        /// Follows the fixed frame steps, not the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledD;
        public static float timeSinceLevelLoad => (float)(timeD - levelLoadD);
        public static int frameCount => frames;
        public static float timeScale
        {
            get => scale;
            // Only negative values are rejected here; Unity also rejects values above 100, as the
            // message says.
            set { if (value < 0) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; } scale = value; }
        }

        internal static void BeginFrame(float frameTime)
        {
            unscaledDelta = frameTime;
            delta = frameTime * scale;
            timeD += delta;
            unscaledD += frameTime;
            frames++;
        }

        internal static void Reset()
        {
            timeD = unscaledD = levelLoadD = 0;
            delta = unscaledDelta = 0;
            fixedDelta = -1; scale = 1; frames = 0; inFixed = false;
        }
    }
}
