// Stand-in for UnityEngine.Object: names, Unity's null, Destroy, Instantiate (deep copy), FindObjectsOfType, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;     // really destroyed: compares equal to null from now on
        string objectName;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;

        /// <summary>
        /// The runtime's identity hash can repeat between two live objects, unlike Unity, whose
        /// instance IDs are unique among loaded objects.
        /// </summary>
        public int GetInstanceID() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        // Destroyed at the end of the frame (or after t seconds of scaled time, then at that frame's end).
        public static void Destroy(Object obj) => Engine.QueueDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.QueueDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go)) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // Components (or GameObjects) of type T on active scene objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject root in Engine.SceneRoots())
                foreach (GameObject go in root.Tree())
                {
                    if (!go.activeInHierarchy) continue;
                    if (go is T g) found.Add(g);
                    foreach (Component c in go.components) if (c is T t) found.Add(t);
                }
            return found.ToArray();
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Clone(original, null, true, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, true, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {   // a plain asset (Sprite, TextAsset...): copy its fields
                Object copy = (Object)NewInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, typeof(Object), map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component src, Component dst)>();
            GameObject root = CopyTree(srcGo, map, pairs);
            foreach (var (src, dst) in pairs) CopyFields(src, dst, null, map);
            root.name = srcGo.name + "(Clone)";

            Transform t = root.transform, st = srcGo.transform;
            if (pos.HasValue)
            {
                t.SetParentRaw(parent);
                t.position = pos.Value;
                t.rotation = rot.Value;
            }
            else if (parent != null && !worldStays) t.SetParentRaw(parent);   // keeps the original's local values
            else
            {
                t.localPosition = st.position; t.localRotation = st.rotation; t.localScale = st.lossyScale;
                if (parent != null) t.SetParent(parent, true); else t.SetParentRaw(null);
            }
            root.RefreshTree();   // Awake/OnEnable for the whole copy when it is active
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, false, false);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelf;
            map[src] = go;
            Transform st = src.transform;
            if (st.GetType() != typeof(Transform)) go.ReplaceTransform((Transform)NewInstance(st.GetType()));
            Transform t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            pairs.Add((st, t));
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)NewInstance(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st.children)
                CopyTree(child.gameObject, map, pairs).transform.SetParentRaw(t);
            return go;
        }

        internal static object NewInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }   // runs field initializers, as Unity does
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type>
            { typeof(Object), typeof(GameObject), typeof(Component), typeof(Transform), typeof(Behaviour), typeof(MonoBehaviour) };

        // Copies the instance fields declared below `stopAt` (default: the engine base classes, whose state is set explicitly).
        static void CopyFields(object src, object dst, Type stopAt, Dictionary<object, object> map)
        {
            for (Type type = src.GetType(); type != null && type != typeof(object) && type != stopAt && (stopAt != null || !engineBases.Contains(type)); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // This copies every non-readonly instance field not marked NonSerialized,
                    // private ones without SerializeField included, unlike Unity's Instantiate,
                    // which copies only serialized fields and leaves the others at their
                    // constructed values.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (CopyValue(f.GetValue(src), map, out object v)) f.SetValue(dst, v);
                }
        }

        // false = not copied (the new object keeps its constructed value), as Unity leaves unserialized members.
        static bool CopyValue(object v, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) result = m; return true; }
            if (v is Delegate) return false;
            Type type = v.GetType();
            if (v is Array a)
            {
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, out object e) ? e : a.GetValue(i), i);
                result = copy; return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map, out object e) ? e : item);
                result = list; return true;
            }
            bool ownSerializable = type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
                                   && !type.Assembly.GetName().Name.StartsWith("System");
            if (!ownSerializable) return false;
            // A serializable plain object reached through several fields in one Instantiate
            // becomes one shared copy here, while Unity serializes such objects by value, so each
            // field gets its own copy.
            if (map.TryGetValue(v, out object done)) { result = done; return true; }
            object c = NewInstance(type);
            map[v] = c;
            CopyFields(v, c, typeof(object), map);
            result = c; return true;
        }
    }
}
