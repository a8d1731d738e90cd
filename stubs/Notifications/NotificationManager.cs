// Replacement for Simple Android Notifications: scheduled notifications printed and kept in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Message
    }

    public class Notification
    {
        public readonly TimeSpan delay;
        public readonly string title;
        public readonly string message;

        public Notification(TimeSpan delay, string title, string message)
        {
            this.delay = delay;
            this.title = title;
            this.message = message;
        }
    }

    public static class NotificationManager
    {
        /// <summary>The notifications scheduled since the last CancelAll.</summary>
        public static readonly List<Notification> Scheduled = new List<Notification>();

        /// <summary>
        /// Only records and prints; the icon and colour are ignored and nothing is posted to
        /// Android, unlike the real plugin.
        /// </summary>
        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor,
            NotificationIcon smallIcon)
        {
            Scheduled.Add(new Notification(delay, title, message));
            Console.WriteLine("Notification scheduled: " + delay + " " + title + " | " + message);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Console.WriteLine("Notifications cancelled");
        }
    }
}
