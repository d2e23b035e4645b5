/*
 * Schedules a notification through the Android service as soon as it is constructed, and cancels
 * it by its id in RemoveNotification.
 */
using DRARITEC.NotificationAndroid;

namespace DRARITEC.Zalravio.Notifications
{
  public class NotificationAndroid : IRemoveNotification
  {
    private readonly Notification _notification;

    public NotificationAndroid(Notification notification)
    {
      _notification = notification;
      NotificationAndroidService.Create(_notification);
    }

    public void RemoveNotification()
    {
      NotificationAndroidService.CancelScheduledNotification(_notification.NotificationId);
    }
  }

}
