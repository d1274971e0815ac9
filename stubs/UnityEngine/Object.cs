// Stands in for UnityEngine.Object: names, Unity's null (a destroyed object equals null), Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        readonly int _id = ++_nextId;
        string _name = "";
        internal bool _destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return _id; }

        static bool IsNull(Object o) { return (object)o == null || o._destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // - Destroy -
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            // Anything that is neither a GameObject nor a component is marked destroyed at once
            // and compares equal to null straight away. Unity destroys objects only after the
            // current Update loop.
            if (go != null) Life.DestroyGameObject(go);
            else if (c is Transform) Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
            else if (c != null) Life.DestroyComponent(c);
            else obj._destroyed = true;
        }

        // One scene, never unloaded: every object already lives until it is destroyed.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null && (object)go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }

        // - Instantiate -
        public static Object Instantiate(Object original) { return Clone(original, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, new Pose(position, rotation)); }

        class Pose
        {
            public Vector3 Position; public Quaternion Rotation;
            public Pose(Vector3 p, Quaternion r) { Position = p; Rotation = r; }
        }

        // The copy is a root object, at the pose given or else where the original is.
        static Object Clone(Object original, Pose pose)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (src == null)
            {
                // An object outside any GameObject gets a shallow memberwise copy here, so
                // reference-typed fields stay shared with the original. Unity's Instantiate copies
                // the serialized data instead.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject dst;
            EngineLoop._building++;
            try { dst = Build(src, map); }
            finally { EngineLoop._building--; }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            }
            dst.name = src.name + "(Clone)";
            Transform t = dst.transform;
            Vector3 worldPos = src.transform.position;
            Quaternion worldRot = src.transform.rotation;
            t.Attach(null, true);
            if (pose != null) { t.position = pose.Position; t.rotation = pose.Rotation; }
            else { t.position = worldPos; t.rotation = worldRot; }
            if (dst.activeInHierarchy) Life.Activate(dst);
            return map[original];
        }

        static GameObject Build(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_IsActive = src.m_IsActive;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src._components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n._go = dst;
                dst._components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform._children)
            {
                Build(child.gameObject, map).transform.Attach(dst.transform, false);
            }
            return dst;
        }

        // - Serialized fields, as Unity's serializer sees them -
        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (Type k = t; k != null && k != typeof(Object) && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (IsSerializable(f.FieldType)) yield return f;
                }
            }
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            return IsElement(t);
        }

        static bool IsElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !t.IsArray && t.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(t) && !t.ContainsGenericParameters;
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static void CopyFields(object src, object dst, Type t, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(t))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string) return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(vt.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (!IsElement(vt) || depth >= 10) return null;
            object n = NewInstance(vt);
            CopyFields(value, n, vt, map, depth + 1);
            return n;
        }
    }
}
