// Stand-in for the Simple Android Notifications asset: scheduling and cancelling only log.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell
    }

    public static class NotificationManager
    {
        static int lastId;

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            Console.WriteLine("[notify] SendWithAppIcon(" + delay + ", " + title + ", " + message + ")");
            return ++lastId;
        }

        public static void CancelAll() { Console.WriteLine("[notify] CancelAll()"); }
    }
}
