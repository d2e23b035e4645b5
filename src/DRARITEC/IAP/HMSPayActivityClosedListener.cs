/*
 * Wraps a C# action in a Java listener proxy. When the Java side reports that the pay activity has
 * closed, the action runs in Unity's update loop through UnityThread.
 */
using System;
using DRARITEC.DRM;
using UnityEngine;

namespace DRARITEC.IAP
{
    class HMSPayActivityClosedListener : AndroidJavaProxy
    {
        private Action _onPayActivityCompleted;

        public HMSPayActivityClosedListener(Action activityClosed) : base("com.draritec.unityhuaweipay.HMSPayActivityClosedListener")
        {
            Debug.Log("[HMSPayActivityClosedListener] Created");
            _onPayActivityCompleted = activityClosed;
        }

        /// <summary>
        /// Java invokes this method by name. The action takes no arguments and runs whatever the
        /// payment outcome was.
        /// </summary>
        void OnPayActivityClosed()
        {
            UnityThread.executeInUpdate(() =>
            {
                _onPayActivityCompleted();
            });
        }
    }
}
