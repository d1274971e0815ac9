using UnityEngine;
using LocalNotifications;

/// <summary>
/// Local notifications, for while the game is away: when it pauses or quits they are scheduled
/// anew (the profiles and managers answer ScheduleNotificationsEvent), and when it comes back
/// they are cancelled.
/// </summary>
public class NotificationManager : AutoSingleton<NotificationManager>
{
    public void ScheduleLocalNotification(GameNotification n)
    {
        string title = n.Title != null ? n.Title.ToString() : string.Empty;
        string message = n.Message != null ? n.Message.ToString() : string.Empty;
        LocalNotificationCenter.Schedule(n.Date, title, message);
    }

    private void OnApplicationPause(bool paused)
    {
        LocalNotificationCenter.CancelAll();
        if (paused)
        {
            SystemEvents.OnScheduleNotifications();
        }
    }

    private void OnApplicationQuit()
    {
        OnApplicationPause(true);
    }
}
