// Stand-in for the Spine runtime's animation state (Spine.AnimationState, TrackEntry, Animation, Skeleton).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        public float Duration { get; set; }
    }

    /// <summary>One animation playing (or queued) on a track.</summary>
    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }          // seconds before a queued entry starts
        public float TrackTime { get; set; }      // seconds played since it started
        public float AnimationEnd { get; set; }   // end of the played part (the animation's duration)
        public float TimeScale { get; set; } = 1f;
        internal bool completedOnce;
        public override string ToString() => Animation?.Name ?? "<none>";
    }

    /// <summary>Skeleton pose holder; only the tint is kept.</summary>
    public class Skeleton
    {
        internal object owner;
        public float R = 1, G = 1, B = 1, A = 1;
    }

    /// <summary>Per-track current entry and queue. Update(dt) advances time and raises Complete at
    /// the end of each loop (looping) or once at the end (non-looping).</summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;

        /// <summary>Seconds an animation lasts when nothing says otherwise.</summary>
        public const float DefaultDuration = 1f;

        internal object owner;
        public float TimeScale { get; set; } = 1f;
        readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
        readonly Dictionary<int, List<TrackEntry>> queued = new Dictionary<int, List<TrackEntry>>();
        internal Func<string, float> durationOf = _ => DefaultDuration;

        TrackEntry NewEntry(int track, string name, bool loop)
        {
            float d = durationOf(name);
            return new TrackEntry { Animation = new Animation(name, d), TrackIndex = track, Loop = loop, AnimationEnd = d };
        }

        /// <summary>Plays the animation on the track now, dropping what was playing or queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            current[trackIndex] = entry;
            queued.Remove(trackIndex);
            return entry;
        }

        /// <summary>Queues the animation after the track's last entry; delay &lt;= 0 means when the
        /// previous one ends (the end of its current loop when looping), plus the delay.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            if (!queued.TryGetValue(trackIndex, out var list)) queued[trackIndex] = list = new List<TrackEntry>();
            TrackEntry last = list.Count > 0 ? list[list.Count - 1] : GetCurrent(trackIndex);
            if (last == null)
            {
                entry.Delay = Math.Max(0f, delay);
                current[trackIndex] = entry;
                entry.TrackTime = -entry.Delay;
                return entry;
            }
            if (delay <= 0)
            {
                float d = last.AnimationEnd;
                if (last.Loop && d > 0 && last.TrackTime > 0) d *= 1 + (int)(last.TrackTime / d);
                delay = Math.Max(0f, d + delay);
            }
            entry.Delay = delay;
            list.Add(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => current.TryGetValue(trackIndex, out var e) ? e : null;

        public void ClearTracks() { current.Clear(); queued.Clear(); }

        /// <summary>Advances every track by delta seconds (scaled by TimeScale).</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            foreach (int track in new List<int>(current.Keys))
            {
                var entry = GetCurrent(track);
                if (entry == null) continue;
                float before = entry.TrackTime;
                entry.TrackTime += delta * entry.TimeScale;

                // the next queued entry starts when this one's track time reaches its delay
                if (queued.TryGetValue(track, out var list) && list.Count > 0 && entry.TrackTime >= list[0].Delay)
                {
                    var next = list[0];
                    list.RemoveAt(0);
                    next.TrackTime = entry.TrackTime - next.Delay;
                    // later queued delays are relative to the entry before them, which is now current
                    current[track] = next;
                    if (ReachedEnd(entry, before, Math.Min(entry.TrackTime, next.Delay)) > 0) RaiseComplete(entry);
                    continue;
                }
                int ends = ReachedEnd(entry, before, entry.TrackTime);
                for (int i = 0; i < ends && GetCurrent(track) == entry; i++) RaiseComplete(entry);
            }
        }

        // how many loop ends (or the single end of a non-looping entry) lie in (before, after]
        static int ReachedEnd(TrackEntry e, float before, float after)
        {
            float end = e.AnimationEnd;
            if (after < 0) return 0;
            if (!e.Loop || end <= 0)
            {
                if (e.completedOnce || after < end) return 0;
                e.completedOnce = true;
                return 1;
            }
            return (int)(after / end) - (int)(Math.Max(0f, before) / end);
        }

        void RaiseComplete(TrackEntry entry) => Complete?.Invoke(entry);
    }
}
