/*
 * Receives purchase-check results from Java through an AndroidJavaProxy and passes successes to a
 * C# callback. Failures are only logged, so the callback never runs for them.
 */
using System;
using DRARITEC.DRM;
using UnityEngine;

namespace DRARITEC.IAP
{
    class CheckPayListener : AndroidJavaProxy
    {
        private Action<bool, string> _checkPayResultCallback;

        public CheckPayListener(Action<bool, string> checkPayResultCallback) : base("com.draritec.unityhuaweipay.HMSCheckPayListener")
        {
            Debug.Log("[CheckPayListener] Created");
            _checkPayResultCallback = checkPayResultCallback;
        }

        public void OnCheckFailed(int code)
        {
            Debug.Log("[CheckPayListener] OnCheckFailed code: " + code);
        }

        void OnCheckSucceeds(string id, bool isPurchased)
        {
            Debug.Log("[CheckPayListener] OnCheckSucceeds id: " + id + "isPurchased: " + isPurchased);

            // The callback is deferred through UnityThread.executeInUpdate rather than run on the
            // calling Java thread. Note the argument order is swapped to (isPurchased, id).
            UnityThread.executeInUpdate(() =>
            {
                _checkPayResultCallback(isPurchased, id);
            });
        }
    }
}
