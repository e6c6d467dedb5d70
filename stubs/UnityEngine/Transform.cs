// Stand-in for UnityEngine.Transform (and Space): hierarchy with sibling order, local values, world values by walking parents.
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = new Vector3(0, 0, 0);
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        protected internal Transform() { }

        // ---- world values ----
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : Mul(parentT.rotation, localRotation);
            set => localRotation = parentT == null ? value : Mul(Inverse(parentT.rotation), value);
        }
        public Vector3 lossyScale => parentT == null ? localScale : Scale(parentT.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 right => Rotate(rotation, new Vector3(1, 0, 0));
        public Vector3 up => Rotate(rotation, new Vector3(0, 1, 0));
        public Vector3 forward => Rotate(rotation, new Vector3(0, 0, 1));

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = Add(Rotate(localRotation, Scale(localScale, p)), localPosition);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentT == null ? p : parentT.InverseTransformPoint(p);
            Vector3 d = Rotate(Inverse(localRotation), new Vector3(v.x - localPosition.x, v.y - localPosition.y, v.z - localPosition.z));
            return new Vector3(Div(d.x, localScale.x), Div(d.y, localScale.y), Div(d.z, localScale.z));
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo)
            => position = Add(position, relativeTo == Space.World ? translation : Rotate(rotation, translation));
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (relativeTo == Space.Self) localRotation = Mul(localRotation, q);
            else rotation = Mul(q, rotation);
        }

        // ---- hierarchy ----
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (IsNull(p)) p = null;
            for (Transform a = p; a != null; a = a.parentT)
                if (a == this) { Debug.LogError("Can't set '" + name + "' as a child of itself or of one of its children."); return; }
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy) gameObject.RefreshTree();
        }
        // Moves in the hierarchy (last sibling), local values untouched, no messages.
        internal void SetParentRaw(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
        }

        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException, whereas Unity
        /// throws a UnityException for a missing child.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        List<Transform> Siblings => parentT != null ? parentT.children : null;
        public int GetSiblingIndex() => Siblings != null ? Siblings.IndexOf(this) : Engine.roots.IndexOf(gameObject);
        public void SetSiblingIndex(int index)
        {
            if (Siblings == null) { Engine.roots.Remove(gameObject); Engine.roots.Insert(System.Math.Clamp(index, 0, Engine.roots.Count), gameObject); return; }
            List<Transform> s = Siblings;
            s.Remove(this);
            s.Insert(System.Math.Clamp(index, 0, s.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // Relative path ("a/b"), children active or not.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/')) { t = t.FindChild(part, true); if (t == null) return null; }
            return t;
        }
        internal Transform FindChild(string n, bool includeInactive)
        {
            foreach (Transform c in children) if (c.name == n && (includeInactive || c.gameObject.activeSelf)) return c;
            return null;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // ---- plain maths kept here so only Unity-named members of Vector3/Quaternion are needed ----
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Quaternion Mul(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return n == 0 ? Quaternion.identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }
        static Vector3 Rotate(Quaternion q, Vector3 v)
        {   // v + 2w(u x v) + 2(u x (u x v)), u = (x, y, z)
            float cx = q.y * v.z - q.z * v.y, cy = q.z * v.x - q.x * v.z, cz = q.x * v.y - q.y * v.x;
            float dx = q.y * cz - q.z * cy, dy = q.z * cx - q.x * cz, dz = q.x * cy - q.y * cx;
            return new Vector3(v.x + 2 * (q.w * cx + dx), v.y + 2 * (q.w * cy + dy), v.z + 2 * (q.w * cz + dz));
        }
    }
}
