/*
 * Initialises a Java agent class through JNI with the current Unity activity, then asks it to
 * connect and check for client updates. The constructor stores the Java class in the static
 * _class, so CheckUpdates only works after at least one instance has been constructed.
 * ConnectHandler receives the connect result from Java and only logs it.
 */
using System.Security.Policy;
using UnityEngine;

namespace DRARITEC.IAP
{
    class CheckClientUpdateHelper
    {
        private string _HMSAgent = "com.huawei.android.hms.agent.HMSAgent";
        /// <summary>
        /// Static, so every instance shares the class handle set by the most recently run
        /// constructor.
        /// </summary>
        private static AndroidJavaClass _class;

        public CheckClientUpdateHelper()
        {
            AndroidJavaObject activiry = getCurrentActivity();
            _class = new AndroidJavaClass(_HMSAgent);
            _class.CallStatic<bool>("init", activiry);
        }

        public void CheckUpdates()
        {
            AndroidJavaObject activiry = getCurrentActivity();
            // connect is issued before checkUpdate on the same activity, and neither call waits
            // for the ConnectHandler result.
            _class.CallStatic("connect", activiry, new ConnectHandler());
            _class.CallStatic("checkUpdate", activiry);
        }

        private static AndroidJavaObject getCurrentActivity()
        {
            AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        private class ConnectHandler : AndroidJavaProxy
        {
            public ConnectHandler() : base("com.huawei.android.hms.agent.common.handler.ConnectHandler")
            {
                Debug.Log("[HMSCheckClientUpdateController] ConnectHandler created");
            }

            public void onConnect(int result)
            {
                Debug.Log("[HMSCheckClientUpdateController] ConnectHandler onConnect code: " + result);
            }
        }
    }
}
