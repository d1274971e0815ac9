// Stands in for UnityEngine.GameObject: components, active state, Find. Its transform is a RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool m_IsActive = true;
        internal bool _inScene, _destroying;
        readonly Transform _transform;

        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform, while this stub always creates a
            // RectTransform.
            _transform = new RectTransform();
            _transform._go = this;
            _components.Add(_transform);
            if (EngineLoop._building == 0)
            {
                _inScene = true;
                EngineLoop._roots.Add(_transform);
            }
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }

        // - Active state -
        public bool activeSelf { get { return m_IsActive; } }
        public bool activeInHierarchy { get { return _inScene && ActiveChain; } }
        // Active ignoring whether the object is in the scene (a template's own view of itself).
        internal bool ActiveChain
        {
            get { return m_IsActive && ((object)_transform._parent == null || _transform._parent._go.ActiveChain); }
        }

        public void SetActive(bool value)
        {
            if (m_IsActive == value || _destroyed) return;
            bool was = activeInHierarchy;
            m_IsActive = value;
            if (was != activeInHierarchy)
            {
                if (value) Life.Activate(this);
                else Life.Deactivate(this, true);
            }
        }

        // - Components -
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a concrete Component type.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return GetComponent(type);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            _components.Add(c);
            if (activeInHierarchy) Life.Enable(c as MonoBehaviour);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components) if (c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in _components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in _components) if (c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (includeInactive || ActiveChain) Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            foreach (Component c in go._components) if (c is T) found.Add((T)(object)c);
            foreach (Transform child in go._transform._children)
            {
                if (includeInactive || child._go.m_IsActive) Collect(child._go, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInParent<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            for (Transform t = _transform; (object)t != null; t = t._parent)
            {
                if (!includeInactive && !t._go.ActiveChain) continue;
                foreach (Component c in t._go._components) if (c is T) found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        // - Find: an active object of the scene by name, or by a path "Parent/Child" -
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (Transform root in EngineLoop._roots.ToArray())
            {
                GameObject found = path.Length > 1 ? FindPath(root, path) : FindName(root, name);
                if (found != null) return found;
            }
            return null;
        }
        static GameObject FindName(Transform t, string name)
        {
            if (!t._go.m_IsActive) return null;
            if (t._go.name == name) return t._go;
            foreach (Transform child in t._children)
            {
                GameObject found = FindName(child, name);
                if (found != null) return found;
            }
            return null;
        }
        static GameObject FindPath(Transform root, string[] path)
        {
            if (root._go.name != path[0]) return null;
            Transform t = root.Find(string.Join("/", path, 1, path.Length - 1));
            return (object)t != null && t._go.activeInHierarchy ? t._go : null;
        }
    }
}
