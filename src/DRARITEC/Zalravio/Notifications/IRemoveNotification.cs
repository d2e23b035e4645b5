namespace DRARITEC.Zalravio.Notifications
{
  /// <summary>
  /// Mark the scheduled notification with this interface to cancel the scheduled notification.
  /// You must query the scheduled notifications and cancel the required notification before Application.Start.
  /// At the current moment the plugin doesn't do it automatically.
  /// </summary>
  public interface IRemoveNotification
  {
    void RemoveNotification();
  }
}
