// UnityStandIn.Engine: plays the Unity player loop (frames, lifecycle, timers, coroutines, destroy queue, scene loads).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandIn
{
    public static class Engine
    {
        public static float FrameTime = 0.02f;
        public static bool CreatingAssets;
        public static event Action Frame;
        public static Action<string> SceneLoader;      // set by the host: builds the named scene's objects

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(UnityEngine.Object obj, double due)> delayedDestroy = new List<(UnityEngine.Object, double)>();
        static readonly List<UnityEngine.Object> destroyQueue = new List<UnityEngine.Object>();
        internal static bool inEndOfFrame;
        internal static string activeScene = "";
        static string pendingScene;
        static AsyncOperation pendingSceneOp;

        internal sealed class Timer { public MonoBehaviour owner; public MethodInfo method; public double due; public float rate; }

        public static IEnumerable<GameObject> SceneRoots() => roots.FindAll(g => !g.destroyed);
        public static GameObject FindPath(string path) => GameObject.FindInScene(path, true);
        public static void SetActiveSceneName(string name) { activeScene = name; Time.levelLoadD = Time.timeD; }

        public static void Run(float seconds)
        {
            // Every frame here lasts exactly FrameTime, unlike Unity, where frame length follows
            // the real clock. The count rounds up, so Run(0.05) at 0.02 gives ceil(2.5 - 0.0001) =
            // 3 frames. The 0.0001 keeps a float quotient that lands a hair above a whole number,
            // as 1 / 0.02 can, from adding a frame.
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        public static void Step()
        {
            Time.BeginFrame(FrameTime);
            RunStarts();
            float fdt = Time.fixedDeltaTime;
            fixedAccum += Time.deltaTime;
            for (int guard = 0; fdt > 0 && fixedAccum >= fdt - 1e-6 && guard < 100; guard++)
            {
                fixedAccum -= fdt;
                Time.inFixed = true;
                try { CallAll(0); Physics2DWorld.Step(fdt); }
                finally { Time.inFixed = false; }
            }
            CallAll(1);
            RunTimers();
            Scheduler.Run(false);
            RaiseFrame();
            CallAll(2);
            inEndOfFrame = true;
            try { Scheduler.Run(true); } finally { inEndOfFrame = false; }
            ProcessDestroyQueue();
            if (pendingScene != null) LoadPendingScene();
            behaviours.RemoveAll(b => b.destroyed);
            HostInput.EndFrame();
        }
        static double fixedAccum;

        // Start before the first Update; behaviours created during this pass start in it too.
        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                var waiting = new List<MonoBehaviour>();
                foreach (MonoBehaviour b in batch)
                {
                    if (b.destroyed || b.started) continue;
                    if (!b.live) { waiting.Add(b); continue; }
                    b.started = true;
                    Messages.Send(b, "Start");
                }
                bool added = pendingStart.Count > 0;
                pendingStart.AddRange(waiting);
                if (!added) break;
            }
        }

        static void CallAll(int kind)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.live && !b.destroyed) b.CallFrame(kind);
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                for (int guard = 0; guard < 1000 && timers.Contains(t) && Time.timeD + 1e-5 >= t.due; guard++)
                {
                    if (UnityEngine.Object.IsNull(t.owner)) { timers.Remove(t); break; }
                    if (t.rate > 0) t.due += t.rate; else timers.Remove(t);
                    try { t.method.Invoke(t.owner, null); } catch (Exception e) { LogException(e); }
                }
            }
            timers.RemoveAll(t => UnityEngine.Object.IsNull(t.owner));
            for (int i = delayedDestroy.Count - 1; i >= 0; i--)
                if (Time.timeD + 1e-5 >= delayedDestroy[i].due) { destroyQueue.Add(delayedDestroy[i].obj); delayedDestroy.RemoveAt(i); }
        }

        static void RaiseFrame()
        {
            if (Frame == null) return;
            foreach (Action a in Frame.GetInvocationList())
                try { a(); } catch (Exception e) { LogException(e); }
        }

        // ---- destroying ----
        internal static void QueueDestroy(UnityEngine.Object obj, float t)
        {
            if (UnityEngine.Object.IsNull(obj)) return;
            if (t > 0) delayedDestroy.Add((obj, Time.timeD + t)); else destroyQueue.Add(obj);
        }

        static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                UnityEngine.Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (UnityEngine.Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(UnityEngine.Object obj)
        {
            if (UnityEngine.Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.isAsset && !CreatingAssets) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
                    List<GameObject> tree = go.Tree();
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c is MonoBehaviour mb && mb.live) { mb.live = false; Messages.Send(mb, "OnDisable"); }
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c is MonoBehaviour mb && mb.awoken) { mb.StopAllCoroutines(); Messages.Send(mb, "OnDestroy"); }
                    if (!go.destroyed) go.transform.SetParentRaw(null);
                    roots.Remove(go);
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) mb.StopAllCoroutines(); }
                        g.destroyed = true;
                    }
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component comp:
                    if (comp is MonoBehaviour m)
                    {
                        if (m.live) { m.live = false; Messages.Send(m, "OnDisable"); }
                        if (m.awoken) Messages.Send(m, "OnDestroy");
                        m.StopAllCoroutines();
                    }
                    comp.gameObject?.components.Remove(comp);
                    comp.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        // ---- scenes ----
        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            return pendingSceneOp = new AsyncOperation();
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            AsyncOperation op = pendingSceneOp;
            pendingScene = null; pendingSceneOp = null;
            foreach (GameObject root in roots.ToArray()) if (!root.dontDestroyOnLoad) DestroyNow(root);
            SetActiveSceneName(name);
            try { SceneLoader?.Invoke(name); } catch (Exception e) { LogException(e); }
            op.Finish();
        }

        // ---- host helpers ----
        // A scene load: objects built while CreatingAssets become scene objects, then all of them wake (Awake, OnEnable).
        public static void AddToScene(IEnumerable<GameObject> sceneRoots)
        {
            var all = new List<GameObject>();
            foreach (GameObject root in sceneRoots)
            {
                roots.Add(root);
                foreach (GameObject go in root.Tree())
                {
                    go.isAsset = false;
                    all.Add(go);
                    foreach (Component c in go.components) if (c is MonoBehaviour mb) behaviours.Add(mb);
                }
            }
            foreach (GameObject go in all)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) mb.Refresh();
        }

        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear(); behaviours.Clear(); pendingStart.Clear(); timers.Clear();
            delayedDestroy.Clear(); destroyQueue.Clear(); Scheduler.Clear();
            pendingScene = null; pendingSceneOp = null; fixedAccum = 0; inEndOfFrame = false;
            Time.Reset();
            Physics2DWorld.Reset();
        }

        // As a device does when the game is closed: OnApplicationPause(true), then OnApplicationQuit.
        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy) Messages.SendWithArg(b, "OnApplicationPause", true);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy) Messages.Send(b, "OnApplicationQuit");
        }

        // An exception from a game script: logged (message and stack) and the frame goes on, as in Unity.
        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
