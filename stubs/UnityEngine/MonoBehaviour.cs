// Stand-in for UnityEngine.MonoBehaviour: lifecycle messages found by name, coroutines, Invoke/InvokeRepeating, print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;        // live = OnEnable sent and not yet OnDisable
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        Action update, fixedUpdate, lateUpdate;
        bool framesBound;

        // Awake when first active; OnEnable/OnDisable when "active and enabled" changes; Start is queued.
        internal void Refresh()
        {
            if (destroyed || go == null || go.isAsset) return;
            if (go.activeInHierarchy && !awoken) { awoken = true; Messages.Send(this, "Awake"); }
            if (!go.activeInHierarchy) StopAllCoroutines();
            bool want = !destroyed && enabledFlag && go.activeInHierarchy;
            if (want == live) return;
            live = want;
            if (want)
            {
                Messages.Send(this, "OnEnable");
                if (!started) Engine.pendingStart.Add(this);
            }
            else Messages.Send(this, "OnDisable");
        }
        internal override void EnabledChanged() => Refresh();

        internal void CallFrame(int kind)   // 0 FixedUpdate, 1 Update, 2 LateUpdate
        {
            if (!framesBound)
            {
                framesBound = true;
                update = Messages.Bind(this, "Update");
                fixedUpdate = Messages.Bind(this, "FixedUpdate");
                lateUpdate = Messages.Bind(this, "LateUpdate");
            }
            Action a = kind == 0 ? fixedUpdate : kind == 1 ? update : lateUpdate;
            if (a == null) return;
            try { a(); } catch (Exception e) { Engine.LogException(e); }
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy || go.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            routines.Add(c);
            Scheduler.Start(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) c.Stop(); }

        // ---- Invoke (scaled time; keeps running while the object is inactive, stops when destroyed) ----
        public void Invoke(string methodName, float time) => AddTimer(methodName, time, -1);
        /// <summary>
        /// This stub sets no lower limit on repeatRate, unlike Unity, which throws when the repeat
        /// rate is not above a small positive minimum.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => AddTimer(methodName, time, repeatRate);
        public void CancelInvoke() => Engine.timers.RemoveAll(t => t.owner == this);

        void AddTimer(string methodName, float time, float rate)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            Engine.timers.Add(new Engine.Timer { owner = this, method = m, due = Time.timeD + time, rate = rate });
        }

        public static void print(object message) => Debug.Log(message);
    }

    // Finds engine messages by name (public or not, on the class or a base), cached per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                                null, Type.EmptyTypes, null);
            return cache[(type, name)] = m;
        }

        internal static Action Bind(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            return m != null && m.ReturnType == typeof(void) ? (Action)m.CreateDelegate(typeof(Action), b) : null;
        }

        // Calls a parameterless message; an IEnumerator result runs as a coroutine. Exceptions are logged.
        internal static void Send(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return;
            try { if (m.Invoke(b, null) is IEnumerator e) b.StartCoroutine(e); }
            catch (Exception e) { Engine.LogException(e); }
        }

        // SendMessage: a one-parameter method taking the value, or a parameterless one. True when a method was found.
        internal static bool SendWithArg(MonoBehaviour b, string name, object value)
        {
            MethodInfo withArg = null;
            for (Type t = b.GetType(); withArg == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { withArg = mi; break; }
                }
            MethodInfo m = withArg ?? Find(b.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(b, m == withArg ? new[] { value } : null); }
            catch (Exception e) { Engine.LogException(e); }
            return true;
        }
    }
}
