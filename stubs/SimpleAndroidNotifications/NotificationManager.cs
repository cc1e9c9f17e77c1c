// Stand-in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications): records
// and logs each scheduled notification, returns its id, and cancels by id or all.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications.Enums
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Hand, Message, Star }
}

namespace Assets.SimpleAndroidNotifications
{
    public class ScheduledNotification
    {
        public int Id;
        public string Message;
    }

    public static class NotificationManager
    {
        static int nextId = 1;
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        /// <summary>
        /// Only records and logs it; unlike the plug-in, which schedules an Android notification,
        /// nothing is shown, and title and icon are not kept.
        /// </summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, Enums.NotificationIcon smallIcon = Enums.NotificationIcon.Bell)
        {
            var n = new ScheduledNotification { Id = nextId++, Message = message };
            Scheduled.Add(n);
            Debug.Log(string.Format("Notification {0} scheduled in {1:%d}d {1:hh\\:mm}: {2}: {3}", n.Id, delay, title, message));
            return n.Id;
        }
        public static void Cancel(int id)
        {
            if (Scheduled.RemoveAll(n => n.Id == id) > 0) Debug.Log("Notification " + id + " cancelled");
        }
        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("All notifications cancelled");
        }
    }
}
