// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, WaitUntil, AsyncOperation, and the scheduler that resumes coroutines each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object wait;            // what the routine yielded last
        internal double resumeAt;        // for WaitForSeconds, in Time.time
        internal int lastFrame = -1;     // frame of the last step
        internal bool lastAtEndOfFrame;  // that step ran in the end-of-frame pass
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
        internal void Stop() { done = true; owner.routines.Remove(this); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; protected set; }
        public virtual float progress { get; protected set; }
        /// <summary>
        /// In this stub progress jumps from 0 to 1 when the load finishes. Unity's AsyncOperation
        /// reports progress in between.
        /// </summary>
        internal void Finish() { isDone = true; progress = 1f; }
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> all = new List<Coroutine>();

        internal static void Clear() => all.Clear();

        internal static void Start(Coroutine c)
        {
            all.Add(c);
            Advance(c, Engine.inEndOfFrame);   // runs at once up to its first yield, as Unity does
        }

        // One pass: the normal pass after Update, or the end-of-frame pass.
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done) continue;
                if (Object.IsNull(c.owner)) { c.done = true; continue; }
                bool ready;
                try { ready = Ready(c, endOfFrame); }
                catch (Exception e) { Engine.LogException(e); c.Stop(); continue; }
                if (ready) Advance(c, endOfFrame);
            }
            all.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame && !(c.lastFrame == Time.frameCount && c.lastAtEndOfFrame);
            if (endOfFrame || c.lastFrame == Time.frameCount) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.timeD + 1e-5 >= c.resumeAt;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation op: return op.isDone;
                case Coroutine child: return child.done;
                default: return true;   // null or anything else: next frame
            }
        }

        static void Advance(Coroutine c, bool endOfFrame)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Engine.LogException(e); more = false; }
            c.lastFrame = Time.frameCount;
            c.lastAtEndOfFrame = endOfFrame;
            if (!more || c.done)
            {
                bool finished = !c.done;
                c.Stop();
                if (finished)   // a coroutine waiting on this one goes on at once
                    foreach (Coroutine p in all.ToArray()) if (!p.done && p.wait == c) Advance(p, endOfFrame);
                return;
            }
            object w = c.routine.Current;
            if (w is WaitForSeconds ws) c.resumeAt = Time.timeD + ws.seconds;
            else if (w is IEnumerator nested && !(w is CustomYieldInstruction)) w = c.owner.StartCoroutine(nested);
            c.wait = w;
        }
    }
}
