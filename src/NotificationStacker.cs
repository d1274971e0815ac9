using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gathers the notifications that arrive within the stacking delay of the first one. Once the
/// delay has passed, a single notification is queued as it is, several as one stacked
/// notification. Its owner calls Update every frame.
/// </summary>
public abstract class NotificationStacker
{
    private float _stackingDelay;
    private Action<GameNotification> _queueAction;
    private List<GameNotification> _pending = new List<GameNotification>();
    private float _firstArrivalTime;

    protected NotificationStacker(float stackingDelay, Action<GameNotification> queueAction)
    {
        _stackingDelay = stackingDelay;
        _queueAction = queueAction;
    }

    protected abstract GameNotification CreateStackedNotification(int stackCount);

    public void Add(GameNotification notification)
    {
        if (_pending.Count == 0)
        {
            _firstArrivalTime = Time.time;
        }
        _pending.Add(notification);
    }

    public void Update()
    {
        if (_pending.Count > 0 && Time.time - _firstArrivalTime >= _stackingDelay)
        {
            GameNotification notification = _pending.Count == 1 ? _pending[0] : CreateStackedNotification(_pending.Count);
            _pending.Clear();
            _queueAction(notification);
        }
    }
}
