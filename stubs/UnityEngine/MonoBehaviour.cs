// Stands in for UnityEngine.MonoBehaviour and its coroutines (Coroutine and the yield instructions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _onEnabled, _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            if (_destroyed || !_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            EngineLoop._coroutines.Add(co);
            co.Resume();
            return co;
        }

        public void StopAllCoroutines() { Life.StopCoroutines(this); }
    }

    public class YieldInstruction { }

    // A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        object _wait;
        int _frame;
        float _until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal void Stop() { _done = true; _stack.Clear(); }

        // Whether the wait is over: seconds passed, a coroutine done, or else a later frame.
        internal bool Ready
        {
            get
            {
                if (_done) return false;
                if (_wait is WaitForSeconds) return Time.time >= _until;
                if (_wait is Coroutine) return ((Coroutine)_wait)._done;
                // Any other yielded value, null included, resumes on a later frame, as null does
                // in Unity. This stub has no separate end-of-frame or fixed-update waits.
                return Time.frameCount > _frame;
            }
        }

        internal void Resume()
        {
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (_done) return;
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count > 0) continue;
                    // Done: a coroutine that yielded this one goes on at once, as in Unity.
                    _done = true;
                    foreach (Coroutine co in EngineLoop._coroutines.ToArray()) if (co._wait == this && !co._done) co.Resume();
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    _stack.Push((IEnumerator)y);
                    continue;
                }
                _wait = y;
                _frame = Time.frameCount;
                if (y is WaitForSeconds) _until = Time.time + ((WaitForSeconds)y)._seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

}
