// Stands in for Unity's player loop and Time: EngineLoop (not in Unity) runs frames for the host and tests;
// Life sends the MonoBehaviour messages by reflection as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FrameSeconds = 1f / 30f;

        internal static readonly List<Transform> _roots = new List<Transform>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        // Above zero while templates or copies are built: new GameObjects then stay out of the scene.
        internal static int _building;

        // The scene's root objects, in order.
        public static List<GameObject> Roots
        {
            get { return _roots.ConvertAll(t => t.gameObject); }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        // One frame: Time advances, then Start, Update, coroutines, LateUpdate.
        public static void Step()
        {
            Time.Advance(FrameSeconds);
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour mb in all)
            {
                if (!mb._started && mb._onEnabled && mb.isActiveAndEnabled) Life.Start(mb);
            }
            foreach (MonoBehaviour mb in all)
            {
                if (mb._started && mb.isActiveAndEnabled) Life.Send(mb, "Update");
            }
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.Ready) co.Resume();
            }
            foreach (MonoBehaviour mb in all)
            {
                if (mb._started && mb.isActiveAndEnabled) Life.Send(mb, "LateUpdate");
            }
            _coroutines.RemoveAll(c => c._done);
        }

        // Destroys every object and clears the engine's state, as a fresh start of the player.
        public static void Reset()
        {
            foreach (Transform root in _roots.ToArray()) Object.Destroy(root.gameObject);
            _roots.Clear();
            _coroutines.Clear();
            Time.Reset();
            Resources.Clear();
            PlayerPrefs.Clear();
        }

        // The application goes to the background (true) or comes back (false).
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled) Life.Send(mb, "OnApplicationPause", paused);
        }

        // The scene's MonoBehaviours in hierarchy order.
        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (Transform root in _roots.ToArray()) all.AddRange(root.gameObject.GetComponentsInChildren<MonoBehaviour>(true));
            return all;
        }
    }

    internal static class Life
    {
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls the message on the behaviour, searching its type and base types, private methods too.
        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), message, args.Length);
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string message, int argc)
        {
            (Type, string) key = (type, message);
            MethodInfo found;
            if (_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == argc) { found = m; break; }
                }
            }
            _methods[key] = found;
            return found;
        }

        // Awake (once), then OnEnable; called when the object is (or becomes) active in the scene.
        internal static void Enable(MonoBehaviour mb)
        {
            if ((object)mb == null || mb._destroyed || !mb._go.activeInHierarchy) return;
            if (!mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            if (!mb._onEnabled && mb.isActiveAndEnabled)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb._onEnabled) return;
            mb._onEnabled = false;
            Send(mb, "OnDisable");
        }

        internal static void Start(MonoBehaviour mb)
        {
            mb._started = true;
            IEnumerator routine = Send(mb, "Start") as IEnumerator;
            if (routine != null && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
        }

        // The object became active in the hierarchy: its active subtree gets Awake/OnEnable.
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go._components.ToArray()) Enable(c as MonoBehaviour);
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child._go.m_IsActive) Activate(child._go);
            }
        }

        // The object left the active hierarchy (selfToo: it was set inactive itself): OnDisable, coroutines stop.
        internal static void Deactivate(GameObject go, bool selfToo)
        {
            if (!selfToo && !go.m_IsActive) return;
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null) continue;
                Disable(mb);
                StopCoroutines(mb);
            }
            foreach (Transform child in go.transform._children.ToArray()) Deactivate(child._go, false);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in EngineLoop._coroutines) if (co._owner == (object)mb) co.Stop();
        }

        internal static void ChildrenChanged(Transform parent)
        {
            if (parent._destroyed || !parent._go.activeInHierarchy) return;
            foreach (Component c in parent._go._components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && mb.isActiveAndEnabled) Send(mb, "OnTransformChildrenChanged");
            }
        }

        internal static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                Disable(mb);
                StopCoroutines(mb);
                if (mb._awoken) Send(mb, "OnDestroy");
            }
            c._go._components.Remove(c);
            c._destroyed = true;
        }

        // OnDisable through the subtree, then OnDestroy, then the object leaves its parent and equals null.
        internal static void DestroyGameObject(GameObject go)
        {
            if (go._destroying) return;
            MarkDestroying(go);
            if (go.activeInHierarchy) Deactivate(go, true);
            else foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) StopCoroutines(mb);
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb._awoken) Send(mb, "OnDestroy");
            }
            Transform parent = go.transform._parent;
            go.transform.Attach(null, false);
            MarkDestroyed(go);
            if ((object)parent != null) ChildrenChanged(parent);
        }

        static void MarkDestroying(GameObject go)
        {
            go._destroying = true;
            foreach (Transform child in go.transform._children) MarkDestroying(child._go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (Component c in go._components) c._destroyed = true;
            foreach (Transform child in go.transform._children) MarkDestroyed(child._go);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>
        /// time and deltaTime advance by the same seconds as the unscaled values, because this stub
        /// has no timeScale. realtimeSinceStartup also grows by the given frame length, not by the
        /// wall clock as in Unity.
        /// </summary>
        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            realtimeSinceStartup += seconds;
            deltaTime = seconds;
            time += seconds;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
