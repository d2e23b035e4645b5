using System;

namespace DRARITEC.NotificationAndroid
{
  /// <summary>
  /// NotificationId is given by NotificationAndroidService.Create.
  /// </summary>
  public class Notification
  {
    public string Message { get; set; }
    public DateTime Time { get; set; }
    public int NotificationId { get; internal set; }
  }
}
