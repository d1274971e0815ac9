// Stands in for the device's local notification service: records what it is asked to schedule and prints it, as the
// phone would show it.
using System;
using System.Collections.Generic;

namespace LocalNotifications
{
    public class ScheduledNotification
    {
        public DateTime Date;
        public string Title;
        public string Message;
    }

    public static class LocalNotificationCenter
    {
        /// <summary>
        /// The notifications scheduled and not cancelled, oldest first.
        /// </summary>
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        public static void Schedule(DateTime date, string title, string message)
        {
            Scheduled.Add(new ScheduledNotification { Date = date, Title = title, Message = message });
            Console.WriteLine("notification " + date.ToString("yyyy-MM-dd HH:mm") + ": " + title + " | " + message);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
        }
    }
}
