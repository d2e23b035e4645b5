using System;
using UnityEngine;

namespace DRARITEC.NotificationAndroid
{
  /// <summary>
  /// Calls the static methods of the Android notification plug-in class. Ids count up from 1 in
  /// each run, so callers cancel all before scheduling a new set.
  /// </summary>
  public static class NotificationAndroidService
  {
    private const string PluginClassName = "com.plugins.notification.NotificationPlugin";

    private static int _lastNotificationId;

    public static void Init()
    {
      CallPlugin("init");
    }

    /// <summary>
    /// Schedules the message at Time (local time, sent as Unix milliseconds) with an empty title.
    /// </summary>
    public static void Create(Notification notification)
    {
      notification.NotificationId = ++_lastNotificationId;
      CallPlugin("schedule", notification.NotificationId, new DateTimeOffset(notification.Time).ToUnixTimeMilliseconds(),
        string.Empty, notification.Message);
    }

    public static void CancelScheduledNotification(int notificationId)
    {
      CallPlugin("cancel", notificationId);
    }

    public static void CancelAllScheduledNotifications()
    {
      CallPlugin("cancelAll");
    }

    private static void CallPlugin(string methodName, params object[] args)
    {
      new AndroidJavaClass(PluginClassName).CallStatic(methodName, args);
    }
  }
}
