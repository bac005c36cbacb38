/*
 * Schedules a local Android notification for the time kept in the system settings, or after a
 * given number of seconds, and can cancel all pending notifications.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;
public class LocalNotificationManager
{
    public static void RegisterIOSNotification()
    {
    }

    public static void NotificationMessage(string message, DateTime newDate, bool isRepeatDay)
    {

    }

    /// <summary>
    /// The notification uses the app icon as its large icon and a bell small icon tinted with
    /// smallIconColor, and it shows after the given delay.
    /// </summary>
    public static void NotificationAndroidMessage(TimeSpan delay, string title, string message, Color smallIconColor)
    {
        UnityEngine.Debug.Log("Send Message Success" + delay.TotalSeconds);
        NotificationManager.SendWithAppIcon(delay, title, message, smallIconColor, NotificationIcon.Bell);
    }

    public static void CleanNotification()
    {
        UnityEngine.Debug.Log("Clear Message");
        NotificationManager.CancelAll();
    }

    /// <summary>
    /// A positive sendtime, in seconds, overrides the stored time and sends even if that time has
    /// already passed; at 0 the delay is the time from now until the stored time.
    /// </summary>
    public static void SendNotification(int sendtime = 0)
    {
        TimeSpan delayTime = AGF.Singleton<FW_SystemSetting>.Instance.GetNeedNotificationTime() - System.DateTime.Now;
        //判断推送时间与当前时间的差值，如果是负数则代表已经到了需要推送的时间
        if (AGF.Singleton<FW_SystemSetting>.Instance.GetNeedNotificationTime() > System.DateTime.Now || sendtime > 0)
        {
            if (sendtime == 0)
            {
                // The cast truncates, so a stored time 90.7 s away gives a delay of 90 s.
                sendtime = (int)delayTime.TotalSeconds;
            }
            // The title is fixed, and the message text comes from the localization of a fixed key.
            string message = LangUtil.GetInstance().Localize("猫猫回来了");
            NotificationAndroidMessage(TimeSpan.FromSeconds(sendtime), "Artbook Story", message, new Color(0, 0.6f, 1));
        }
        else
        {
            // Nothing is scheduled when the stored time is now or past and no sendtime was given.
            UnityEngine.Debug.Log("Cant Send Message");
        }
    }
}
