// Stand-in for DOTween's entry points (DG.Tweening.DOTween, the extension classes) and its update loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        /// <summary>Tweens a float from startValue to endValue, handing each value to the setter.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
            => new Tweener(null, duration, null, p => setter(startValue + (endValue - startValue) * p));
    }

    /// <summary>Ticks the running tweens once a frame with scaled time.</summary>
    internal static class TweenRunner
    {
        static readonly List<Tween> active = new List<Tween>();
        static int lastFrame;

        static TweenRunner() { UnityStandIn.Engine.Frame += Tick; }

        internal static void Add(Tween t) => active.Add(t);
        internal static void Remove(Tween t) => active.Remove(t);
        internal static List<Tween> Active => active;

        static void Tick()
        {
            if (Time.frameCount < lastFrame) active.Clear();   // the engine was reset
            lastFrame = Time.frameCount;
            float dt = Time.deltaTime;
            foreach (var t in active.ToArray())
            {
                if (t.killed) { active.Remove(t); continue; }
                if (t.completed) continue;     // finished, kept alive by SetAutoKill(false)
                try { t.Goto(t.elapsed + dt); }
                catch (Exception e) { Debug.LogError(e.ToString()); t.killed = true; }
                if (t.killed || (t.completed && t.autoKill)) Kill(t);
            }
        }

        internal static void Kill(Tween t)
        {
            t.killed = true;
            (t as Sequence)?.KillChildren();
            active.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3, Vector3, VectorOptions> Vec(Transform t, float duration,
            Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, bool snapping)
        {
            Vector3 from = default, to = default;
            return new TweenerCore<Vector3, Vector3, VectorOptions>(t, duration,
                () => { from = get(); to = end(from); },
                p =>
                {
                    // This stub moves the value in a straight line from start to end, unlike
                    // DOTween, which eases shortcut tweens with its default ease (OutQuad) unless
                    // another ease is set.
                    Vector3 v = from + (to - from) * p;
                    if (snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
                    set(v);
                });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => Vec(target, duration, () => target.localScale, v => target.localScale = v,
                   _ => new Vector3(endValue, endValue, endValue), false);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, duration, () => target.position, v => target.position = v, _ => endValue, snapping);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, duration, () => target.localPosition, v => target.localPosition = v, _ => endValue, snapping);

        /// <summary>Only y changes; x and z stay as they are at each step.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Vec(target, duration, () => target.localPosition,
                   v => { var p = target.localPosition; p.y = v.y; target.localPosition = p; },
                   s => new Vector3(s.x, endValue, s.z), snapping);

        /// <summary>Kills the running tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenRunner.Active.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete=true it first jumps to its end (onComplete runs).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Goto(t.duration);
            TweenRunner.Kill(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>What DOKill finds the tween by, instead of the shortcut's transform.</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) { s.Add(t, 0, null); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.Add(null, interval, null); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(null, 0, callback); return s; }
    }
}
