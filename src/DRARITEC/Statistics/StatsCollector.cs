/*
 * Central statistics facade. Init builds the sender list, initialises each sender, sends
 * registration once per install, then sends a login. Each event method builds a data dictionary
 * and fans it out to every sender, usually tagged with the scene from the latest SceneStart. The
 * purchase start time is kept between StartPurchase and the deny or success call. Before Init the
 * list is empty, so events reach no one.
 */
using System;
using System.Collections.Generic;
using DRARITEC.IAP;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Statistics {
	public class StatsCollector {
		private const string FirstRunKey = "first_run";

		[Dependency("GoogleAnalytics")]
		public IStatSender GaStatSender { private get; set; }

		private DateTime _purchaseStartTime;

		private string _minigameId;
		private string _scene;

		private List<IStatSender> _senders = new List<IStatSender>();

		/// <summary>
		/// FirstRun is true until the key exists. The setter ignores its value and always marks the
		/// first run as done, so assigning true ends the first run.
		/// </summary>
		public bool FirstRun {
			get { return !PlayerPrefs.HasKey(FirstRunKey); }
			set {
				PlayerPrefs.SetInt(FirstRunKey, 1);
				PlayerPrefs.Save();
			}
		}

		public void Init() {
			// Replaces the list with only the injected GoogleAnalytics sender.
			_senders = new List<IStatSender> { GaStatSender };

			foreach (var sender in _senders) {
				sender.Init();
			}
			
			// Registration goes out before login and only while the first-run key is absent.
			if (FirstRun) {
				foreach (var sender in _senders) {
					sender.SendRegistration();
				}
				FirstRun = true;
			}

			foreach (var sender in _senders) {
				sender.SendLogin();
			}
		}

		public void Dispose() {
			foreach (var sender in _senders) {
				sender.Dispose();
			}
		}

		#region Public Methods

		public void ButtonPush(string button) {
			SendEvent("BBBEARS_BUTTON_PUSH", Category.GameplayMain, new Dictionary<string, object> { { "button", button }, { "scene", _scene } });
		}

		/// <summary>
		/// Senders receive the new scene before _scene changes, so each sender handles the switch
		/// itself.
		/// </summary>
		public void SceneStart(string scene) {
			foreach (var sender in _senders) {
				sender.SceneStart(scene);
			}
			_scene = scene;
		}

		public void MinigameStarted(string miniGameName) {
			// Combines the scene with the local start time; completion events reuse it, tying them
			// to the latest start. It is null before any start.
			_minigameId = string.Format("{0} {1}", _scene, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			SendEvent("BBBEARS_START_MINIGAME", Category.Minigames, new Dictionary<string, object> { { "miniGameLevel", miniGameName }, { "miniGameId", _minigameId }, { "scene", _scene } });
		}

		public void MinigameSuccessfullyComplete(string miniGameName) {
			SendEvent("BBBEARS_COMPLETE_MINIGAME", Category.Minigames, new Dictionary<string, object> { { "miniGameLevel", miniGameName }, { "miniGameId", _minigameId }, { "scene", _scene } });
		}

		public void CatchMinigameComplete(string minigameName, int catchedFishesNum) {
			SendEvent("BBBEARS_COMPLETE_MINIGAME", Category.Minigames, new Dictionary<string, object> { { "miniGameLevel", minigameName }, { "miniGameId", _minigameId }, { "fishNum", catchedFishesNum }, { "scene", _scene } });
		}

		public void CharacterGagActivated(string characterName, string gagName) {
			SendEvent("BBBEARS_CHARACTER_GAG", Category.CharacterGag, new Dictionary<string, object> { { "character", characterName }, { "gag", gagName } });
		}

		public void CharacterChanged(string characterFrom, string characterTo) {
			SendEvent("BBBEARS_CHARACTER_CHANGE", Category.CharacterGag, new Dictionary<string, object> { { "character", characterFrom }, { "characterNew", characterTo }, { "scene", _scene } });
		}

		public void SavePhoto(string shape) {
			SendEvent("BBBEARS_PHOTO_SAVE", Category.Minigames, new Dictionary<string, object> { { "shape", shape } });
		}

		public void BannerTap(string banner) {
			SendEvent("BANNER_TAP", Category.CharacterGag, new Dictionary<string, object> { { "banner", banner }, { "scene", _scene } });
		}

		public void BannerDone(string banner) {
			SendEvent("BANNER_DONE", Category.CharacterGag, new Dictionary<string, object> { { "banner", banner }, { "scene", _scene } });
		}
		#endregion

		#region BANNERS
		public void BannerShown(string bannerId, int bannerShowtime) {
			SendEvent("BANNER_SHOW", Category.Banner, new Dictionary<string, object> { { "bannerId", bannerId }, { "bannerShowtime", bannerShowtime } });
		}

		public void BannerClicked(string bannerId, int bannerShowtime) {
			SendEvent("BANNER_CLICK", Category.Banner, new Dictionary<string, object> { { "bannerId", bannerId }, { "bannerShowtime", bannerShowtime } });
		}

		public void StoreOpened(string bannerId, int bannerShowtime) {
			SendEvent("BANNER_TRANSFER", Category.Banner, new Dictionary<string, object> { { "bannerId", bannerId }, { "bannerShowtime", bannerShowtime } });
		}
		#endregion

		/// <summary>
		/// The same dictionary instance goes to each sender in turn, so keys one sender adds, as
		/// IxroLixSender adds sceneId, are seen by the senders after it.
		/// </summary>
		private void SendEvent(string eventName, Category category, IDictionary<string, object> data) {
			foreach (var sender in _senders) {
				sender.SendEvent(eventName, category, data);
			}
		}

		#region in_app_stats

		/// <summary>
		/// The start time is local; ToUnixTimestamp converts it to UTC seconds.
		/// </summary>
		public void StartPurchase(IProduct product) {
			_purchaseStartTime = DateTime.Now;
			SendEvent("START_PURCHASE", Category.InApp, new Dictionary<string, object> { { "product", product.Id }, { "price", product.LocalizedPrice }, { "currency", product.Currency }, { "purchaseStartTime", _purchaseStartTime.ToUnixTimestamp() }, { "fromShop", true }, { "scene", _scene } });

		}

		/// <summary>
		/// Uses the start time of the most recent StartPurchase.
		/// </summary>
		public void DenyPurchase(IProduct product) {
			SendEvent("DENY_PURCHASE", Category.InApp, new Dictionary<string, object> { { "product", product.Id }, { "purchaseStartTime", _purchaseStartTime.ToUnixTimestamp() }, { "scene", _scene } });
		}

		/// <summary>
		/// Goes through SendPurchase rather than SendEvent, so each sender builds its own purchase
		/// data.
		/// </summary>
		public void SuccessPurchase(IProduct product) {
			foreach (var sender in _senders) {
				sender.SendPurchase(product, _purchaseStartTime);
			}
		}
		#endregion
	}
}
