using System;
using System.Collections.Generic;

/// <summary>
/// Calls each registered timer's callback once, in the first frame the timer is done, then drops
/// the timer.
/// </summary>
public class TimerManager : AutoSingleton<TimerManager>
{
    private Dictionary<Timer, Action<Timer>> _timers = new Dictionary<Timer, Action<Timer>>();

    /// <summary>
    /// Registering a timer again replaces its callback.
    /// </summary>
    public void RegisterTimer(Timer timer, Action<Timer> onExpired)
    {
        _timers[timer] = onExpired;
    }

    public void UnregisterTimer(Timer timer)
    {
        _timers.Remove(timer);
    }

    private void Update()
    {
        List<Timer> done = new List<Timer>();
        foreach (Timer timer in _timers.Keys)
        {
            if (timer.IsDone())
            {
                done.Add(timer);
            }
        }
        foreach (Timer timer in done)
        {
            Action<Timer> onExpired;
            // A callback may already have unregistered a later timer.
            if (_timers.TryGetValue(timer, out onExpired))
            {
                _timers.Remove(timer);
                if (onExpired != null)
                {
                    onExpired(timer);
                }
            }
        }
    }
}
