/*
 * Receives payment results from the Java pay activity and reports them to a single C# callback as
 * true or false, queued onto Unity's update loop through UnityThread. The Java error code and the
 * returned ID are only logged, so the callback learns only the outcome.
 */
using System;
using DRARITEC.DRM;
using UnityEngine;

namespace DRARITEC.IAP
{
    class PayProgressListener : AndroidJavaProxy
    {
        private Action<bool> _callback;
        public PayProgressListener(Action<bool> callback) : base("com.draritec.unityhuaweipay.HMSPayProgressListener")
        {
            Debug.Log("[PayProgressListener] Created");
            _callback = callback;
        }

        public void OnPayFailed(int code)
        {
            Debug.Log("[PayProgressListener] OnPayFailed code: " + code);
            UnityThread.executeInUpdate(() =>
            {
                _callback(false);
            });
        }

        public void OnPaySucceeds(string id)
        {
            Debug.Log("[PayProgressListener] OnPaySucceeds id: " + id);
            UnityThread.executeInUpdate(() =>
            {
                _callback(true);
            });
        }
    }
}
