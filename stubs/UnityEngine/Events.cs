// Stands in for UnityEngine.Events: UnityAction and UnityEvent (runtime listeners; nothing persistent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added at run time are not serialized, so a copied object's event starts empty, as in Unity.
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] readonly List<Delegate> _listeners = new List<Delegate>();

        protected void Add(Delegate call) { if (call != null) _listeners.Add(call); }
        public void RemoveAllListeners() { _listeners.Clear(); }
        protected List<Delegate> Listeners { get { return new List<Delegate>(_listeners); } }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { foreach (Delegate d in Listeners) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Listeners) ((UnityAction<T0>)d)(arg0); }
    }
}
