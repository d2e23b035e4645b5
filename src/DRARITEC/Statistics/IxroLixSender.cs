/*
 * Forwards statistics to the IxroLix library and tracks the current scene. Starting a scene first
 * sends an end event for the previous one, and Dispose ends the last one. Any event whose data has
 * a "scene" key also gets a sceneId made of the scene name and its local start time. The category
 * argument is ignored.
 */
using System;
using System.Collections.Generic;
using DRARITEC.IAP;

namespace DRARITEC.Statistics {
	internal class IxroLixSender : IStatSender {
		private string _scene;
		private string _sceneId;

		public void Init() {
			IxroLix.IxroLixMain.Init("YOUR_APP_ID", "YOUR_APP_SECRET", 5f);
		}

		public void SendRegistration() {
		}

		public void SendLogin() {
			IxroLix.IxroLixMain.AddEventLogin();
		}

		public void SceneStart(string location) {
			if (_scene != null) {
				SceneEnd();
			}
			_scene = location;
			// sceneId takes the form "<scene> yyyy-MM-dd HH:mm:ss" in local time.
			_sceneId = string.Format("{0} {1}", _scene, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")); ;

			SendEvent("BBBEARS_SCENE_START", new Dictionary<string, object> { { "scene", location } });
		}

		public void Dispose() {
			if (_scene != null) {
				SceneEnd();
			}
		}

		public void SendEvent(string eventName, Category category, IDictionary<string, object> data) {
			SendEvent(eventName, data);
		}

		public void SendPurchase(IProduct product, DateTime purchaseStartTime) {
			// The product is reported by its Id, with the purchase start time as a Unix timestamp.
			SendEvent("SUCCESS_PURCHASE", new Dictionary<string, object> { { "product", product.Id }, { "purchaseStartTime", purchaseStartTime.ToUnixTimestamp() }, { "scene", _scene } });
			IxroLix.IxroLixMain.Flush();
		}

		private void SceneEnd() {
			SendEvent("BBBEARS_SCENE_END", new Dictionary<string, object> { { "scene", _scene } });
		}

		private void SendEvent(string eventName, IDictionary<string, object> data) {
			if (data.ContainsKey("scene")) {
				// This adds to the caller's dictionary itself, and Add throws if a "sceneId" key
				// is already present.
				data.Add("sceneId", _sceneId);
			}
			IxroLix.IxroLixMain.AddEvent(eventName, data);
		}
	}
}
