/*
 * An IStatSender whose every method is empty, so it can be used wherever a sender is required but
 * anything routed to it is dropped.
 */
using System;
using System.Collections.Generic;
using DRARITEC.IAP;

namespace DRARITEC.Statistics {
	public class FakeStatSender : IStatSender {
		#region Public Methods
		public void Dispose() {
		}

		public void Init() {
		}

		public void SendRegistration() {
		}

		public void SendLogin() {
		}

		public void SceneStart(string location) {
		}

		public void SendEvent(string eventName, Category category, IDictionary<string, object> data) {
		}

		public void SendPurchase(IProduct product, DateTime purchaseStartTime) {
		}
		#endregion
	}
}
