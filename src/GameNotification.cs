using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A notification: a local one scheduled for its date, or one shown in game with its icon. Target
/// and Data say what opens when it is tapped.
/// </summary>
public class GameNotification
{
    public GameNotification()
    {
        CreateIcon = () => null;
    }

    public DateTime Date { get; set; }

    public LocalizedText Title { get; set; }

    public LocalizedText Message { get; set; }

    public LocationNotificationTarget Target { get; set; }

    /// <summary>
    /// Makes the icon shown with the notification; by default there is none.
    /// </summary>
    public Func<GameObject> CreateIcon { get; set; }

    public Hashtable Data { get; set; }
}
