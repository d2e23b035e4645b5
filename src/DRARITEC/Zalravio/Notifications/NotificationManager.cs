/*
 * Keeps five local reminders scheduled. Whenever the app is paused or this object is destroyed, it
 * cancels every scheduled notification and schedules new ones 1, 2, 3, 7 and 30 days ahead, with
 * randomly picked localized texts. The object survives scene loads and sets up the Android
 * notification service in Awake.
 */
using System;
using DRARITEC.Bears.InApp;
using DRARITEC.NotificationAndroid;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Zalravio.Notifications
{
  public class NotificationManager : SceneObject
  {
    [SerializeField] private NotificationInfo[] _notificationInfos;

    [Dependency]
    public InAppPurchaseManager InAppManager { private get; set; }

    public override void Awake()
    {
      base.Awake();
      DontDestroyOnLoad(this);
      Init();
    }

    public void Init()
    {
      NotificationAndroidService.Init();
      Debug.Log("NotificationManager Inited");
    }

    public void OnApplicationPause(bool pauseStatus)
    {
      if (pauseStatus)
      {
        InitReminder();
      }
    }

    public void OnDestroy()
    {
      InitReminder();
    }

    public void InitReminder()
    {
      var messageText = new string[5];
      for (int i = 0; i < messageText.Length; i++)
      {
        // Texts come only from the first NotificationInfo, so it must exist and hold at least one
        // description; the same text may be picked twice.
        var itemIdx = UnityEngine.Random.Range(0, _notificationInfos[0].Descriptions.Length);
        messageText[i] = Localization.Get(_notificationInfos[0].Descriptions[itemIdx]);

      }

      DateTime now = DateTime.Now;
      // Night hours are moved into the 9 o'clock hour: at hour 22, (22 + 3) % 24 = 1 and 12 - 1 =
      // 11 hours are added, giving 9 the next day; at hour 3, 6 hours are added.
      if (now.Hour >= 21 || now.Hour < 9)
      {
        now = now.AddHours(Math.Abs(12 - ((now.Hour + 3) % 24)));
      }

      // Cancelling first keeps repeated pauses from piling up reminders.
      RemoveAllNotifications();
      AddNotification(messageText[0], now.AddDays(1));
      AddNotification(messageText[1], now.AddDays(2));
      AddNotification(messageText[2], now.AddDays(3));
      AddNotification(messageText[3], now.AddDays(7));
      AddNotification(messageText[4], now.AddDays(30));
    }

    private IRemoveNotification CreateNotification(Notification notification)
    {
      // Every notification created here goes through the Android service.
      return new NotificationAndroid(notification);
    }

    private IRemoveNotification AddNotification(string message, DateTime dateTime)
    {
      var notification = new Notification
      {
        Message = message,
        Time = dateTime
      };

      return CreateNotification(notification);
    }

    public void RemoveAllNotifications()
    {
      NotificationAndroidService.CancelAllScheduledNotifications();
    }

  }
}
