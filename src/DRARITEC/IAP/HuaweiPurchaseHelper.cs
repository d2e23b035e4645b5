/*
 * Bridges C# to the Java class HMSPayActivity. Each call converts a string dictionary into a
 * java.util.HashMap and invokes a static Java method, passing listener proxies that route results
 * back to C# callbacks. The constructor initialises UnityThread before the Java class handle is
 * created.
 */
using DRARITEC.DRM;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.IAP
{
    public class HuaweiPurchaseHelper
    {
        private AndroidJavaClass _class;

        private AndroidJavaObject _instance
        {
            get { return _class.GetStatic<AndroidJavaObject>("instance"); }
        }

        public HuaweiPurchaseHelper()
        {
            UnityThread.initUnityThread(false);
            _class = new AndroidJavaClass("com.draritec.unityhuaweipay.HMSPayActivity");
        }

        public void LaunchPurchase(Dictionary<string, string> productInfo, Action<bool> onPaymentComplete, Action onReturnFromPaymentProgress)
        {
            AndroidJavaObject meRef = CreateJavaMapFromDictainary(productInfo);
            // Two separate proxies are used: one reports the pay result, the other reports that
            // the pay activity closed.
            _class.CallStatic("startPurchase", meRef, new PayProgressListener(onPaymentComplete), new HMSPayActivityClosedListener(onReturnFromPaymentProgress));
        }

        public void CheckPurchase(Dictionary<string, string> productInfo, Action<bool, string> onSuccess)
        {
            AndroidJavaObject meRef = CreateJavaMapFromDictainary(productInfo);
            _class.CallStatic("checkPurchase", meRef, new CheckPayListener(onSuccess));
        }

        /// <summary>
        /// Calls HashMap.put through raw JNI for each entry, reusing one args array across all
        /// entries. Each Java String for a key or value is disposed after put; the map holds its
        /// own references, so the returned map stays complete.
        /// </summary>
        private static AndroidJavaObject CreateJavaMapFromDictainary(IDictionary<string, string> parameters)
        {
            AndroidJavaObject jsonMap = new AndroidJavaObject("java.util.HashMap");
            // Looks up the method ID for Object put(Object, Object) once and reuses it for every
            // entry.
            IntPtr putMethod = AndroidJNIHelper.GetMethodID(jsonMap.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
            object[] args = new object[2];
            foreach (KeyValuePair<string, string> kvp in parameters)
            {
                using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kvp.Key))
                {
                    using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kvp.Value))
                    {
                        args[0] = k;
                        args[1] = v;
                        AndroidJNI.CallObjectMethod(jsonMap.GetRawObject(),
                                putMethod, AndroidJNIHelper.CreateJNIArgArray(args));
                    }
                }
            }
            return jsonMap;
        }
    }
}
