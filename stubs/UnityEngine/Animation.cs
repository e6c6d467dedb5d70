// Stands in for UnityEngine.Animator, Animation and AudioSource: plain holders of what the game sets (no clips play).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The last value set for each parameter (bool, float or, for a trigger, true until reset).</summary>
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        /// <summary>Every trigger set, in order.</summary>
        public readonly List<string> Triggers = new List<string>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { Parameters[name] = true; Triggers.Add(name); }
        public void ResetTrigger(string name) { Parameters[name] = false; }
        public void SetBool(string name, bool value) { Parameters[name] = value; }
        public void SetFloat(string name, float value) { Parameters[name] = value; }
        public bool GetBool(string name) => Parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>Starts the default clip; there are no clips here, so it plays until stopped.</summary>
        public bool Play() { isPlaying = true; UnityStandIn.Playback.Played?.Invoke(this); return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>Plays clip (nothing is heard); with no clip nothing plays, as in Unity.</summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityStandIn
{
    /// <summary>Tells the host when an Animation starts (the banner tips show that way).</summary>
    public static class Playback
    {
        public static System.Action<UnityEngine.Animation> Played;
    }
}
