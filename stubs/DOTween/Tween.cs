// Stand-in for DOTween's tween types (DG.Tweening Tween, Tweener, Sequence, TweenerCore, TweenCallback, DOSetter).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate T DOGetter<out T>();

    /// <summary>A timed animation; the runner moves it on by scaled time once a frame.</summary>
    public abstract class Tween
    {
        /// <summary>Called once when the tween reaches its end (not when killed).</summary>
        public TweenCallback onComplete;

        internal object target;          // the Transform a shortcut animates (DOKill finds tweens by it)
        internal float duration;
        internal float elapsed;
        internal bool autoKill = true;
        internal bool started, completed, killed;
        internal Sequence parent;        // set when the tween was appended to a sequence

        protected Tween() { TweenRunner.Add(this); }

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        /// <summary>Moves the tween to the given time since its start (clamped to its duration).</summary>
        internal void Goto(float time)
        {
            if (killed || completed) return;
            if (TargetGone) { killed = true; return; }
            if (!started) { started = true; OnStart(); }
            float from = elapsed;
            elapsed = Math.Min(time, duration);
            OnUpdate(from, elapsed);
            if (killed) return;
            if (elapsed >= duration)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }

        protected virtual void OnStart() { }
        protected abstract void OnUpdate(float from, float to);
    }

    /// <summary>A tween of one value from a start to an end over a duration (linear).</summary>
    public class Tweener : Tween
    {
        readonly Action start;
        readonly Action<float> apply;   // progress 0..1

        internal Tweener(object target, float duration, Action start, Action<float> apply)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.start = start;
            this.apply = apply;
        }

        protected override void OnStart() => start?.Invoke();
        protected override void OnUpdate(float from, float to) => apply(duration > 0 ? to / duration : 1f);
    }

    /// <summary>Tweens, intervals and callbacks played one after another. Elements can only be
    /// added before it starts (the first frame after creation).</summary>
    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();

        internal Sequence() { }

        internal bool Add(Tween tween, float interval, TweenCallback callback)
        {
            if (started || killed)
            {
                UnityEngine.Debug.LogWarning("DOTween: elements can only be added to a Sequence before it starts; ignored");
                return false;
            }
            if (tween != null)
            {
                if (tween.parent != null || tween.started) return false;
                tween.parent = this;
                TweenRunner.Remove(tween);
            }
            items.Add(new Item { at = duration, tween = tween, callback = callback });
            duration += tween != null ? tween.duration : interval;
            return true;
        }

        protected override void OnUpdate(float from, float to)
        {
            foreach (var item in items)
            {
                if (killed) return;
                if (item.at > to) break;
                if (item.callback != null)
                {
                    if (item.at > from || (from == 0f && item.at == 0f && !fired)) item.callback();
                }
                else if (item.tween != null && !item.tween.completed && !item.tween.killed)
                    item.tween.Goto(to - item.at);
            }
            fired = true;
        }
        bool fired;

        internal void KillChildren()
        {
            foreach (var item in items) if (item.tween != null) item.tween.killed = true;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The concrete tweener type the shortcuts return.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(object target, float duration, Action start, Action<float> apply)
            : base(target, duration, start, apply) { }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
}
