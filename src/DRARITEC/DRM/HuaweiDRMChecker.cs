/*
 * Reads a DRM id and public key from a JSON resource, then loads the next scene in build order.
 * DRMCheck passes those values, the current Android activity and its package name to the Java
 * class's static check method. The nested proxy then either loads the next scene or quits,
 * depending on the callback. Both callbacks go through UnityThread.executeInUpdate before they
 * act.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

namespace DRARITEC.DRM
{
	public class HuaweiDRMChecker : MonoBehaviour
	{
		string DRM_ID;
		string DRM_PUBLIC_KEY;

		readonly string _huaweiDRM = "com.huawei.android.sdk.drm.Drm";

		void Awake()
		{
			InitDRM();
			ContinueApplication();
			Debug.Log($"[HuaweiDRMChecker] DRM Disabled");
		}

		#region Private Methods

		void InitDRM()
		{
			// If the asset is missing or is not a TextAsset, the cast yields null and reading text
			// throws.
			var dataText = (Resources.Load("HuaweiDRM/Keys") as TextAsset);
			var dictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(dataText.text);
			// The dictionary indexer throws if either key is absent from the JSON.
			DRM_ID = dictionary["DRM_ID"];
			DRM_PUBLIC_KEY = dictionary["DRM_PUBLIC_KEY"];
		}

		void DRMCheck()
		{
			AndroidJavaObject drmClass = new AndroidJavaObject(_huaweiDRM);
			var activity = getCurrentActivity();
			var packageName = activity.Call<string>("getPackageName");

			DrmCheckCallback drmCheckCallback = new DrmCheckCallback();
			drmClass.CallStatic("check", activity, packageName, DRM_ID, DRM_PUBLIC_KEY, drmCheckCallback);

			Debug.Log($"[HuaweiDRMChecker] DRM_ID: {DRM_ID}" + $"DRM_PUBLIC_KEY: {DRM_PUBLIC_KEY}" + $"packageName: {packageName}");
		}

		static AndroidJavaObject getCurrentActivity()
		{
			AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jObjActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			return jObjActivity;
		}

		static void ContinueApplication()
		{
			// For example, build index 0 loads scene 1.
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1); // init scene is always idx 0
		}

		static void ExitApplication()
		{
			Application.Quit();
		}

		#endregion

		class DrmCheckCallback : AndroidJavaProxy
		{
			/// <summary>
			/// Java calls these methods by name, so the names must match the named interface.
			/// </summary>
			public DrmCheckCallback() : base("com.huawei.android.sdk.drm.DrmCheckCallback")
			{
			}

			public void onCheckSuccess()
			{
				UnityThread.executeInUpdate(() =>
				{
					Debug.Log($"[HuaweiDRMChecker] check success");
					ContinueApplication();
				});
			}

			public void onCheckFailed()
			{
				UnityThread.executeInUpdate(() =>
				{
					Debug.Log($"[HuaweiDRMChecker] check failed");
					ExitApplication();
				});
			}
		}
	}
}
