// Stands in for UnityEngine 2D physics (Collider2D family, Rigidbody2D, Collision2D) and the per-step contact pass.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityStandIn;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        // Local box of the shape before scale/rotation: centre (offset included) and half size; radius > 0 for circles.
        internal virtual void LocalShape(out Vector2 center, out Vector2 half, out float radius)
        { center = offset; half = Vector2.zero; radius = 0f; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override void LocalShape(out Vector2 center, out Vector2 half, out float r)
        { center = offset; half = new Vector2(radius, radius); r = radius; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        internal override void LocalShape(out Vector2 center, out Vector2 half, out float r)
        { center = offset; half = new Vector2(size.x / 2f, size.y / 2f); r = 0f; }
    }

    // Approximated by its bounding box.
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        internal override void LocalShape(out Vector2 center, out Vector2 half, out float r)
        { center = offset; half = new Vector2(size.x / 2f, size.y / 2f); r = 0f; }
    }

    // Approximated by the bounding box of its points (none = no extent).
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
        internal override void LocalShape(out Vector2 center, out Vector2 half, out float r)
        {
            r = 0f;
            if (points == null || points.Length == 0) { center = offset; half = Vector2.zero; return; }
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (var p in points) { x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y); x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y); }
            center = new Vector2(offset.x + (x0 + x1) / 2f, offset.y + (y0 + y1) / 2f);
            half = new Vector2((x1 - x0) / 2f, (y1 - y0) / 2f);
        }
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7
    }

    /// <summary>
    /// Holds only velocity, a kinematic flag and constraints, and Physics2DWorld moves it by
    /// velocity alone: there is no gravity, mass, drag or rotation, and overlapping bodies are
    /// never pushed apart as Unity's solver would, so a non-trigger contact only raises the
    /// collision messages.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
    }

    /// <summary>
    /// Carries only the two colliders; Unity's Collision2D also reports contact points and relative
    /// velocity.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }        // the other object's collider
        public Collider2D otherCollider { get; internal set; }   // this object's collider
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    // Moves bodies by their velocity and delivers trigger/collision messages for overlapping colliders.
    public static class Physics2DWorld
    {
        // Layer pairs that do not interact (either order); the project's layer matrix goes here.
        public static readonly HashSet<(int, int)> IgnoredLayerPairs = new HashSet<(int, int)>();

        static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();   // pair -> isTrigger contact
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset() => contacts.Clear();

        public static void Step(float dt)
        {
            var colliders = new List<Collider2D>();
            var bodies = new List<Rigidbody2D>();
            var active = new HashSet<GameObject>();
            foreach (var root in Engine.SceneRoots()) Collect(root, colliders, bodies, active);

            foreach (var rb in bodies) Move(rb, dt);

            var shapes = new Shape[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) shapes[i] = WorldShape(colliders[i]);

            var now = new Dictionary<Pair, bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.enabled || !b.enabled || ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    if (IgnoredLayerPairs.Contains((la, lb)) || IgnoredLayerPairs.Contains((lb, la))) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rbB = b.attachedRigidbody;
                    if (ra != null && ReferenceEquals(ra, rbB)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? (ra == null && rbB == null)
                                : !((ra != null && !ra.isKinematic) || (rbB != null && !rbB.isKinematic))) continue;
                    if (Overlap(shapes[i], shapes[j])) now[new Pair(a, b)] = trigger;
                }

            var before = contacts;
            contacts = now;
            foreach (var kv in before)
                if (!now.ContainsKey(kv.Key)) Deliver(kv.Key, kv.Value, kv.Value ? "OnTriggerExit2D" : "OnCollisionExit2D", active);
            foreach (var kv in now)
                Deliver(kv.Key, kv.Value, before.ContainsKey(kv.Key)
                    ? (kv.Value ? "OnTriggerStay2D" : "OnCollisionStay2D")
                    : (kv.Value ? "OnTriggerEnter2D" : "OnCollisionEnter2D"), active);
        }

        static void Collect(GameObject go, List<Collider2D> cols, List<Rigidbody2D> bodies, HashSet<GameObject> active)
        {
            if (go == null || !go.activeSelf) return;
            active.Add(go);
            cols.AddRange(go.GetComponents<Collider2D>());
            bodies.AddRange(go.GetComponents<Rigidbody2D>());
            var t = go.transform;
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i).gameObject, cols, bodies, active);
        }

        static void Move(Rigidbody2D rb, float dt)
        {
            var v = rb.velocity;
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            if (v.x == 0f && v.y == 0f) return;
            var p = rb.transform.position;
            rb.transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
        }

        struct Shape { public float cx, cy, hx, hy, r; }   // r > 0: circle of radius r at (cx,cy); else box

        static Shape WorldShape(Collider2D c)
        {
            c.LocalShape(out var center, out var half, out var radius);
            var t = c.transform;
            float sx = 1f, sy = 1f;
            for (var p = t; p != null; p = p.parent) { sx *= p.localScale.x; sy *= p.localScale.y; }
            float ang = t.rotation.eulerAngles.z * (float)Math.PI / 180f, cos = (float)Math.Cos(ang), sin = (float)Math.Sin(ang);
            float ox = center.x * sx, oy = center.y * sy;
            var pos = t.position;
            var s = new Shape { cx = pos.x + ox * cos - oy * sin, cy = pos.y + ox * sin + oy * cos };
            if (radius > 0f) { s.r = radius * Math.Max(Math.Abs(sx), Math.Abs(sy)); s.hx = s.hy = s.r; return s; }
            float hx = Math.Abs(half.x * sx), hy = Math.Abs(half.y * sy);
            // A rotated box, like every capsule or polygon, becomes the axis-aligned box that
            // encloses it, so corners can overlap where Unity's exact shapes would not touch; a
            // 1x1 box turned 45 degrees gets half sizes of about 0.71 (0.5 x cos 45 + 0.5 x sin
            // 45) instead of 0.5.
            s.hx = Math.Abs(cos) * hx + Math.Abs(sin) * hy;
            s.hy = Math.Abs(sin) * hx + Math.Abs(cos) * hy;
            return s;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.r > 0f && b.r > 0f)
            {
                float dx = a.cx - b.cx, dy = a.cy - b.cy, rr = a.r + b.r;
                return dx * dx + dy * dy < rr * rr;
            }
            if (a.r > 0f || b.r > 0f)
            {
                var c = a.r > 0f ? a : b; var box = a.r > 0f ? b : a;
                float qx = Math.Clamp(c.cx, box.cx - box.hx, box.cx + box.hx), qy = Math.Clamp(c.cy, box.cy - box.hy, box.cy + box.hy);
                float dx = c.cx - qx, dy = c.cy - qy;
                return dx * dx + dy * dy < c.r * c.r;
            }
            return Math.Abs(a.cx - b.cx) < a.hx + b.hx && Math.Abs(a.cy - b.cy) < a.hy + b.hy;
        }

        static void Deliver(Pair p, bool trigger, string message, HashSet<GameObject> active)
        {
            Send(p.A, p.B, trigger, message, active);
            Send(p.B, p.A, trigger, message, active);
        }

        // Sends to the collider's object and, when different, its rigidbody's object (skipped if gone or inactive).
        static void Send(Collider2D self, Collider2D other, bool trigger, string message, HashSet<GameObject> active)
        {
            if (self == null || !active.Contains(self.gameObject)) return;
            object arg = trigger ? (object)other : new Collision2D { collider = other, otherCollider = self };
            SendTo(self.gameObject, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.gameObject, self.gameObject)) SendTo(rb.gameObject, message, arg);
        }

        static void SendTo(GameObject go, string message, object arg)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                var m = FindMethod(mb.GetType(), message, arg.GetType());
                if (m == null) continue;
                try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException ?? e); }
            }
        }

        static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var ps = m.GetParameters();
                    if (m.Name == name && (ps.Length == 0 || (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)))) { found = m; break; }
                }
            return methods[(type, name)] = found;
        }

        // Unordered pair of colliders compared by reference.
        readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D A, B;
            public Pair(Collider2D a, Collider2D b) { A = a; B = b; }
            public bool Equals(Pair o) => (ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B)) || (ReferenceEquals(A, o.B) && ReferenceEquals(B, o.A));
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B);
        }
    }
}
