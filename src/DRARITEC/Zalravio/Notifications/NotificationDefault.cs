/*
 * Only logs the message of the notification it is given; removing it does nothing.
 */
using DRARITEC.NotificationAndroid;
using UnityEngine;

namespace DRARITEC.Zalravio.Notifications
{
    class NotificationDefault : IRemoveNotification
    {
        public NotificationDefault(Notification notification)
        {
            Debug.Log("Add Notification: " + notification.Message);

        }

        public void RemoveNotification()
        {
            
        }

    }
}
